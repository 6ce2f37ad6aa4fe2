/*
 * Adds no members to Exception; callers tell it apart only by type.
 */
using System;

namespace Contracts.WebAccess
{
    public class DocumentShortcutException : Exception
    {
    }
}
