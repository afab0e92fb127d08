/*
 * Holds program-wide static state (a stream info record, channel and divider settings, start and
 * end bounds, a test result, helper objects and distribution buffers) and P/Invoke declarations
 * for C runtime functions in MSVCR90.dll covering file I/O, math, locale mapping and memory
 * copying. Every member is static, so all code using Module1 shares one copy. Fields start at
 * zero, false or null until other code assigns them.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps this static value-type field at one address for its whole
	/// lifetime, so a native pointer taken to it stays valid. The same attribute on the fields
	/// below serves the same purpose.
	/// </summary>
	[FixedAddressValueType]
	internal static streaminfo fileinfo;

	[FixedAddressValueType]
	internal static int channel;

	[FixedAddressValueType]
	internal static int divider;

	[FixedAddressValueType]
	internal static bool b_PartsDivision;

	[FixedAddressValueType]
	internal static bool file_opened;

	[FixedAddressValueType]
	internal static double TestResult;

	[FixedAddressValueType]
	internal static int end;

	[FixedAddressValueType]
	internal static int start;

	[FixedAddressValueType]
	internal static int n;

	[FixedAddressValueType]
	internal static Konwerter Converti;

	[FixedAddressValueType]
	internal static Tester MainTester;

	[FixedAddressValueType]
	internal static Dane ObservedDistribution;

	/// <summary>
	/// Raw pointers are not tracked by the garbage collector and start as null. Whatever they point
	/// at must be allocated and freed explicitly, and indexing through them is unchecked.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static double* TeoreticDistribution;

	[FixedAddressValueType]
	internal unsafe static Dane* SelectedData;

	[FixedAddressValueType]
	internal static Dane ConvertedData;

	[FixedAddressValueType]
	internal static Kanaly ObservedData;

	[FixedAddressValueType]
	internal static Plik PlikTestowy;

	internal static vc_attributes.YesNoMaybe YesNoMaybe_Yes;

	internal static vc_attributes.YesNoMaybe YesNoMaybe_No;

	internal static vc_attributes.YesNoMaybe YesNoMaybe_Maybe;

	internal static vc_attributes.AccessType AccessType_NoAccess;

	internal static vc_attributes.AccessType AccessType_Read;

	internal static vc_attributes.AccessType AccessType_Write;

	internal static vc_attributes.AccessType AccessType_ReadWrite;

	internal static double infinity;

	internal static double huge_val;

	internal static int cmf;

	/// <summary>
	/// clock returns processor time in CLOCKS_PER_SEC ticks, so elapsed time is the difference of
	/// two calls divided by that constant. SetLastError makes the marshaller save the Win32 error
	/// after each call for Marshal.GetLastWin32Error.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int clock();

	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void rewind(_iobuf* _File);

	/// <summary>
	/// ftell returns the position as a 32-bit int, or -1 on failure, so positions beyond 2 GB
	/// cannot be reported through it.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int ftell(_iobuf* _File);

	/// <summary>
	/// Returns the number of whole items read, not bytes. A result below _Count means end of file or an
	/// error.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint fread(void* _DstBuf, uint _ElementSize, uint _Count, _iobuf* _File);

	/// <summary>
	/// _Origin takes 0, 1 or 2 for start, current position or end, and a zero result means success.
	/// Seeking to the end with offset 0 and then calling ftell yields the file size.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int fseek(_iobuf* _File, int _Offset, int _Origin);

	/// <summary>
	/// remove, fopen and __crtLCMapStringA take narrow null-terminated strings as sbyte pointers,
	/// so managed strings must be converted and terminated before the call.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int remove(sbyte* _Filename);

	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int fclose(_iobuf* _File);

	/// <summary>
	/// fwrite returns the number of items written, and a value below _Count signals an error.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint fwrite(void* _Str, uint _Size, uint _Count, _iobuf* _File);

	/// <summary>
	/// fopen returns null when the file cannot be opened. A returned handle must be closed with
	/// fclose exactly once.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern _iobuf* fopen(sbyte* _Filename, sbyte* _Mode);

	/// <summary>
	/// EntryPoint binds the native sqrt export to the managed name crt_sqrt. A negative argument
	/// yields NaN.
	/// </summary>
	[DllImport("MSVCR90.dll", EntryPoint = "sqrt", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double crt_sqrt(double _X);

	/// <summary>
	/// log10(0) gives negative infinity and a negative argument gives NaN, so inputs must be
	/// positive for a finite result.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double log10(double _X);

	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint* ___lc_handle_func();

	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int ___lc_collate_cp_func();

	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __crtLCMapStringA(void* plocinfo, uint Locale, uint dwMapFlags, sbyte* lpSrcStr, int cchSrc, sbyte* lpDestStr, int cchDest, int code_page, int bError);

	/// <summary>
	/// memcpy copies _Size bytes and returns _Dst. Overlapping regions give undefined results.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* memcpy(void* _Dst, void* _Src, uint _Size);

	/// <summary>
	/// Calls the CRT invalid-parameter handler, which by default ends the process.
	/// </summary>
	[DllImport("MSVCR90.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _invalid_parameter_noinfo();
}
