using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    public enum Import_Page_Action
    {
        Import_Page_Replace = 0
    }
}
