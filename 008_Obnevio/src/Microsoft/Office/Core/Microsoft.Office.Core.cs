/*
 * Declares managed views of Office COM types so the program can call objects the host passes in.
 * These cover file dialogs and their selected items, document properties, a command bar control
 * and the ribbon. The interfaces have no bodies: every member is marked InternalCall with Runtime
 * code type, so COM interop supplies it and dispatches to the COM object. TypeIdentifier marks
 * each type for type equivalence, so these local declarations are treated as the same types as the
 * library's own.
 */
namespace Microsoft.Office.Core
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Collections;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Values reach COM as plain integers, so each name must keep the number shown.
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoFileDialogType")]
    public enum MsoFileDialogType {
        msoFileDialogOpen = 1,
        msoFileDialogSaveAs = 2,
        msoFileDialogFilePicker = 3,
        msoFileDialogFolderPicker = 4,
    }
    /// <summary>
    /// DefaultMember("Item") together with DispId(0) on Item makes Item the default member when the
    /// object is reached through late binding.
    /// </summary>
    [ComImport, DefaultMember("Item"), Guid("000C0362-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface FileDialog : _IMsoDispObj {
        [DispId(1610809358)]
        FileDialogSelectedItems SelectedItems { [DispId(1610809358), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0)]
        string Item { [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(1610809361), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        int Show();
    }
    [ComImport, TypeIdentifier, Guid("000C0363-0000-0000-C000-000000000046"), DefaultMember("Item")]
    public interface FileDialogSelectedItems : _IMsoDispObj, IEnumerable {
        [DispId(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Item([In] int Index);
    }
    
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoDocProperties")]
    public enum MsoDocProperties {
        msoPropertyTypeNumber = 1,
        msoPropertyTypeBoolean = 2,
        msoPropertyTypeDate = 3,
        msoPropertyTypeString = 4,
        msoPropertyTypeFloat = 5,
    }
    /// <summary>
    /// Value carries DispId 0 and is the DefaultMember. LCIDConversion(0) on every accessor makes
    /// the runtime pass a locale ID as the first unmanaged argument.
    /// </summary>
    [ComImport, DefaultMember("Value"), Guid("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52"), TypeIdentifier]
    public interface DocumentProperty {
        [DispId(3)]
        string Name { [LCIDConversion(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [LCIDConversion(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Marshalled as Struct, meaning a VARIANT, so one property can hold and accept numbers,
        /// booleans, dates or strings alike.
        /// </summary>
        [DispId(0)]
        object Value { [LCIDConversion(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Struct)] get; [LCIDConversion(0), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
    }
    [ComImport, DefaultMember("Item"), Guid("2DF8D04D-5BFA-101B-BDE5-00AA0044DE52"), TypeIdentifier]
    public interface DocumentProperties : IEnumerable {
        /// <summary>
        /// LCIDConversion(5) appends the locale ID after the five declared parameters. Type, Value
        /// and LinkSource are optional VARIANTs that C# callers may leave out.
        /// </summary>
        [LCIDConversion(5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        DocumentProperty Add([In, MarshalAs(UnmanagedType.BStr)] string Name, [In] bool LinkToContent, [MarshalAs(UnmanagedType.Struct), In, Optional] object Type, [MarshalAs(UnmanagedType.Struct), In, Optional] object Value, [MarshalAs(UnmanagedType.Struct), In, Optional] object LinkSource);
        /// <summary>
        /// The custom marshaler wraps the COM enumerator as an IEnumerator. The new modifier hides
        /// the inherited IEnumerable.GetEnumerator so that foreach goes through this marshalled
        /// one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        new IEnumerator GetEnumerator();
    }
    [ComImport, TypeIdentifier, Guid("000C0308-0000-0000-C000-000000000046")]
    public interface CommandBarControl : _IMsoOleAccDispObj {
        /// <summary>
        /// The getter and setter share one DispId.
        /// </summary>
        [DispId(1610874890)] 
        bool Enabled { [DispId(1610874890), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(1610874890), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }
    }
    [ComImport, TypeIdentifier, Guid("000C0395-0000-0000-C000-000000000046")]
    public interface IRibbonControl {
        [DispId(1)]
        string Id { [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }
    [ComImport, TypeIdentifier, Guid("000C03A7-0000-0000-C000-000000000046")]
    public interface IRibbonUI {
        /// <summary>
        /// ExcelSaveToObnevio calls this when the save destination changes or startup completes, so
        /// the host re-queries the ribbon's callbacks.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Invalidate();
    }
}
