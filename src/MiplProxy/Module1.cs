/*
 * Declares the pinned static state and the native entry points that managed code uses to reach the
 * mipl image types, the C++ runtime and a few Windows functions. Every member is static and
 * raw-pointer based, so callers need an unsafe context, and no marshaling converts strings or
 * structs. Most imports name the "mipl" library with cdecl and SetLastError. One group carries
 * only MethodImplOptions.Unmanaged with PreserveSig and takes types such as ImageProcessor,
 * ImageLayer, Effect and Parameter. Many calls return a pointer of the same type as their first
 * argument.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Exiv2;

internal unsafe partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps this static value-type field at one address for its whole
	/// lifetime. A pointer taken to it stays valid when the garbage collector compacts the heap.
	/// </summary>
	[FixedAddressValueType]
	internal static int dyy;

	/// <summary>
	/// A d.Progress value stored inline and pinned like dyy, so its address can be handed out as a
	/// pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static d.Progress dza;

	[FixedAddressValueType]
	internal static d.Progress dzc;

	/// <summary>
	/// Plain int, pinned the same way as the fields above.
	/// </summary>
	[FixedAddressValueType]
	internal static int dzh;

	/// <summary>
	/// A bool pinned like its neighbours. The attributes on the imports below do not govern how
	/// native code would read it through a pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static bool dzj;

	[FixedAddressValueType]
	internal static d.Progress dzk;

	[FixedAddressValueType]
	internal static d.Progress dzm;

	/// <summary>
	/// Points at delegate*&lt;void&gt; slots. If read as a pair with __onexitbegin_app_domain,
	/// subtracting the two in C# counts slots, not bytes. In a 64-bit process, addresses 24 bytes
	/// apart give 3.
	/// </summary>
	[FixedAddressValueType]
	internal static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// An untyped pointer. C# cannot dereference void*, so any read through it first needs a cast
	/// to a concrete pointer type.
	/// </summary>
	[FixedAddressValueType]
	internal static void* ebo;

	[FixedAddressValueType]
	internal static int ebp;

	/// <summary>
	/// Typed ulong. Mixing it with a long, such as a pointer difference, will not compile without
	/// an explicit cast, because C# has no common type for long and ulong.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Same function-pointer-slot type as __onexitend_app_domain. Advancing it by 1 moves one
	/// pointer width, not one byte.
	/// </summary>
	[FixedAddressValueType]
	internal static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// The Windows counterpart of EncodePointer, which reverses that encoding within the same
	/// process. The reliability contract lets it be called inside a constrained execution region.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Scrambles a pointer with a per-process secret; the stored result must pass through
	/// DecodePointer before it is used as an address. SuppressUnmanagedCodeSecurity skips the
	/// per-call permission demand.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public static extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// With no EntryPoint, each DllImport binds to an export with exactly the method's name. Cdecl
	/// makes the caller clean the stack. The bool is marshaled as one byte (U1) rather than the
	/// four-byte default, so the native side reads a single-byte bool.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ea* hdc(std.ea* p0, std.ki* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

	/// <summary>
	/// sbyte* arguments pass as raw addresses with no copying or conversion. Each buffer must stay
	/// valid for the call, and a managed string has to be converted and pinned first.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hdd(std.ki* p0, sbyte* p1, sbyte* p2, sbyte* p3);

	/// <summary>
	/// C# picks this overload by argument count, three sbyte* instead of four. With no EntryPoint
	/// it binds to the same export name hdd.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hdd(std.ki* p0, sbyte* p1, sbyte* p2);

	/// <summary>
	/// The result comes back as a raw sbyte*, not a string. new string(ptr) would read it up to the
	/// first zero byte.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* hde(std.ki* p0);

	/// <summary>
	/// Same parameter shape as the four-argument hdd, one ki* followed by three sbyte* values.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hdf(std.ki* p0, sbyte* p1, sbyte* p2, sbyte* p3);

	/// <summary>
	/// hdg, hdh and hdi share the signature of hde: a ki* in, an sbyte* out.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* hdg(std.ki* p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* hdh(std.ki* p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* hdi(std.ki* p0);

	/// <summary>
	/// Takes and returns the kj* pointer type. Nothing in the declaration says whether the result
	/// is the same address.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.kj* hdj(std.kj* p0);

	/// <summary>
	/// The ki* counterpart of hdj.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ki* hdk(std.ki* p0);

	/// <summary>
	/// Pairs a kj* with an int and a one-byte bool.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hdl(std.kj* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ea* hdm(std.ea* p0);

	/// <summary>
	/// A double argument is marshaled as 8 bytes. A literal like 1.5 selects this overload, while
	/// 1.5f selects the float one below.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ea* hdn(std.ea* p0, double p1);

	/// <summary>
	/// The float overload passes 4 bytes. Both overloads bind to the export named hdn, and only the
	/// argument's static type chooses between them.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ea* hdn(std.ea* p0, float p1);

	/// <summary>
	/// Passes an address, not a value, so the storage must stay valid through the call. An element
	/// of a managed double[] has to be pinned with fixed before its address is taken.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ob* hdo(std.ob* p0, double* p1);

	/// <summary>
	/// Float-pointer form of hdo. Passing &amp;someDouble here will not compile, because double*
	/// does not convert to float*.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ob* hdo(std.ob* p0, float* p1);

	/// <summary>
	/// Both the length argument and the result are long, so sizes above int.MaxValue pass without
	/// truncation.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long hdp(std.ki* p0, sbyte* p1, long p2);

	/// <summary>
	/// Returns a signed byte. A native byte 0xFF arrives as -1 and 0x80 as -128, so values above
	/// 127 read as negative.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte hdq(std.kj* p0);

	/// <summary>
	/// Takes a kj* and yields a ki*, linking the two pointer families used throughout this group.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ki* hdr(std.kj* p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hds(std.ea* p0);

	/// <summary>
	/// Same shape as hdc, but for the ob* pointer type instead of ea*.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ob* hdt(std.ob* p0, std.ki* p1, [MarshalAs(UnmanagedType.U1)] bool p2, int p3);

	/// <summary>
	/// Takes a kj* and returns an ea*.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ea* hdu(std.kj* p0);

	/// <summary>
	/// Declared without DllImport, so it names no library and no calling convention. PreserveSig
	/// keeps the native return value as is instead of mapping it to an HRESULT exception.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern mipl.ImageLayer* hdv(mipl.ImageLayer* p0, std.cf* p1);

	/// <summary>
	/// hdw and hdx each take and return a pointer of a single mipl type, ImageProcessor and
	/// ImageReaderWin respectively.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern mipl.ImageProcessor* hdw(mipl.ImageProcessor* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern mipl.ImageReaderWin* hdx(mipl.ImageReaderWin* p0);

	/// <summary>
	/// Takes two ImageMetadata pointers of the same type, so swapping them still compiles. An
	/// overload below takes eq* and er* instead of the second ImageMetadata*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern mipl.ImageMetadata* hdy(mipl.ImageMetadata* p0, mipl.ImageMetadata* p1);

	/// <summary>
	/// Both buffers are untyped void*, so their layout is described only by the profile, data-type
	/// and ci values passed beside them. The result is a one-byte bool.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool hdz(void* p0, void* p1, mipl.ImageDataColorProfileType p2, mipl.ImageDataColorProfileType p3, mipl.ImageDataType p4, mipl.ci p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hea(mipl.ImageProcessor* p0);

	/// <summary>
	/// Takes an ob* and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void heb(std.ob* p0);

	/// <summary>
	/// hec, hej and hek share this shape: an ios_base* in and a one-byte bool out.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool hec(std.ios_base* p0);

	/// <summary>
	/// Takes no arguments and returns a one-byte bool.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool hed();

	/// <summary>
	/// Each void* buffer is paired with its own mipl.ci value. Both the bool argument and the bool
	/// result are one byte wide.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool hee(void* p0, mipl.ci p1, void* p2, mipl.ci p3, int p4, [MarshalAs(UnmanagedType.U1)] bool p5, mipl.InterpolationType p6);

	/// <summary>
	/// hef has a bq* overload here and a bp* overload further down. The pointer type chooses the
	/// overload, and both bind to the export named hef.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ea* hef(std.ea* p0, std.bq* p1);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ob* heg(std.ob* p0, std.bq* p1);

	/// <summary>
	/// Takes a byte buffer with an int length, capping one call at int.MaxValue bytes, unlike the
	/// long sizes used by hdp.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern DataBuf* ecx(DataBuf* p0, byte* p1, int p2);

	/// <summary>
	/// Pairs a pd* with a 64-bit offset or count.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.pd* heh(std.pd* p0, long p1);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ea* hef(std.ea* p0, std.bp* p1);

	/// <summary>
	/// The TypeId argument is passed by value, and an int comes back.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int hei(TypeId p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool hej(std.ios_base* p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ob* heg(std.ob* p0, std.bp* p1);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool hek(std.ios_base* p0);

	/// <summary>
	/// Takes a Value* and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hel(Value* p0);

	/// <summary>
	/// The sbyte argument means a char needs an explicit cast, as in (sbyte)'A' giving 65. A
	/// constant above 127, such as 200, needs an unchecked cast and arrives as -56.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int hem(std.ki* p0, sbyte p1);

	/// <summary>
	/// Overloaded by argument count. This form passes a 64-bit value, while the one below passes
	/// only the stream pointer, and both return long.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long hen(std.ios_base* p0, long p1);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern long hen(std.ios_base* p0);

	/// <summary>
	/// Takes an ios_base* and returns an int.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int heo(std.ios_base* p0);

	/// <summary>
	/// hep, heq, her, hes, het and hev all take a ki* first. her and hes add an int.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hep(std.ki* p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* heq(std.ki* p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void her(std.ki* p0, int p1);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hes(std.ki* p0, int p1);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* het(std.ki* p0);

	/// <summary>
	/// Takes an ea* and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void heu(std.ea* p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern sbyte* hev(std.ki* p0);

	/// <summary>
	/// Both parameters have the same type, so a swapped pair of arguments still compiles.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	/// <summary>
	/// Takes a Parameter* with a boost.di* and returns a boost.di*. hfi below accepts the same pair
	/// without returning anything.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern boost.di* hew(mipl.Parameter* p0, boost.di* p1);

	/// <summary>
	/// Takes an ImageProcessor* and a CropDescription* and returns nothing.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hex(mipl.ImageProcessor* p0, mipl.CropDescription* p1);

	/// <summary>
	/// A one-byte bool result alongside cj* and ej* arguments. hfo also takes an ej*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool hey(mipl.ImageReaderWin* p0, std.cj* p1, std.ej* p2);

	/// <summary>
	/// Returns a cf*, the same type that hdv and hfp take.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.cf* hez(mipl.ImageProcessor* p0, std.cf* p1);

	/// <summary>
	/// Combines an Image* with a cj* buffer, mipl.bw and mipl.ci values and a one-byte bool,
	/// returning a cj*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.cj* hfa(mipl.Image* p0, std.cj* p1, mipl.bw p2, mipl.ci p3, [MarshalAs(UnmanagedType.U1)] bool p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.cj* hfb(mipl.ImageProcessor* p0, std.cj* p1);

	/// <summary>
	/// Six arguments, with the bool marshaled as one byte between the ci and bw values.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfc(mipl.ImageProcessor* p0, mipl.co p1, mipl.ci p2, [MarshalAs(UnmanagedType.U1)] bool p3, mipl.bw p4, std.ey* p5);

	/// <summary>
	/// Passes a 4-byte float with the Parameter*, so a double must be narrowed with an explicit
	/// cast.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfd(mipl.Parameter* p0, float p1);

	/// <summary>
	/// Its ch* argument has the type that hfk returns.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfe(mipl.AdjustmentLayer* p0, std.ch* p1);

	/// <summary>
	/// Takes a BaseLayer* with a ci value and a float.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hff(mipl.BaseLayer* p0, mipl.ci p1, float p2);

	/// <summary>
	/// Takes an fi* and an ex* and returns an fi*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.fi* hfg(std.fi* p0, std.ex* p1);

	/// <summary>
	/// hfh and hfj both pair an Effect* with an fk*; only hfj returns one.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfh(mipl.Effect* p0, std.fk* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfi(mipl.Parameter* p0, boost.di* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.fk* hfj(mipl.Effect* p0, std.fk* p1);

	/// <summary>
	/// Takes an EffectFactory* plus ch*, ej* and eu* pointers, and returns a ch*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.ch* hfk(mipl.EffectFactory* p0, std.ch* p1, std.ej* p2, std.eu* p3);

	/// <summary>
	/// The count is ulong, so a negative int cannot be passed without an explicit cast.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfl(mipl.ImageProcessor* p0, std.et* p1, ulong p2);

	/// <summary>
	/// Takes an EffectFactory* and an hf* and returns an hf*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.hf* hfm(mipl.EffectFactory* p0, std.hf* p1);

	/// <summary>
	/// The only declaration here that yields an EffectFactory*, which hfk and hfm take as their
	/// first argument.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern mipl.EffectFactory* hfn();

	/// <summary>
	/// Takes an ej* and returns a one-byte bool.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern bool hfo(std.ej* p0);

	/// <summary>
	/// Takes a cf* with an el*, two int values and an ee*, and returns a cf*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.cf* hfp(std.cf* p0, mipl.el* p1, int p2, int p3, std.ee* p4);

	/// <summary>
	/// Overload of hdy chosen when the second and third arguments are eq* and er* rather than a
	/// second ImageMetadata*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern mipl.ImageMetadata* hdy(mipl.ImageMetadata* p0, std.eq* p1, std.er* p2);

	/// <summary>
	/// Takes a 16-bit char buffer with its length and an 8-bit sbyte output buffer with its size,
	/// plus one more sbyte* and an int*. The int result comes back unchanged.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	/// <summary>
	/// Pairs an ImageProcessorComputeUnit* with a one-byte bool.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfq(mipl.ImageProcessorComputeUnit* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	/// <summary>
	/// Takes the same __std_exception_data* type that __std_exception_copy writes to or reads from.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __std_exception_destroy(__std_exception_data* p0);

	/// <summary>
	/// hfr and hfs each take a single sbyte* and return nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfr(sbyte* p0);

	/// <summary>
	/// The ulong count lets lengths beyond int range pass without narrowing. A negative int length
	/// must be cast explicitly and would become a very large value.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* memmove(void* p0, void* p1, ulong p2);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfs(sbyte* p0);

	/// <summary>
	/// Takes no arguments and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hft();

	/// <summary>
	/// The @ prefix is needed because new is a C# keyword. The ulong size matches a 64-bit unsigned
	/// request.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* @new(ulong p0);

	/// <summary>
	/// Counterpart by name to __CxxRegisterExceptionObject below. It takes a void* and an int.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	/// <summary>
	/// Takes no arguments and returns an int.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxQueryExceptionSize();

	/// <summary>
	/// Takes one void* and returns an int.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxDetectRethrow(void* p0);

	/// <summary>
	/// Takes two void* values and returns an int.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	/// <summary>
	/// Takes void* values plus an int and returns an int.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	/// <summary>
	/// Takes the object as void* and a typed _s__ThrowInfo* pointer.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	/// <summary>
	/// Takes a kj* and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hfu(std.kj* p0);

	/// <summary>
	/// Takes no arguments and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	/// <summary>
	/// delete is not a C# keyword, so it needs no @. It is overloaded by argument count with the
	/// sized form further down.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void delete(void* p0);

	/// <summary>
	/// Takes a bq* with a float and returns a bq*.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.bq* hfv(std.bq* p0, float p1);

	/// <summary>
	/// hfw to hfz take a value with a byte* and a ByteOrder and return int. hga to hgd take a byte*
	/// with a ByteOrder and return the matching type, so the four can be read as pairs by type.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int hfw(byte* p0, double p1, ByteOrder p2);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int hfx(byte* p0, float p1, ByteOrder p2);

	/// <summary>
	/// Passes std.bq by value, while hfv and hgc pass it by pointer.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int hfy(byte* p0, std.bq p1, ByteOrder p2);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int hfz(byte* p0, std.bp p1, ByteOrder p2);

	/// <summary>
	/// Yields a double from the byte pointer. The same ByteOrder value goes in as for hfw.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern double hga(byte* p0, ByteOrder p1);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern float hgb(byte* p0, ByteOrder p1);

	/// <summary>
	/// Returns a bq* pointer of the type it takes first, with the source bytes and ByteOrder
	/// following.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.bq* hgc(std.bq* p0, byte* p1, ByteOrder p2);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.bp* hgd(std.bp* p0, byte* p1, ByteOrder p2);

	/// <summary>
	/// hge is overloaded as with delete, one form with a ulong size and one without.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hge(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void delete(void* p0, ulong p1);

	/// <summary>
	/// Breaks the usual pattern: the returned type matches the second argument (bg*), not the first
	/// (DataBuf*).
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern std.bg* hgf(DataBuf* p0, std.bg* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hge(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* hgg(ulong p0);

	/// <summary>
	/// __ExceptionPtrDestroy and __ExceptionPtrCopy handle the same untyped void* objects.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __ExceptionPtrDestroy(void* p0);

	/// <summary>
	/// Takes a single void* and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hgh(void* p0);

	/// <summary>
	/// hgi and hgj both take a tbb.captured_exception*. hgj adds two sbyte* arguments.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hgi(tbb.captured_exception* p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void hgj(tbb.captured_exception* p0, sbyte* p1, sbyte* p2);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __ExceptionPtrCopy(void* p0, void* p1);

	/// <summary>
	/// Takes no arguments and returns a void*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void* _getFiberPtrId();

	/// <summary>
	/// _cexit takes no arguments and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	/// <summary>
	/// Takes a uint, so -1 can be passed only through an unchecked cast, which turns it into
	/// 4294967295.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	/// <summary>
	/// Takes no arguments and returns nothing.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	/// <summary>
	/// Takes an _EXCEPTION_POINTERS* and returns an int.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// Takes no arguments and returns nothing.
	/// </summary>
	[DllImport("mipl", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void terminate();
}
