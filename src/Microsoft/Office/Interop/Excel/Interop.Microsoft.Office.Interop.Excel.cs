/*
 * Declares minimal COM interface shapes for a spreadsheet worksheet and cell range, marked for
 * type equivalence by GUID so they match the full interop types with the same GUIDs. Only cell
 * access is exposed: the sheet's cell range, a cell's displayed text, and reading or writing one
 * cell by row and column through IDispatch member IDs.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeIdentifier, Guid("000208D8-0000-0000-C000-000000000046")]
    public interface _Worksheet
    {
        /// <summary>
        /// Cells returns a Range that spans the whole sheet; index it with row and column to reach
        /// a single cell.
        /// </summary>
        Microsoft.Office.Interop.Excel.Range Cells { [DispId(0xee)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("00020846-0000-0000-C000-000000000046"), TypeIdentifier]
    public interface Range
    {
        object Text { [DispId(138), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Struct)] get; }
        /// <summary>
        /// Default member (DispId 0): given RowIndex and ColumnIndex, it reads or writes that
        /// cell's value, with each argument marshalled as a VARIANT.
        /// </summary>
        [IndexerName("_Default")]
        object this[[Optional, In, MarshalAs(UnmanagedType.Struct)] object RowIndex, [Optional, In, MarshalAs(UnmanagedType.Struct)] object ColumnIndex] { [DispId(0), MethodImpl(MethodImplOptions.PreserveSig)] [return: MarshalAs(UnmanagedType.Struct)] get; [DispId(0), MethodImpl(MethodImplOptions.PreserveSig)] [param: In, Optional, MarshalAs(UnmanagedType.Struct)] set; }
    }
}
