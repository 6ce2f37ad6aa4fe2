/*
 * Declares reading all annotation reasons and editing them as one batch, passing the new list, the
 * old list and a force flag.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IAnnotationReason
    {
        WebAnnotationReason[] GetAllAnnotationReasons();

        WebAnnotationReasonCommandResult[] EditAnnotations(WebAnnotationReason[] reasons, WebAnnotationReason[] oldReasons, Boolean force);
    }
}
