using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DocumentProcessor102
{
    [ComImport]
    [Guid("CC31B50C-D26D-507E-98B7-8276FCAEE691")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISnapshotDriver
    {
        [DispId(1)]
        void AttachToPrinter([In][MarshalAs(UnmanagedType.BStr)] string printerName);

        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(2)]
        string GetPrinterName();

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        [DispId(3)]
        Array GetLocalMachineProfiles();

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        Array GetCurrentUserProfiles();

        [DispId(5)]
        void PrepareBatch([In][MarshalAs(UnmanagedType.Interface)] SnapshotDriverSettings newVal);

        [DispId(6)]
        void CompleteBatch();

        [DispId(7)]
        void WaitForJob([In] int timeout, out int pEntryId, [MarshalAs(UnmanagedType.BStr)] out string pOutputDirectory);

        [DispId(8)]
        void GetErrorInfo([MarshalAs(UnmanagedType.BStr)] out string pErrorMsg, out int pErrorCode);

        [DispId(9)]
        void SetTemplate([In][MarshalAs(UnmanagedType.BStr)] string templatename);

        [DispId(10)]
        void AddFieldValue([In][MarshalAs(UnmanagedType.BStr)] string Field, [In][MarshalAs(UnmanagedType.Struct)] object newVal);

        [DispId(11)]
        void AddTag([In][MarshalAs(UnmanagedType.BStr)] string Field);
    }
}
