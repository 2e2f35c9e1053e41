internal static partial class Module1
{
    /// <summary>
    /// Set to 1 by OnDomainUnload through Interlocked.Exchange, so the unload work runs for the
    /// first caller only. ResetUnloadStarted puts it back to 0 so a later load can unload again.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int UnloadStarted;

    /// <summary>
    /// Startup progress marker that ResetVtableInitState returns to NotStarted. No code here moves
    /// it forward.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State VtableInitState;

    /// <summary>
    /// Cleared by ResetManagedInitDone. No code here sets it to true.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool ManagedInitDone;

    /// <summary>
    /// Startup progress marker that ResetNativeInitState returns to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State NativeInitState;

    /// <summary>
    /// OnDomainUnload does nothing while this is 0, so unload work is skipped for a domain whose
    /// initialization never completed. ResetDomainInitialized clears it.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int DomainInitialized;

    /// <summary>
    /// Startup progress marker that ResetProcessInitState returns to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State ProcessInitState;

    /// <summary>
    /// Startup progress marker that ResetAppDomainInitState returns to NotStarted.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static CrtImplementationDetails.Progress.State AppDomainInitState;

    /// <summary>
    /// A registration object whose destroy routine, DestroyFacetRegistration, empties the facet
    /// list through TidyFacets.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static std._Fac_tidy_reg_t FacetTidyRegistration;

    /// <summary>
    /// Capacity of the per-domain exit list, counted in 4-byte entries. _initatexit_app_domain sets
    /// it to 32 for a 128-byte block, and _atexit_helper raises it whenever it grows the block.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Start of the per-domain exit list. It is stored encoded by EncodePointer, so every read must
    /// go through DecodePointer before use.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void** __onexitbegin_app_domain;

    /// <summary>
    /// One past the last used entry of the per-domain exit list, stored encoded like the start.
    /// Start equal to end means the list is empty.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void** __onexitend_app_domain;

    /// <summary>
    /// Raw value of the GCHandle that GetLockHandle turns back into a handle. SetLock and
    /// AddLockReference clear it before StoreLockObject runs.
    /// </summary>
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe void* LockHandle;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int LockRefCount;

    /// <summary>
    /// Paired with EncodePointer. _atexit_helper decodes the stored exit-list bounds with it before
    /// touching the memory behind them.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint="DecodePointer")]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public extern static unsafe void* DecodePointer(void* Ptr);

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", EntryPoint="_encoded_null", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Security.SecurityCritical]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public extern static unsafe void* _encoded_null();

    /// <summary>
    /// Every exit-list bound written by _initatexit_m, _initatexit_app_domain and _atexit_helper
    /// passes through this before it is stored.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint="EncodePointer")]
    [System.Security.SecurityCritical]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    public extern static unsafe void* EncodePointer(void* Ptr);

    /// <summary>
    /// Native entry that receives a narrow, zero-terminated message.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void RaiseLengthError(sbyte* p0);

    /// <summary>
    /// Takes a count in bytes and allows the regions to overlap. The wide-character helpers shift
    /// their element count left by one before calling it, and the pointer-vector helpers multiply
    /// by four.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* memmove(void* p0, void* p1, uint p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void RaiseRangeError(sbyte* p0);

    /// <summary>
    /// Native allocation of the given number of bytes. AddFacet asks it for 8 bytes and checks the
    /// result for null before writing into the block.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* @new(uint p0);

    /// <summary>
    /// With the ThisCall convention the first pointer argument is the object the native member
    /// routine acts on. Here it is the exception storage being constructed from a narrow message
    /// pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1);

    /// <summary>
    /// Destroys the native exception object in place. DestroyIosFailure, DestroySystemError and
    /// DestroyRuntimeError all forward to this.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DestroyException(std.exception* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.exception* ConstructException(std.exception* p0, std.exception* p1);

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static int __CxxQueryExceptionSize();

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int __CxxDetectRethrow(void* p0);

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// Raises a native C++ exception from an object and its throw description. It uses the StdCall
    /// convention, unlike the other C runtime imports here, which use Cdecl.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Native release of memory. The string, vector, tree and facet helpers here use it to free
    /// blocks they own.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void delete(void* p0);

    /// <summary>
    /// Looks up a logger by a wide string held in the native string layout that the string helpers
    /// here work on.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QLoggerLibInterface* GetNamedLogger(std.basic_string_ushort* p0);

    /// <summary>
    /// Increments the reference count of a locale facet. AssignLocale calls it so that both locale
    /// objects can hold the same pointer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void FacetIncref(std.locale.facet* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void NativeFree(void* p0);

    /// <summary>
    /// Writes an unsigned number into the wide output stream and returns the stream, so calls can
    /// be chained.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_ostream_ushort* WriteNumber(std.basic_ostream_ushort* p0, uint p1);

    /// <summary>
    /// Reads the start of the stream buffer's get area. StreamPutBack uses it as the lower limit
    /// for stepping back.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort* StreamEback(std.basic_streambuf_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort* StreamPbase(std.basic_streambuf_ushort* p0);

    /// <summary>
    /// Reads the end of the get area. StreamUnderflow compares the current position against it to
    /// decide whether a character is still available.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort* StreamEgptr(std.basic_streambuf_ushort* p0);

    /// <summary>
    /// Sets the get area's start, current position and end, in that order. StreamUnderflow uses it
    /// to extend the readable end, and StreamTidy uses it to clear all three to null.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void StreamSetg(std.basic_streambuf_ushort* p0, ushort* p1, ushort* p2, ushort* p3);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort* StreamEpptr(std.basic_streambuf_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void StreamSetp(std.basic_streambuf_ushort* p0, ushort* p1, ushort* p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void StreamSetp(std.basic_streambuf_ushort* p0, ushort* p1, ushort* p2, ushort* p3);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_ios_ushort* InitStreamBase(std.basic_ios_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_ostream_ushort* ConstructOutputStream(std.basic_ostream_ushort* p0, std.basic_streambuf_ushort* p1, [param:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2, int p3);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_streambuf_ushort* ConstructStreamBuffer(std.basic_streambuf_ushort* p0);

    /// <summary>
    /// Writes a counted run of wide characters into a stream buffer and returns a 64-bit count.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe long StreamPutN(std.basic_streambuf_ushort* p0, ushort* p1, long p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort WidenChar(std.ctype_ushort* p0, sbyte p1);

    /// <summary>
    /// Fills a facet slot from a locale and returns an unsigned value.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetFacet(std.locale.facet** p0, std.locale* p1);

    /// <summary>
    /// Called by the vector tidy and destroy helpers before they free storage.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void OrphanAll(std._Container_base0* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint LocaleIdValue(std.locale.id* p0);

    /// <summary>
    /// Returns the native locale implementation object.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.locale._Locimp* LocaleInit();

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.bad_cast* ConstructBadCast(std.bad_cast* p0, sbyte* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe long StreamWidth(std.ios_base* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe long StreamWidth(std.ios_base* p0, long p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort StreamPutChar(std.basic_streambuf_ushort* p0, ushort p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void StreamPbump(std.basic_streambuf_ushort* p0, int p1);

    /// <summary>
    /// Moves the get position by a signed count of characters. StreamPutBack passes -1 to step back
    /// one character.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void StreamGbump(std.basic_streambuf_ushort* p0, int p1);

    /// <summary>
    /// Current read position. Null means the buffer has no get area, and StreamUnderflow and
    /// StreamPutBack both test for that first.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort* StreamGptr(std.basic_streambuf_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort* StreamGnext(std.basic_streambuf_ushort* p0);

    /// <summary>
    /// Current write position. StreamUnderflow reads it to learn how far written data reaches.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort* StreamPptr(std.basic_streambuf_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void StreamInitPointers(std.basic_streambuf_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DestroyOutputStream(std.basic_ostream_ushort* p0);

    /// <summary>
    /// Atomically decrements a 32-bit counter and returns the new value.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int InterlockedDecrement(int* p0);

    /// <summary>
    /// Atomically increments a 32-bit counter and returns the new value. The AddRef helpers call it
    /// on the count at offset 20 of their objects.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int InterlockedIncrement(int* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort StreamFill(std.basic_ios_ushort* p0);

    /// <summary>
    /// Acquires the native lock chosen by the number passed. TidyFacets always passes 0 and
    /// releases the same number with LockitRelease.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void LockitAcquire(int p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void LockitRelease(int p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.locale.facet* FacetDecref(std.locale.facet* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.locale* StreamGetLocale(std.ios_base* p0, std.locale* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal extern static bool UncaughtException();

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int StreamFlags(std.ios_base* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void OutputStreamSuffix(std.basic_ostream_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_streambuf_ushort* StreamRdbuf(std.basic_ios_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void StreamSetState(std.basic_ios_ushort* p0, int p1, [param:System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_ostream_ushort* FlushOutputStream(std.basic_ostream_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_ostream_ushort* StreamTie(std.basic_ios_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal extern static unsafe bool StreamGood(std.ios_base* p0);

    /// <summary>
    /// Closes a search handle returned by FindFirstFileW.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int FindClose(void* p0);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int FindNextFileW(void* p0, _WIN32_FIND_DATAW* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* ConcatStrings(QUARK.STRING.CoreString* p0, QUARK.STRING.CoreString* p1, ushort* p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int CompareString(QUARK.STRING.CoreString* p0, ushort* p1);

    /// <summary>
    /// Starts a file search on a zero-terminated wide pattern, fills the find-data record, and
    /// returns a search handle. FindNextFileW continues the search and FindClose ends it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* FindFirstFileW(ushort* p0, _WIN32_FIND_DATAW* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* ConcatStrings(QUARK.STRING.CoreString* p0, QUARK.STRING.CoreString* p1, sbyte* p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* ConcatStrings(QUARK.STRING.CoreString* p0, QUARK.STRING.CoreString* p1, QUARK.STRING.CoreString* p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* AssignString(QUARK.STRING.CoreString* p0, QUARK.STRING.CoreString* p1);

    /// <summary>
    /// Shifts a 64-bit value right by a count taken modulo 32. DirTimeToFileTime and
    /// FileDateToFileTime therefore move 32 bits in two steps of 31 and 1, because a single count
    /// of 32 would act as a shift by 0.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll")]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static ulong Int64ShrlMod32(ulong p0, uint p1);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static ulong Int64ShllMod32(ulong p0, uint p1);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int LocalFileTimeToFileTime(_FILETIME* p0, _FILETIME* p1);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int FileTimeToLocalFileTime(_FILETIME* p0, _FILETIME* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* ConstructString(QUARK.STRING.CoreString* p0, QUARK.STRING.CoreString* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* AppendString(QUARK.STRING.CoreString* p0, QUARK.STRING.CoreString* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* ConstructString(QUARK.STRING.CoreString* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DestroyIos(std.basic_ios_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* ConstructString(QUARK.STRING.CoreString* p0, sbyte p1);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static uint GetLastError();

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DestroyString(QUARK.STRING.CoreString* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* ConstructString(QUARK.STRING.CoreString* p0, ushort* p1);

    /// <summary>
    /// Writes the temporary-folder path into a wide buffer of the given length and returns the
    /// number of characters.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetTempPathW(uint p0, ushort* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QLoggerLibInterface* GetDefaultLogger();

    /// <summary>
    /// Sends the text collected in a wide string stream to a logger, together with a type, two
    /// narrow strings, a number and a level.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void WriteLog(QLoggerLibInterface* p0, LogType p1, sbyte* p2, sbyte* p3, int p4, std.basic_ostringstream_ushort* p5, LogLevel p6);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe ushort* StringChars(QUARK.STRING.CoreString* p0);

    /// <summary>
    /// Builds a temporary file name from a folder, a prefix and a number into the output buffer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetTempFileNameW(ushort* p0, ushort* p1, uint p2, ushort* p3);

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static int clock();

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void srand(uint p0);

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static int rand();

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_ostream_ushort* WriteNumber(std.basic_ostream_ushort* p0, int p1);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetWindowsDirectoryW(ushort* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("SHELL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int SHGetFolderPathW(HWND__* p0, int p1, void* p2, uint p3, ushort* p4);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetCurrentDirectoryW(uint p0, ushort* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* AssignText(QUARK.STRING.CoreString* p0, sbyte* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* AppendString(QUARK.STRING.CoreString* p0, ushort* p1);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetModuleFileNameW(HINSTANCE__* p0, ushort* p1, uint p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* AssignText(QUARK.STRING.CoreString* p0, ushort* p1);

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetSystemDirectoryW(ushort* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe QUARK.STRING.CoreString* Substring(QUARK.STRING.CoreString* p0, QUARK.STRING.CoreString* p1, int p2, uint p3);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint CoreStringLength(QUARK.STRING.CoreString* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int FindChar(QUARK.STRING.CoreString* p0, ushort p1, int p2);

    /// <summary>
    /// Copies one exception-pointer holder into another. AssignExceptionPtr relies on it for
    /// assignment.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void __ExceptionPtrCopy(void* p0, void* p1);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static unsafe void* _getFiberPtrId();

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void _amsg_exit(int p0);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    internal extern static void __security_init_cookie();

    [System.Runtime.InteropServices.DllImport("KERNEL32.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void Sleep(uint p0);

    /// <summary>
    /// Shuts down the C runtime without ending the process. ExitCallback calls it only when
    /// NativeStartedHere is set.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void _cexit();

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static void terminate();

    /// <summary>
    /// Byte-count copy that, unlike memmove, does not allow the source and destination to overlap.
    /// wmemcpy, CopyWideChars and TidyWString use it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("MSVCR100.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* memcpy(void* p0, void* p1, uint p2);

    /// <summary>
    /// Resets a wide string to the empty inline state. Offset 0 holds either the characters
    /// themselves or a pointer to them on the heap, offset 16 holds the size, and offset 20 holds
    /// the capacity.
    /// </summary>
    internal static unsafe void TidyString(std.basic_string_ushort* p)
    {
        // A capacity of 8 or more means the first word is a heap pointer that must be freed. Below
        // 8 the characters sit inline and nothing is released.
        if (8u <= (uint)*(int *)((nint)p + (System.IntPtr)20)) {
            delete((void*)*(int*)p);
        }
        *(int *)((nint)p + (System.IntPtr)20) = 7;
        *(int *)((nint)p + (System.IntPtr)16) = 0;
        *(short *)(void*)p = 0;
        return;
    }

    /// <summary>
    /// Copies nothing: s is ignored and p is returned, so assignment between these allocators has
    /// no effect.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.allocator_ushort* AssignAllocator(std.allocator_ushort* p, std.allocator_ushort* s)
    {
        return p;
    }

    /// <summary>
    /// Performs no initialization and returns p. Any state setup is left to the caller.
    /// </summary>
    internal static unsafe std._String_val_ushort* ConstructStringValue(std._String_val_ushort* p, std.allocator_ushort* _Al)
    {
        return p;
    }

    internal static unsafe std.allocator_ushort* ConstructAllocator(std.allocator_ushort* p)
    {
        return p;
    }

    /// <summary>
    /// Has nothing to release and returns at once.
    /// </summary>
    internal static unsafe void DestroyStringValue(std._String_val_ushort* p)
    {
        return;
    }

    /// <summary>
    /// Answers whether _Ptr points into the string's current characters. The string-assign code can
    /// use this to detect a source that aliases the destination.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool StringContainsPointer(std.basic_string_ushort* p, ushort* _Ptr)
    {
        // Null never lies inside any string, so it is rejected before any address is compared.
        if (_Ptr == null) {
            return false;
        }
        uint capacity = (uint)*(int *)((nint)p + 20);
        // Picks the heap buffer when the capacity is 8 or more, otherwise the inline buffer at
        // offset 0, using the same rule as TidyString.
        ushort* buffer = 8u <= capacity ? (ushort*)*(int*)p : (ushort*)p;
        if ((nuint)_Ptr < (nuint)buffer) {
            return false;
        }
        // The upper limit is exclusive and counted in bytes, size times 2. For an inline string of
        // size 3 at address A, A+4 is inside but A+6 is not.
        return (nuint)(*(int *)((nint)p + 16) * 2 + (nint)buffer) > (nuint)_Ptr;
    }

    /// <summary>
    /// Reads the character count stored at offset 16. The terminating zero is not counted.
    /// </summary>
    internal static unsafe uint StringSize(std.basic_string_ushort* p)
    {
        return (uint)*(int *)((nint)p + (System.IntPtr)16);
    }

    /// <summary>
    /// Converts the character count to bytes by shifting left once, so 5 characters become 10
    /// bytes. Because memmove is used, overlapping ranges are copied correctly.
    /// </summary>
    internal static unsafe ushort* wmemmove(ushort* _S1, ushort* _S2, uint _N)
    {
        return (ushort*)memmove((void*)_S1, (void*)_S2, _N << 1);
    }

    /// <summary>
    /// Same conversion as wmemmove: _Count characters become _Count * 2 bytes, and overlap is
    /// allowed.
    /// </summary>
    internal static unsafe ushort* MoveChars(ushort* _First1, ushort* _First2, uint _Count)
    {
        return (ushort*)memmove((void*)_First1, (void*)_First2, _Count << 1);
    }

    /// <summary>
    /// A fixed limit that does not depend on p.
    /// </summary>
    internal static unsafe uint AllocatorMaxSize(std.allocator_ushort* p)
    {
        return 2147483647;
    }

    /// <summary>
    /// A fixed limit one below AllocatorMaxSize, independent of the string.
    /// </summary>
    internal static unsafe uint StringMaxSize(std.basic_string_ushort* p)
    {
        return 2147483646;
    }

    /// <summary>
    /// Forwards the count to AllocateCharArray with 0 as its second argument.
    /// </summary>
    internal static unsafe ushort* AllocateChars(std.allocator_ushort* p, uint _Count)
    {
        return (ushort*)AllocateCharArray(_Count, 0);
    }

    /// <summary>
    /// The count argument is ignored, and the whole block is freed with delete.
    /// </summary>
    internal static unsafe void DeallocateChars(std.allocator_ushort* p, ushort* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void AssignChar(ushort* _Left, ushort* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Sets a new size and writes the zero terminator right after the last character. For _Newsize
    /// 3 the zero lands at byte offset 6 of the active buffer.
    /// </summary>
    internal static unsafe void StringEos(std.basic_string_ushort* p, uint _Newsize)
    {
        *(int *)((nint)p + (System.IntPtr)16) = (int)_Newsize;
        // The buffer is chosen from the capacity alone, so writing the size first does not change
        // which buffer receives the terminator.
        ushort* buffer = 8u <= (uint)*(int *)((nint)p + 20) ? (ushort*)*(int*)p : (ushort*)p;
        *(short*)((int)(_Newsize * 2u) + (nint)buffer) = 0;
    }

    /// <summary>
    /// Counts characters up to the first zero. The byte distance between the two pointers is
    /// halved, so "ab" followed by a zero spans 4 bytes and gives 2. _First must be
    /// zero-terminated.
    /// </summary>
    internal static unsafe uint WideLength(ushort* _First)
    {
        ushort* end = _First;
        while (*end != 0) {
            end++;
        }
        return (uint)(int)((nint)end - (nint)_First >> 1);
    }

    /// <summary>
    /// Measures _Ptr the same way WideLength does, then assigns exactly that many characters
    /// through StringAssign. The terminator itself is not passed as part of the count.
    /// </summary>
    internal static unsafe std.basic_string_ushort* AssignWide(std.basic_string_ushort* p, ushort* _Ptr)
    {
        ushort* end = _Ptr;
        while (*end != 0) {
            end++;
        }
        uint length = (uint)(int)((nint)end - (nint)_Ptr >> 1);
        return StringAssign(p, _Ptr, length);
    }

    /// <summary>
    /// The string is first set to a valid empty inline state (capacity 7, size 0, zero first
    /// character), so StringAssign starts from a consistent object rather than uninitialized
    /// memory.
    /// </summary>
    internal static unsafe std.basic_string_ushort* ConstructFromWide(std.basic_string_ushort* p, ushort* _Ptr)
    {
        *(int *)((nint)p + (System.IntPtr)20) = 7;
        *(int *)((nint)p + (System.IntPtr)16) = 0;
        *(short *)(void*)p = 0;
        ushort* end = _Ptr;
        while (*end != 0) {
            end++;
        }
        uint length = (uint)(int)((nint)end - (nint)_Ptr >> 1);
        StringAssign(p, _Ptr, length);
        return p;
    }

    /// <summary>
    /// Ignores s and returns p unchanged, like the other Assign helpers for interface types below.
    /// </summary>
    internal static unsafe QUARK.COREREGISTRY.IUIDContainer* AssignUidContainer(QUARK.COREREGISTRY.IUIDContainer* p, QUARK.COREREGISTRY.IUIDContainer* s)
    {
        return p;
    }

    internal static unsafe QUARK.COREREGISTRY.IRegistryKeys* AssignRegistryKeys(QUARK.COREREGISTRY.IRegistryKeys* p, QUARK.COREREGISTRY.IRegistryKeys* s)
    {
        return p;
    }

    internal static unsafe QUARK.COREREGISTRY.IRegistry* AssignRegistry(QUARK.COREREGISTRY.IRegistry* p, QUARK.COREREGISTRY.IRegistry* s)
    {
        return p;
    }

    internal static unsafe QUARK.COREREGISTRY.ICoreRegistry* AssignCoreRegistry(QUARK.COREREGISTRY.ICoreRegistry* p, QUARK.COREREGISTRY.ICoreRegistry* s)
    {
        return p;
    }

    internal static unsafe QUARK.COREREGISTRY.IClassFactoryRegistrar* AssignFactoryRegistrar(QUARK.COREREGISTRY.IClassFactoryRegistrar* p, QUARK.COREREGISTRY.IClassFactoryRegistrar* s)
    {
        return p;
    }

    internal static unsafe QUARK.FILE_SYS.IFileIOFactory* AssignFileIOFactory(QUARK.FILE_SYS.IFileIOFactory* p, QUARK.FILE_SYS.IFileIOFactory* s)
    {
        return p;
    }

    /// <summary>
    /// Has no body. It does nothing when called.
    /// </summary>
    internal static void EmptyRoutine()
    {
        return;
    }

    /// <summary>
    /// Reads the interface pointer stored in the second 32-bit word of the holder, at offset 4. The
    /// holder keeps ownership.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir* GetDirPointer(QUARK.DirPtr* p)
    {
        return (QUARK.FILE_SYS.IDir*)(*(int *)((nint)p + (System.IntPtr)4));
    }

    internal static unsafe QUARK.FILE_SYS.IFile* GetFilePointer(QUARK.FilePtr* p)
    {
        return (QUARK.FILE_SYS.IFile*)(*(int *)((nint)p + (System.IntPtr)4));
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.allocator_pair_GUID_IObject* AssignNodeAllocator(std.allocator_pair_GUID_IObject* p, std.allocator_pair_GUID_IObject* s)
    {
        return p;
    }

    /// <summary>
    /// Shares the first word of _Right, the facet pointer, with p and raises its reference count,
    /// so each locale can later release its own reference.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.locale* AssignLocale(std.locale* p, std.locale* _Right)
    {
        int facet = *(int*)_Right;
        *(int*)p = facet;
        FacetIncref((std.locale.facet*)facet);
        return p;
    }

    /// <summary>
    /// Forwards to DestroyException. The exception object starts at the same address, so the
    /// pointer is only cast.
    /// </summary>
    internal static unsafe void DestroyIosFailure(std.ios_base.failure* p)
    {
        DestroyException((std.exception*)p);
    }

    internal static unsafe void DestroySystemError(std.system_error* p)
    {
        DestroyException((std.exception*)p);
    }

    internal static unsafe void DestroyRuntimeError(std.runtime_error* p)
    {
        DestroyException((std.exception*)p);
    }

    internal static unsafe QUARK.IClassFactory* AssignClassFactory(QUARK.IClassFactory* p, QUARK.IClassFactory* s)
    {
        return p;
    }

    internal static unsafe QUARK.IObject* AssignObject(QUARK.IObject* p, QUARK.IObject* s)
    {
        return p;
    }

    /// <summary>
    /// Counts the pointers held by the vector at offset 24: (last - first) / 4. For first 0x1000
    /// and last 0x100C the count is 3.
    /// </summary>
    internal static unsafe int DirContentsCount(QUARK.FILE_SYS.WDirContents* p)
    {
        return (int)(*(int *)((nint)p + (System.IntPtr)24 + (System.IntPtr)4) - *(int *)((nint)p + (System.IntPtr)24)) >> 2;
    }

    /// <summary>
    /// Fixed answer: every WDir reports itself as a folder.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DirIsFolder(QUARK.FILE_SYS.WDir* p)
    {
        return true;
    }

    /// <summary>
    /// Fixed answer that complements DirIsFolder. A WDir never reports itself as a file.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DirIsFile(QUARK.FILE_SYS.WDir* p)
    {
        return false;
    }

    /// <summary>
    /// The 32-bit slot at offset 24 holds a GCHandle to a managed DirectoryInfo. Refresh is called
    /// so that Exists and Attributes show the disk as it is now rather than a cached state. An
    /// empty slot gives null.
    /// </summary>
    internal static unsafe System.IO.DirectoryInfo GetDirectoryInfo(QUARK.FILE_SYS.WDir* p)
    {
        nint* handleSlot = (nint*)((nint)p + 24);
        if (*handleSlot != System.IntPtr.Zero) {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(*handleSlot);
            System.IO.DirectoryInfo info = handle.Target as System.IO.DirectoryInfo;
            info.Refresh();
            return info;
        }
        return null;
    }

    /// <summary>
    /// The string stream lies 80 bytes into the object. Its own part is destroyed first and then
    /// its stream base, so the derived part is gone before the base it depends on.
    /// </summary>
    internal static unsafe void DestroyLogStream(std.basic_ostringstream_ushort* p)
    {
        std.basic_ostringstream_ushort* stream = (std.basic_ostringstream_ushort*)((nint)p + 80);
        DestroyOutputStringStream(stream);
        DestroyIos((std.basic_ios_ushort*)stream);
    }

    /// <summary>
    /// Returns 0 when the folder was created, 10 when it already existed, and keeps 11 for any
    /// failure. Exceptions are written to the console rather than passed on.
    /// </summary>
    internal static unsafe int CreateDirectory(QUARK.FILE_SYS.WDir* p)
    {
        int result = 11;
        // If no handle is stored this is null. The Exists check then throws, the exception is
        // caught and logged, and 11 is returned.
        System.IO.DirectoryInfo info = GetDirectoryInfo(p);
        try
        {
            if (!info.Exists)
            {
                info.Create();
                result = 0;
            }
            else
            {
                result = 10;
            }
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Returns 0 on success and 8 on failure. Passing true deletes the folder with everything
    /// inside it. A folder that does not exist makes Delete throw, so that case also returns 8.
    /// </summary>
    internal static unsafe int DeleteDirectory(QUARK.FILE_SYS.WDir* p)
    {
        int result = 8;
        System.IO.DirectoryInfo info = GetDirectoryInfo(p);
        try
        {
            info.Delete(true);
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Any exception, including the one raised when no DirectoryInfo is stored, is logged and
    /// reported as false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DirectoryExists(QUARK.FILE_SYS.WDir* p)
    {
        bool exists = false;
        System.IO.DirectoryInfo info = GetDirectoryInfo(p);
        try
        {
            exists = info.Exists;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return exists;
    }

    /// <summary>
    /// Writes 1 or 0 into *hidden according to the Hidden attribute and returns 0. On failure it
    /// returns 2 and leaves *hidden untouched.
    /// </summary>
    internal static unsafe int DirectoryIsHidden(QUARK.FILE_SYS.WDir* p, byte* hidden)
    {
        int result = 2;
        System.IO.DirectoryInfo info = GetDirectoryInfo(p);
        try
        {
            *hidden = (byte)((info.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden ? 1 : 0);
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Demands read access, then read-and-write access, for the folder's full path. The access
    /// level that was reached (0 for none, 4 for read, 6 for read and write) is written into each
    /// of the first three bytes of flags.
    /// </summary>
    internal static unsafe int GetDirectoryPermissions(QUARK.FILE_SYS.WDir* p, QUARK.FILE_SYS.FileAttribs* flags)
    {
        int result = 2;
        System.IO.DirectoryInfo info = GetDirectoryInfo(p);
        try
        {
            string path = info.FullName;
            var readPermission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Read, path);
            var writePermission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Read | System.Security.Permissions.FileIOPermissionAccess.Write, path);
            sbyte access = 0;
            // Only SecurityException is swallowed here, so a refused demand just stops at the
            // level reached so far. Any other exception skips the writes to flags and leads to
            // return code 2.
            try
            {
                readPermission.Demand();
                access = 4;
                writePermission.Demand();
                access = 6;
            }
            catch (System.Security.SecurityException)
            {
            }
            *(sbyte*)((nint)flags + 2) = access;
            *(sbyte*)((nint)flags + 1) = access;
            *(sbyte*)flags = access;
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Reports 0 bytes and success whatever the folder holds. p is not read.
    /// </summary>
    internal static unsafe int GetDirectorySize(QUARK.FILE_SYS.WDir* p, ulong* size)
    {
        *size = 0UL;
        return 0;
    }

    /// <summary>
    /// Adds a fixed offset to time, scales the result by 10,000,000, and stores it as two 32-bit
    /// halves, low half first. A product of 2^32 + 5 would store 5 at offset 0 and 1 at offset 4. p
    /// is not read.
    /// </summary>
    internal static unsafe _FILETIME* DirTimeToFileTime(QUARK.FILE_SYS.WDir* p, _FILETIME* s, ulong time)
    {
        time = (time + 9561628800ul) * 10000000ul;
        *(uint*)s = (uint)time;
        // The two steps of 31 and 1 together shift right by 32, which a single call with a count
        // of 32 could not do because the count is taken modulo 32.
        time = Int64ShrlMod32(time, 31u);
        *(uint*)((nint)s + 4) = (uint)Int64ShrlMod32(time, 1u);
        return s;
    }

    /// <summary>
    /// Same read as GetDirPointer: the pointer at offset 4 is returned, and the holder keeps it.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir* DirPointerTarget(QUARK.DirPtr* p)
    {
        return (QUARK.FILE_SYS.IDir*)(*(int *)((nint)p + (System.IntPtr)4));
    }

    /// <summary>
    /// Hands the pointer out and zeroes the slot, so the holder no longer refers to it and the
    /// caller becomes responsible for it.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir* ReleaseDirPointer(QUARK.DirPtr* p)
    {
        int dir = *(int *)((nint)p + 4);
        *(int *)((nint)p + 4) = 0;
        return (QUARK.FILE_SYS.IDir*)dir;
    }

    /// <summary>
    /// The reference count is at offset 20. The atomic increment lets several threads add
    /// references, and the new count is returned.
    /// </summary>
    internal static unsafe uint AddRefContents(QUARK.DirContentsImpl* p)
    {
        return (uint)InterlockedIncrement((int*)((nint)p + 20));
    }

    /// <summary>
    /// The GUID-to-interface map starts at offset 4 of the object and is returned in place, not
    /// copied.
    /// </summary>
    internal static unsafe std.map_GUID_IObject* ContentsInterfaces(QUARK.DirContentsImpl* p)
    {
        return (std.map_GUID_IObject*)((nint)p + 4);
    }

    /// <summary>
    /// Appends one interface pointer to a vector laid out as three 32-bit words: first element at
    /// offset 0, end of the used elements at offset 4, and end of capacity at offset 8.
    /// </summary>
    internal static unsafe void PushBackFile(std.vector_IFile* p, QUARK.FILE_SYS.IFile** _Val)
    {
        uint last = (uint)*(int *)((nint)p + 4);
        // _Val counts as inside when first <= _Val < last, that is, when it points at one of this
        // vector's own live elements.
        bool inside = !((nuint)_Val >= last) && !((uint)*(int *)p > (nuint)_Val);
        if (inside)
        {
            // The index in 4-byte elements survives the reallocation made by FileVectorReserve. The
            // raw pointer would not.
            nint index = (nint)_Val - *(int *)p >> 2;
            // The vector is full when the last pointer (offset 4) equals the end of capacity
            // (offset 8). FileVectorReserve makes room for one more.
            if ((int)last == *(int *)((nint)p + 8))
            {
                FileVectorReserve(p, 1u);
            }
            QUARK.FILE_SYS.IFile** source = (QUARK.FILE_SYS.IFile**)(index * 4 + *(int *)p);
            QUARK.FILE_SYS.IFile** target = (QUARK.FILE_SYS.IFile**)*(int *)((nint)p + 4);
            // A null slot is skipped rather than written, yet the used end is still advanced by 4
            // afterwards.
            if (target != null)
            {
                *(int*)target = *(int*)source;
            }
        }
        else
        {
            // A value from outside the vector does not move when storage is reallocated, so _Val
            // is read directly after any reserve.
            if ((int)last == *(int *)((nint)p + 8))
            {
                FileVectorReserve(p, 1u);
            }
            QUARK.FILE_SYS.IFile** target = (QUARK.FILE_SYS.IFile**)*(int *)((nint)p + 4);
            if (target != null)
            {
                *(int*)target = *(int*)_Val;
            }
        }
        *(int *)((nint)p + 4) = *(int *)((nint)p + 4) + 4;
    }

    /// <summary>
    /// Frees the element block only if one exists, after OrphanAll, and then zeroes all three
    /// words. The result is a valid empty vector that can be filled again.
    /// </summary>
    internal static unsafe void TidyFileVector(std.vector_IFile* p)
    {
        if (*(int *)p != 0)
        {
            OrphanAll((std._Container_base0*)p);
            delete((void*)(*(int *)p));
        }
        *(int *)p = 0;
        *(int *)((nint)p + 4) = 0;
        *(int *)((nint)p + 8) = 0;
    }

    /// <summary>
    /// Element count is the byte distance from first to last divided by 4. Three stored pointers
    /// span 12 bytes and give 3.
    /// </summary>
    internal static unsafe uint FileVectorSize(std.vector_IFile* p)
    {
        return (uint)(*(int *)((nint)p + (System.IntPtr)4) - *(int *)p) >> 2;
    }

    /// <summary>
    /// The address is first + _Pos * 4 with no range check: _Pos 2 with first at 0x1000 gives
    /// 0x1008. Callers keep _Pos below FileVectorSize.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IFile** FileVectorAt(std.vector_IFile* p, uint _Pos)
    {
        return (QUARK.FILE_SYS.IFile**)((int)(_Pos * 4u) + *(int *)p);
    }

    internal static unsafe QUARK.FILE_SYS.IFile* FilePointerTarget(QUARK.FilePtr* p)
    {
        return (QUARK.FILE_SYS.IFile*)(*(int *)((nint)p + (System.IntPtr)4));
    }

    /// <summary>
    /// Same hand-over as ReleaseDirPointer: the stored pointer is returned and the slot at offset 4
    /// is cleared.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IFile* ReleaseFilePointer(QUARK.FilePtr* p)
    {
        int file = *(int *)((nint)p + 4);
        *(int *)((nint)p + 4) = 0;
        return (QUARK.FILE_SYS.IFile*)file;
    }

    internal static unsafe uint AddRefDirectory(QUARK.DirImpl* p)
    {
        return (uint)InterlockedIncrement((int*)((nint)p + 20));
    }

    internal static unsafe std.map_GUID_IObject* DirectoryInterfaces(QUARK.DirImpl* p)
    {
        return (std.map_GUID_IObject*)((nint)p + 4);
    }

    /// <summary>
    /// Tries to step the read position back one character. The value 65535, the one EndOfFile
    /// returns, means failure when returned and means "no character" when passed as _Meta.
    /// </summary>
    internal static unsafe ushort StreamPutBack(std.basic_stringbuf_ushort* p, ushort _Meta)
    {
        if (StreamGptr((std.basic_streambuf_ushort*)p) != null && (nuint)StreamGptr((std.basic_streambuf_ushort*)p) > (nuint)StreamEback((std.basic_streambuf_ushort*)p))
        {
            // A real character different from the one just read is refused when the mode word at
            // offset 64 has the bit of value 2 set. StreamModeFlags sets that bit when the open
            // mode lacks its bit of value 2.
            if (_Meta != 65535)
            {
                ushort* previous = (ushort*)((nint)StreamGptr((std.basic_streambuf_ushort*)p) - 2);
                if (_Meta != *previous && (*(int *)((nint)p + 64) & 2) != 0)
                {
                    return 65535;
                }
            }
            // Stepping back happens only when gptr is above eback, which the enclosing test has
            // already checked, so the position never drops below the buffer start.
            StreamGbump((std.basic_streambuf_ushort*)p, -1);
            if (_Meta != 65535)
            {
                *StreamGptr((std.basic_streambuf_ushort*)p) = _Meta;
            }
            // Returns the character put back. When only a plain step back was requested with
            // 65535, it returns 0 so the caller does not read the result as failure.
            return _Meta != 65535 ? _Meta : (ushort)0;
        }
        return 65535;
    }

    /// <summary>
    /// Supplies the next readable character without consuming it, or 65535 when there is none.
    /// </summary>
    internal static unsafe ushort StreamUnderflow(std.basic_stringbuf_ushort* p)
    {
        if (StreamGptr((std.basic_streambuf_ushort*)p) == null)
        {
            return 65535;
        }
        if ((nuint)StreamGptr((std.basic_streambuf_ushort*)p) < (nuint)StreamEgptr((std.basic_streambuf_ushort*)p))
        {
            return *StreamGptr((std.basic_streambuf_ushort*)p);
        }
        // The get area is extended only when the bit of value 4 at offset 64 is clear and a put
        // area exists. StreamModeFlags sets that bit when the open mode lacks its bit of value 1.
        if ((*(int *)((nint)p + 64) & 4) == 0 && StreamPptr((std.basic_streambuf_ushort*)p) != null)
        {
            // Offset 60 holds the furthest point written so far. It is compared with gptr and
            // raised to pptr when writing has gone further.
            nuint seekHigh = (uint)*(int *)((nint)p + 60);
            if ((nuint)StreamPptr((std.basic_streambuf_ushort*)p) > (nuint)StreamGptr((std.basic_streambuf_ushort*)p) || !(seekHigh <= (nuint)StreamGptr((std.basic_streambuf_ushort*)p)))
            {
                if (!(seekHigh >= (nuint)StreamPptr((std.basic_streambuf_ushort*)p)))
                {
                    *(int *)((nint)p + 60) = (int)StreamPptr((std.basic_streambuf_ushort*)p);
                }
                // Keeps eback and gptr and moves the get end to the furthest written point. For
                // eback = gptr = A, pptr = A+6 and a mark at A+2, the mark becomes A+6 and the
                // characters from A to A+6 become readable.
                StreamSetg((std.basic_streambuf_ushort*)p, StreamEback((std.basic_streambuf_ushort*)p), StreamGptr((std.basic_streambuf_ushort*)p), (ushort*)*(int *)((nint)p + 60));
                return *StreamGptr((std.basic_streambuf_ushort*)p);
            }
        }
        return 65535;
    }

    /// <summary>
    /// The map is made of a tree alone, so destroying the tree destroys the map.
    /// </summary>
    internal static unsafe void DestroyInterfaceMap(std.map_GUID_IObject* p)
    {
        DestroyTree((std._Tree*)p);
    }

    /// <summary>
    /// The end iterator is the head node whose pointer sits at offset 4 of the tree. Any iterator
    /// equal to it has run past the last element.
    /// </summary>
    internal static unsafe std._Tree_const_iterator* TreeEnd(std._Tree* p, std._Tree_const_iterator* s)
    {
        *(int*)s = *(int *)((nint)p + 4);
        return s;
    }

    internal static unsafe std._Tree_iterator* TreeEnd(std._Tree* p, std._Tree_iterator* s)
    {
        *(int*)s = *(int *)((nint)p + 4);
        return s;
    }

    /// <summary>
    /// True only when first &lt;= _Ptr &lt; last. PushBackFile uses the same test to spot an
    /// element taken from the vector itself.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileVectorInside(std.vector_IFile* p, QUARK.FILE_SYS.IFile** _Ptr)
    {
        return !((nuint)_Ptr >= (uint)*(int *)((nint)p + 4)) && !((uint)*(int *)p > (nuint)_Ptr);
    }

    /// <summary>
    /// Does the same work as TidyFileVector: frees the element block if there is one, then zeroes
    /// all three words.
    /// </summary>
    internal static unsafe void DestroyFileVector(std.vector_IFile* p)
    {
        if (*(int *)p != 0)
        {
            OrphanAll((std._Container_base0*)p);
            delete((void*)(*(int *)p));
        }
        *(int *)p = 0;
        *(int *)((nint)p + 4) = 0;
        *(int *)((nint)p + 8) = 0;
    }

    /// <summary>
    /// Has no body. Elements are plain pointers, and no Release is made on them here.
    /// </summary>
    internal static unsafe void DestroyFileRange(std.vector_IFile* p, QUARK.FILE_SYS.IFile** s, QUARK.FILE_SYS.IFile** t)
    {
    
    }

    internal static unsafe void DestroyFileVal(std._Vector_val_IFile* p)
    {
        return;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.allocator_IFile* AssignFileAllocator(std.allocator_IFile* p, std.allocator_IFile* s)
    {
        return p;
    }

    /// <summary>
    /// Frees the character buffer only when the bit of value 1 at offset 64 is set. It then clears
    /// the get and put pointers, the furthest-written mark, and that bit, leaving an empty buffer
    /// that owns nothing.
    /// </summary>
    internal static unsafe void StreamTidy(std.basic_stringbuf_ushort* p)
    {
        if((*(int *)((nint)p + (System.IntPtr)64) & 1) != 0)
        {
            if (StreamPptr((std.basic_streambuf_ushort*)p) != null)
            {
                StreamEpptr((std.basic_streambuf_ushort*)p);
            }
            else
            {
                StreamEgptr((std.basic_streambuf_ushort*)p);
            }
            StreamEback((std.basic_streambuf_ushort*)p);
            // The buffer's block begins at eback, so that is the address passed to delete.
            delete((void*)StreamEback((std.basic_streambuf_ushort*)p));
        }
        
        StreamSetg((std.basic_streambuf_ushort*)p, null, null, null);
        StreamSetp((std.basic_streambuf_ushort*)p, null, null);
        *(int *)((nint)p + (System.IntPtr)60) = 0;
        *(int *)((nint)p + (System.IntPtr)64) = *(int *)((nint)p + (System.IntPtr)64) & -2;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorNotEqual(std._Tree_iterator* p, std._Tree_iterator* _Right)
    {
        // Iterators are equal exactly when they point at the same node, compared as one 32-bit
        // word.
        return *(int *)p != *(int *)_Right;
    }

    /// <summary>
    /// The key/value pair of a node starts 12 bytes into it, after the left, parent and right
    /// links.
    /// </summary>
    internal static unsafe std.pair_GUID_IObject* TreeIteratorValue(std._Tree_const_iterator* p)
    {
        return (std.pair_GUID_IObject*)((nint)(*(int *)p) + 12);
    }

    internal static unsafe std.pair_GUID_IObject* TreeIteratorPointer(std._Tree_const_iterator* p)
    {
        return (std.pair_GUID_IObject*)((nint)(*(int *)p) + 12);
    }

    /// <summary>
    /// TreeFind stores the node returned by the lookup as the iterator's only word. A missing key
    /// gives whatever node the lookup returns for a miss.
    /// </summary>
    internal static unsafe std._Tree_const_iterator* TreeFind(std._Tree* p, std._Tree_const_iterator* s, _GUID* _Keyval)
    {
        *(int*)s = (int)ConstTreeFindNode(p, _Keyval);
        return s;
    }

    internal static unsafe std._Tree_iterator* TreeFind(std._Tree* p, std._Tree_iterator* s, _GUID* _Keyval)
    {
        *(int*)s = (int)TreeFindNode(p, _Keyval);
        return s;
    }

    /// <summary>
    /// Frees a whole subtree. Each right subtree is erased by recursion and the left links are
    /// followed in a loop, so recursion depth follows the right links only. The byte at offset 33
    /// marks the nil sentinel, where the work stops.
    /// </summary>
    internal static unsafe void TreeErase(std._Tree* p, std._Tree_nod._Node* _Rootnode)
    {
        std._Tree_nod._Node* node = _Rootnode;
        while (*(sbyte*)((nint)node + 33) == 0)
        {
            TreeErase(p, (std._Tree_nod._Node*)*(int *)((nint)node + 8));
            // The left link is read before the node is deleted, because it cannot be read from
            // freed memory.
            node = (std._Tree_nod._Node*)*(int *)node;
            delete((void*)_Rootnode);
            _Rootnode = node;
        }
    }

    /// <summary>
    /// Returns the address of the head node's first link, offset 0 of the head. The head is reached
    /// through offset 4 of the tree.
    /// </summary>
    internal static unsafe std._Tree_nod._Node** TreeLeftmost(std._Tree* p)
    {
        return (std._Tree_nod._Node**)(*(int *)((nint)p + 4));
    }

    /// <summary>
    /// Returns the address of the head's third link, offset 8.
    /// </summary>
    internal static unsafe std._Tree_nod._Node** TreeRightmost(std._Tree* p)
    {
        return (std._Tree_nod._Node**)((*(int *)((nint)p + 4)) + 8);
    }

    /// <summary>
    /// Returns the address of the head's second link, offset 4, which holds the root.
    /// </summary>
    internal static unsafe std._Tree_nod._Node** TreeRoot(std._Tree* p)
    {
        return (std._Tree_nod._Node**)((*(int *)((nint)p + 4)) + 4);
    }

    /// <summary>
    /// Frees only the head node. The nodes below it are handled separately, by TreeErase.
    /// </summary>
    internal static unsafe void FreeTreeHead(std._Tree_val* p)
    {
        delete((void*)(*(int *)((nint)p + (System.IntPtr)4)));
    }

    /// <summary>
    /// Node layout used by these accessors: left link at 0, parent at 4, right at 8, key/value pair
    /// at 12, colour byte at 32, nil-marker byte at 33.
    /// </summary>
    internal static unsafe sbyte* NodeColor(std._Tree_nod._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + (System.IntPtr)32);
    }

    internal static unsafe sbyte* NodeIsNil(std._Tree_nod._Node* _Pnode)
    {
        return (sbyte*)((nint)_Pnode + (System.IntPtr)33);
    }

    /// <summary>
    /// The GUID key is the first member of the pair, so the key and the pair share offset 12.
    /// </summary>
    internal static unsafe _GUID* NodeKey(std._Tree_nod._Node* _Pnode)
    {
        return (_GUID*)((nint)_Pnode + 12);
    }

    internal static unsafe std._Tree_nod._Node** NodeLeft(std._Tree_nod._Node* _Pnode)
    {
        return (std._Tree_nod._Node**)_Pnode;
    }

    internal static unsafe std._Tree_nod._Node** NodeParent(std._Tree_nod._Node* _Pnode)
    {
        return (std._Tree_nod._Node**)((nint)_Pnode + 4);
    }

    internal static unsafe std._Tree_nod._Node** NodeRight(std._Tree_nod._Node* _Pnode)
    {
        return (std._Tree_nod._Node**)((nint)_Pnode + 8);
    }

    internal static unsafe std.pair_GUID_IObject* NodeValue(std._Tree_nod._Node* _Pnode)
    {
        return (std.pair_GUID_IObject*)((nint)_Pnode + 12);
    }

    internal static unsafe std.allocator_pair_GUID_IObject* ConstructNodeAllocator(std.allocator_pair_GUID_IObject* p)
    {
        return p;
    }

    /// <summary>
    /// Uses the word-wise order of IsLessThanGUID, so the tree sorts in the same order as GuidLess.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CompareKeys(std.less_GUID* p, _GUID* _Left, _GUID* _Right)
    {
        return IsLessThanGUID(_Left, _Right);
    }

    internal static unsafe void DeallocateNode(std.allocator_Tree_node* p, std._Tree_nod._Node* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Capacity is the byte distance from first to the end of capacity, divided by 4.
    /// </summary>
    internal static unsafe uint FileVectorCapacity(std.vector_IFile* p)
    {
        return (uint)(*(int *)((nint)p + (System.IntPtr)8) - *(int *)p) >> 2;
    }

    /// <summary>
    /// Fixed limit, the same value FileVectorGrowTo checks growth against.
    /// </summary>
    internal static unsafe uint FileVectorMaxSize(std.vector_IFile* p)
    {
        return 1073741823;
    }

    internal static unsafe void DestroyFileElements(std.vector_IFile* p, QUARK.FILE_SYS.IFile** _First, QUARK.FILE_SYS.IFile** _Last)
    {
    
    }

    /// <summary>
    /// Proposes a new capacity one and a half times the current one, but never less than _Count. A
    /// capacity of 10 with _Count 11 gives 15. A capacity of 0 gives 0, so _Count is used.
    /// </summary>
    internal static unsafe uint FileVectorGrowTo(std.vector_IFile* p, uint _Count)
    {
        uint capacity = (uint)(*(int *)((nint)p + 8) - *(int *)p >> 2);
        uint half = capacity >> 1;
        // If adding half the capacity would pass 1073741823, the proposal falls to 0, and the
        // comparison below then returns _Count.
        uint grown = 1073741823u - half < capacity ? 0u : half + capacity;
        return grown < _Count ? _Count : grown;
    }

    internal static unsafe void DeallocateFiles(std.allocator_IFile* p, QUARK.FILE_SYS.IFile** _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Turns an open mode into the buffer's own mode word. _Mode 3 gives 0, _Mode 1 gives 2, _Mode
    /// 2 gives 4 and _Mode 0 gives 6. Bits of value 8 and 4 in _Mode add 8 and 16.
    /// </summary>
    internal static unsafe int StreamModeFlags(std.basic_stringbuf_ushort* p, int _Mode)
    {
        int flags = 0;
        if ((_Mode & 1) == 0)
        {
            flags = 4;
        }
        if ((_Mode & 2) == 0)
        {
            flags = flags | 2;
        }
        if ((_Mode & 8) != 0)
        {
            flags = flags | 8;
        }
        if ((_Mode & 4) != 0)
        {
            flags = flags | 16;
        }
        return flags;
    }

    /// <summary>
    /// Stores only the node pointer. _Plist is ignored, so the iterator does not record which tree
    /// it belongs to.
    /// </summary>
    internal static unsafe std._Tree_iterator* ConstructTreeIterator(std._Tree_iterator* p, std._Tree_nod._Node* _Pnode, std._Tree_val* _Plist)
    {
        *(int*)p = (int)_Pnode;
        return p;
    }

    internal static unsafe std.pair_GUID_IObject* TreeIteratorDeref(std._Tree_iterator* p)
    {
        return (std.pair_GUID_IObject*)((nint)(*(int *)p) + 12);
    }

    /// <summary>
    /// Moves to the in-order successor through NodeIteratorIncrement. The cast works because both
    /// iterator kinds hold a single node pointer.
    /// </summary>
    internal static unsafe std._Tree_iterator* TreeIteratorIncrement(std._Tree_iterator* p)
    {
        NodeIteratorIncrement((std._Tree_unchecked_const_iterator*)p);
        return p;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool TreeIteratorEqual(std._Tree_iterator* p, std._Tree_iterator* _Right)
    {
        return *(int *)p == *(int *)_Right;
    }

    internal static unsafe std._Tree_nod._Node* IteratorNode(std._Tree_unchecked_const_iterator* p)
    {
        return (std._Tree_nod._Node*)*(int *)p;
    }

    internal static unsafe std._Tree_const_iterator* ConstructConstTreeIterator(std._Tree_const_iterator* p, std._Tree_nod._Node* _Pnode, std._Tree_val* _Plist)
    {
        *(int*)p = (int)_Pnode;
        return p;
    }

    internal static unsafe std._Tree_const_iterator* ConstTreeIteratorIncrement(std._Tree_const_iterator* p)
    {
        NodeIteratorIncrement((std._Tree_unchecked_const_iterator*)p);
        return p;
    }

    /// <summary>
    /// Forwards the count to AllocateFileArray with 0 as its second argument.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IFile** AllocateFiles(std.allocator_IFile* p, uint _Count)
    {
        return (QUARK.FILE_SYS.IFile**)AllocateFileArray(_Count, 0);
    }

    internal static unsafe uint FileAllocatorMaxSize(std.allocator_IFile* p)
    {
        return 1073741823;
    }

    internal static unsafe std._Tree_unchecked_const_iterator* ConstructNodeIterator(std._Tree_unchecked_const_iterator* p, std._Tree_nod._Node* _Pnode, std._Tree_val* _Plist)
    {
        *(int*)p = (int)_Pnode;
        return p;
    }

    internal static unsafe std._Tree_nod* ConstructTreeValue(std._Tree_nod* p, std.less_GUID* _Parg, std.allocator_pair_GUID_IObject* _Al)
    {
        return p;
    }

    internal static unsafe std._Tree_nod._Node* AllocateNode(std.allocator_Tree_node* p, uint _Count)
    {
        return (std._Tree_nod._Node*)AllocateNodeArray(_Count, 0);
    }

    internal static unsafe std._Tmap_traits* ConstructTreeTraits(std._Tmap_traits* p, std.less_GUID _Parg)
    {
        return p;
    }

    internal static unsafe QUARK.FILE_SYS.IFile** ForwardFilePointer(QUARK.FILE_SYS.IFile** _Val)
    {
        return (QUARK.FILE_SYS.IFile**)_Val;
    }

    internal static unsafe QUARK.FILE_SYS.IFile** MoveFilePointer(QUARK.FILE_SYS.IFile** _Arg)
    {
        return (QUARK.FILE_SYS.IFile**)_Arg;
    }

    /// <summary>
    /// Copies the pointer into uninitialized storage. A null destination is skipped without
    /// writing.
    /// </summary>
    internal static unsafe void ConstructFileElement(std.allocator_IFile* _Alval, QUARK.FILE_SYS.IFile** _Pdest, QUARK.FILE_SYS.IFile** _Src)
    {
        if (_Pdest != null)
        {
            *_Pdest = *_Src;
        }
    }

    /// <summary>
    /// Builds the node from _Val first and then links it at _Where. The resulting iterator is
    /// written into s, which is also returned.
    /// </summary>
    internal static unsafe std._Tree_const_iterator* TreeInsertAt(std._Tree* p, std._Tree_const_iterator* s, std._Tree_iterator _Where, std.pair_GUID_IObject* _Val)
    {
        TreeInsertNode(p, s, _Where, CreateTreeNode((std._Tree_val*)p, _Val));
        return s;
    }

    internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
    {
        sbyte left = *_Left;
        *_Left = *_Right;
        *_Right = left;
    }

    internal static unsafe std.pair_GUID_IObject* ForwardValue(std.pair_GUID_IObject* _Val)
    {
        return _Val;
    }

    internal static unsafe void DestroyTreeValue(std.allocator_pair_GUID_IObject* _Alval, std.pair_GUID_IObject* _Pdest)
    {
    
    }

    internal static unsafe _GUID* ValueKey(std.pair_GUID_IObject* _Val)
    {
        return (_GUID*)_Val;
    }

    /// <summary>
    /// Moves _Last - _First pointers as a byte block and returns the destination end. Three
    /// pointers are 12 bytes, so the result is _Ptr + 12. Overlapping ranges are allowed.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IFile** UninitializedMoveFiles(std.vector_IFile* p, QUARK.FILE_SYS.IFile** _First, QUARK.FILE_SYS.IFile** _Last, QUARK.FILE_SYS.IFile** _Ptr)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (QUARK.FILE_SYS.IFile**)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }

    internal static unsafe void DestroyFileRangeAlloc(QUARK.FILE_SYS.IFile** _First, QUARK.FILE_SYS.IFile** _Last, std.allocator_IFile* _Al)
    {
    
    }

    internal static unsafe QUARK.IObject** ForwardObject(QUARK.IObject** _Arg)
    {
        return (QUARK.IObject**)_Arg;
    }

    internal static unsafe std.allocator_Tree_node* ConstructNodeAllocatorFrom(std.allocator_Tree_node* p, std.allocator_pair_GUID_IObject* s)
    {
        return p;
    }

    internal static unsafe void DestroyValue(std.allocator_pair_GUID_IObject* p, std.pair_GUID_IObject* _Ptr)
    {
    
    }

    internal static unsafe void ConstructFileAt(std.allocator_IFile* p, QUARK.FILE_SYS.IFile** _Ptr, QUARK.FILE_SYS.IFile** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    /// <summary>
    /// The element count is kept at offset 8 of the tree and read directly, not counted.
    /// </summary>
    internal static unsafe uint TreeSize(std._Tree* p)
    {
        return (uint)*(int *)((nint)p + (System.IntPtr)8);
    }

    /// <summary>
    /// A default iterator holds a null node and refers to no element.
    /// </summary>
    internal static unsafe std._Tree_iterator* ConstructTreeIterator(std._Tree_iterator* p)
    {
        *(int*)p = 0;
        return p;
    }

    internal static unsafe std._Tree_iterator* TreeIteratorDecrement(std._Tree_iterator* p)
    {
        NodeIteratorDecrement((std._Tree_unchecked_const_iterator*)p);
        return p;
    }

    /// <summary>
    /// Fixed limit, the same value NodeAllocatorMaxSize returns.
    /// </summary>
    internal static unsafe uint TreeMaxSize(std._Tree* p)
    {
        return 214748364;
    }

    internal static unsafe std._Tree_unchecked_const_iterator* ConstructNodeIterator(std._Tree_unchecked_const_iterator* p)
    {
        *(int*)p = 0;
        return p;
    }

    internal static unsafe std._Tree_const_iterator* ConstTreeIteratorDecrement(std._Tree_const_iterator* p)
    {
        NodeIteratorDecrement((std._Tree_unchecked_const_iterator*)p);
        return p;
    }

    internal static unsafe uint NodeAllocatorMaxSize(std.allocator_pair_GUID_IObject* p)
    {
        return 214748364;
    }

    internal static unsafe std.pair_GUID_IObject* ForwardTreeValue(std.pair_GUID_IObject* _Arg)
    {
        return _Arg;
    }

    internal static unsafe sbyte* ForwardByte(sbyte* _Arg)
    {
        return _Arg;
    }

    internal static unsafe QUARK.FILE_SYS.IFile** UninitializedMoveFilesAlloc(QUARK.FILE_SYS.IFile** _First, QUARK.FILE_SYS.IFile** _Last, QUARK.FILE_SYS.IFile** _Dest, std.allocator_IFile* _Al)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (QUARK.FILE_SYS.IFile**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    internal static unsafe std._Scalar_ptr_iterator_tag FileIteratorCategory(QUARK.FILE_SYS.IFile** p, QUARK.FILE_SYS.IFile** s)
    {
        return new std._Scalar_ptr_iterator_tag();
    }

    internal static unsafe void DestroyFileRangeAlloc(QUARK.FILE_SYS.IFile** _First, QUARK.FILE_SYS.IFile** _Last, std.allocator_IFile* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    
    }

    internal static unsafe void DestroyTreeValuePointer(std.pair_GUID_IObject* _Ptr)
    {
        return;
    }

    internal static unsafe std._Tree_const_iterator* ForwardConstIterator(std._Tree_const_iterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* ForwardBool(bool* _Arg)
    {
        return (bool*)_Arg;
    }

    /// <summary>
    /// Returns null without reading p.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IFile** FileValueTypeTag(QUARK.FILE_SYS.IFile** p)
    {
        return null;
    }

    internal static unsafe QUARK.FILE_SYS.IFile** UninitializedMoveFilesScalar(QUARK.FILE_SYS.IFile** _First, QUARK.FILE_SYS.IFile** _Last, QUARK.FILE_SYS.IFile** _Dest, std.allocator_IFile* __unnamed003, QUARK.FILE_SYS.IFile** __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (QUARK.FILE_SYS.IFile**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    internal static unsafe std._Tree_const_iterator* MoveConstIterator(std._Tree_const_iterator* _Arg)
    {
        return _Arg;
    }

    internal static unsafe bool* MoveBool(bool* _Arg)
    {
        return (bool*)_Arg;
    }

    internal static unsafe _GUID* ForwardGuid(_GUID* _Arg)
    {
        return (_GUID*)_Arg;
    }

    internal static unsafe QUARK.IObject** MoveObject(QUARK.IObject** _Arg)
    {
        return (QUARK.IObject**)_Arg;
    }

    internal static unsafe _GUID* MoveGuid(_GUID* _Arg)
    {
        return (_GUID*)_Arg;
    }

    /// <summary>
    /// Placement form: nothing was allocated, so nothing is freed.
    /// </summary>
    internal static unsafe void delete(void* p, void* s)
    {
    
    }

    /// <summary>
    /// Placement form: no memory is obtained, and the object is built at _Where.
    /// </summary>
    internal static unsafe void* @new(uint __unnamed000, void* _Where)
    {
        return (void*)_Where;
    }

    internal static unsafe void AdoptIterator(std._Iterator_base0* p, void* s)
    {
    
    }

    /// <summary>
    /// Orders two GUIDs by four 32-bit words read as unsigned native integers; the first differing
    /// word decides. Words {1, 5, …} against {1, 7, …} give true. Equal GUIDs give false. On a
    /// little-endian machine this is not the same as comparing the 16 bytes one by one.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool IsLessThanGUID(_GUID* rguid1, _GUID* rguid2)
    {
        for (int offset = 0; offset < 16; offset += 4)
        {
            uint left = (uint)*(int *)((nint)rguid1 + offset);
            uint right = (uint)*(int *)((nint)rguid2 + offset);
            if (left > right)
            {
                return false;
            }
            if (left < right)
            {
                return true;
            }
        }
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool GuidLess(_GUID* guidOne, _GUID* guidOther)
    {
        return IsLessThanGUID(guidOne, guidOther);
    }

    /// <summary>
    /// Hands the facet to AddFacet, which places it at the front of the list that TidyFacets later
    /// empties.
    /// </summary>
    internal static unsafe void RegisterFacet(std.locale.facet* p)
    {
        AddFacet(p);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.locale_holder* AssignLocaleHolder(std.locale_holder* p, std.locale_holder* s)
    {
        return p;
    }

    /// <summary>
    /// The end-of-file value returned by StreamPutBack and StreamUnderflow when they fail.
    /// </summary>
    internal static ushort EndOfFile()
    {
        return (ushort)65535;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool CharsEqual(ushort* _Left, ushort* _Right)
    {
        return *_Left == *_Right;
    }

    internal static unsafe void DestroyBoolStruct(std._Bool_struct* p)
    {
        return;
    }

    /// <summary>
    /// Same scheme as GetDirectoryInfo: a GCHandle at offset 24 is resolved and refreshed, and an
    /// empty slot gives null.
    /// </summary>
    internal static unsafe System.IO.FileInfo GetFileInfo(QUARK.FILE_SYS.WFile* p)
    {
        nint* handleSlot = (nint*)((nint)p + 24);
        if (*handleSlot != System.IntPtr.Zero) {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(*handleSlot);
            System.IO.FileInfo info = handle.Target as System.IO.FileInfo;
            info.Refresh();
            return info;
        }
        return null;
    }

    /// <summary>
    /// Replaces any existing file with an empty one. The stream from Create is closed at once so no
    /// handle stays open. Returns 0 on success and 17 on failure.
    /// </summary>
    internal static unsafe int CreateEmptyFile(QUARK.FILE_SYS.WFile* p)
    {
        int result = 17;
        System.IO.FileInfo info = GetFileInfo(p);
        try
        {
            if (info.Exists)
            {
                info.Delete();
            }
            info.Create().Close();
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Returns 0 both when a file was deleted and when none existed. 13 is returned only when an
    /// exception is raised.
    /// </summary>
    internal static unsafe int DeleteFile(QUARK.FILE_SYS.WFile* p)
    {
        int result = 13;
        System.IO.FileInfo info = GetFileInfo(p);
        try
        {
            if (info.Exists)
            {
                info.Delete();
            }
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// dstPath is read as a zero-terminated wide string. CopyTo without the overwrite flag throws
    /// when the destination exists, so that case returns 18.
    /// </summary>
    internal static unsafe int CopyFile(QUARK.FILE_SYS.WFile* p, QUARK.STRING.CoreString* dstPath)
    {
        int result = 18;
        System.IO.FileInfo info = GetFileInfo(p);
        try
        {
            string destination = new string((char*)StringChars(dstPath));
            info.CopyTo(destination);
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Any exception is logged and reported as false, as in DirectoryExists.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileExists(QUARK.FILE_SYS.WFile* p)
    {
        bool exists = false;
        System.IO.FileInfo info = GetFileInfo(p);
        try
        {
            exists = info.Exists;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return exists;
    }

    /// <summary>
    /// Same contract as DirectoryIsHidden: *hidden receives 1 or 0 and the call returns 0, while a
    /// failure returns 2 and leaves *hidden unchanged.
    /// </summary>
    internal static unsafe int FileIsHidden(QUARK.FILE_SYS.WFile* p, byte* hidden)
    {
        int result = 2;
        System.IO.FileInfo info = GetFileInfo(p);
        try
        {
            *hidden = (byte)((info.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden ? 1 : 0);
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Reads the Directory attribute of the path. An exception is logged and the answer stays
    /// false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool FileIsDirectory(QUARK.FILE_SYS.WFile* p)
    {
        bool isDirectory = false;
        System.IO.FileInfo info = GetFileInfo(p);
        try
        {
            isDirectory = (info.Attributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return isDirectory;
    }

    /// <summary>
    /// Same permission probe as GetDirectoryPermissions: the level reached (0, 4 or 6) is written
    /// into the first three bytes of flags.
    /// </summary>
    internal static unsafe int GetFilePermissions(QUARK.FILE_SYS.WFile* p, QUARK.FILE_SYS.FileAttribs* flags)
    {
        int result = 2;
        System.IO.FileInfo info = GetFileInfo(p);
        try
        {
            string path = info.FullName;
            var readPermission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Read, path);
            var writePermission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.FileIOPermissionAccess.Read | System.Security.Permissions.FileIOPermissionAccess.Write, path);
            sbyte access = 0;
            try
            {
                readPermission.Demand();
                access = 4;
                writePermission.Demand();
                access = 6;
            }
            catch (System.Security.SecurityException)
            {
            }
            *(sbyte*)((nint)flags + 2) = access;
            *(sbyte*)((nint)flags + 1) = access;
            *(sbyte*)flags = access;
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Length throws for a missing file, in which case 2 is returned and *size is not written.
    /// </summary>
    internal static unsafe int GetFileSize(QUARK.FILE_SYS.WFile* p, ulong* size)
    {
        int result = 2;
        System.IO.FileInfo info = GetFileInfo(p);
        try
        {
            *(long*)size = info.Length;
            result = 0;
        }
        catch (System.Exception ex)
        {
            System.Console.WriteLine((object)ex);
        }
        return result;
    }

    /// <summary>
    /// Same conversion as DirTimeToFileTime: offset, scale, then a split into a low half at offset
    /// 0 and a high half at offset 4.
    /// </summary>
    internal static unsafe _FILETIME* FileDateToFileTime(QUARK.FILE_SYS.WFile* p, _FILETIME* s, ulong time)
    {
        time = (time + 9561628800ul) * 10000000ul;
        *(uint*)s = (uint)time;
        time = Int64ShrlMod32(time, 31u);
        *(uint*)((nint)s + 4) = (uint)Int64ShrlMod32(time, 1u);
        return s;
    }

    internal static unsafe uint AddRefFile(QUARK.FileImpl* p)
    {
        return (uint)InterlockedIncrement((int*)((nint)p + 20));
    }

    internal static unsafe std.map_GUID_IObject* FileInterfaces(QUARK.FileImpl* p)
    {
        return (std.map_GUID_IObject*)((nint)p + 4);
    }

    internal static unsafe void InitDirContainer(QUARK.FILE_SYS.DirContainer* p)
    {
        return;
    }

    /// <summary>
    /// The directory vector starts 24 bytes into the container, and FreeDirVector releases it.
    /// </summary>
    internal static unsafe void DestroyDirContainer(QUARK.FILE_SYS.DirContainer* p)
    {
        FreeDirVector((std.vector_IDir*)((nint)p + 24));
    }

    /// <summary>
    /// Counts the pointers in the vector at offset 24: (last - first) / 4.
    /// </summary>
    internal static unsafe int DirContainerCount(QUARK.FILE_SYS.DirContainer* p)
    {
        return (int)(*(int *)((nint)p + (System.IntPtr)24 + (System.IntPtr)4) - *(int *)((nint)p + (System.IntPtr)24)) >> 2;
    }

    /// <summary>
    /// All three words are set to null, giving an empty vector with no storage.
    /// </summary>
    internal static unsafe std.vector_IDir* ConstructDirVector(std.vector_IDir* p)
    {
        *(int *)p = 0;
        *(int *)((nint)p + (System.IntPtr)4) = 0;
        *(int *)((nint)p + (System.IntPtr)8) = 0;
        return p;
    }

    internal static unsafe void PushBackDir(std.vector_IDir* p, QUARK.FILE_SYS.IDir** _Val)
    {
        uint last = (uint)*(int *)((nint)p + 4);
        // Same aliasing guard as PushBackFile: an element that comes from this vector is re-read
        // by index after DirVectorReserve may move the storage.
        bool inside = !((nuint)_Val >= last) && !((uint)*(int *)p > (nuint)_Val);
        if (inside)
        {
            nint index = (nint)_Val - *(int *)p >> 2;
            // The vector is full when its used end equals its capacity end, so DirVectorReserve
            // makes room for one more before the element is stored.
            if ((int)last == *(int *)((nint)p + 8))
            {
                DirVectorReserve(p, 1u);
            }
            QUARK.FILE_SYS.IDir** source = (QUARK.FILE_SYS.IDir**)(index * 4 + *(int *)p);
            QUARK.FILE_SYS.IDir** target = (QUARK.FILE_SYS.IDir**)*(int *)((nint)p + 4);
            if (target != null)
            {
                *(int*)target = *(int*)source;
            }
        }
        else
        {
            // Outside the vector the source cannot move, so it is read directly after any reserve.
            if ((int)last == *(int *)((nint)p + 8))
            {
                DirVectorReserve(p, 1u);
            }
            QUARK.FILE_SYS.IDir** target = (QUARK.FILE_SYS.IDir**)*(int *)((nint)p + 4);
            if (target != null)
            {
                *(int*)target = *(int*)_Val;
            }
        }
        *(int *)((nint)p + 4) = *(int *)((nint)p + 4) + 4;
    }

    /// <summary>
    /// Frees the block only when one exists, after OrphanAll, and always leaves all three words at
    /// zero.
    /// </summary>
    internal static unsafe void TidyDirVector(std.vector_IDir* p)
    {
        if (*(int *)p != 0)
        {
            OrphanAll((std._Container_base0*)p);
            delete((void*)(*(int *)p));
        }
        *(int *)p = 0;
        *(int *)((nint)p + 4) = 0;
        *(int *)((nint)p + 8) = 0;
    }

    /// <summary>
    /// The begin iterator is the first-element pointer at offset 0.
    /// </summary>
    internal static unsafe std._Vector_iterator_IDir* DirVectorBegin(std.vector_IDir* p, std._Vector_iterator_IDir* s)
    {
        *(int*)s = *(int *)p;
        return s;
    }

    /// <summary>
    /// The end iterator is the used-end pointer at offset 4.
    /// </summary>
    internal static unsafe std._Vector_iterator_IDir* DirVectorEnd(std.vector_IDir* p, std._Vector_iterator_IDir* s)
    {
        *(int*)s = *(int *)((nint)p + (System.IntPtr)4);
        return s;
    }

    /// <summary>
    /// Element count is (last - first) / 4.
    /// </summary>
    internal static unsafe uint DirVectorSize(std.vector_IDir* p)
    {
        return (uint)(*(int *)((nint)p + (System.IntPtr)4) - *(int *)p) >> 2;
    }

    /// <summary>
    /// Atomic increment of the reference count at offset 20, the same layout as the other AddRef
    /// helpers.
    /// </summary>
    internal static unsafe uint AddRefContainer(QUARK.DirContainerImpl* p)
    {
        return (uint)InterlockedIncrement((int*)((nint)p + 20));
    }

    internal static unsafe std.map_GUID_IObject* ContainerInterfaces(QUARK.DirContainerImpl* p)
    {
        return (std.map_GUID_IObject*)((nint)p + 4);
    }

    internal static unsafe uint AddRefSystemContainer(QUARK.SystemDirContainerImpl* p)
    {
        return (uint)InterlockedIncrement((int*)((nint)p + 20));
    }

    internal static unsafe std.map_GUID_IObject* SystemContainerInterfaces(QUARK.SystemDirContainerImpl* p)
    {
        return (std.map_GUID_IObject*)((nint)p + 4);
    }

    /// <summary>
    /// Iterators differ exactly when their single pointer words differ.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DirIteratorNotEqual(std._Vector_const_iterator_IDir* p, std._Vector_const_iterator_IDir* _Right)
    {
        return *(int *)p != *(int *)_Right;
    }

    /// <summary>
    /// Has no body. Elements are plain pointers and nothing is released.
    /// </summary>
    internal static unsafe void DestroyDirRange(std.vector_IDir* p, QUARK.FILE_SYS.IDir** _First, QUARK.FILE_SYS.IDir** _Last)
    {
    
    }

    /// <summary>
    /// True only when first &lt;= _Ptr &lt; last, the same test PushBackDir makes inline.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DirVectorInside(std.vector_IDir* p, QUARK.FILE_SYS.IDir** _Ptr)
    {
        return !((nuint)_Ptr >= (uint)*(int *)((nint)p + 4)) && !((uint)*(int *)p > (nuint)_Ptr);
    }

    /// <summary>
    /// Does the same work as TidyDirVector.
    /// </summary>
    internal static unsafe void DestroyDirVector(std.vector_IDir* p)
    {
        if (*(int *)p != 0)
        {
            OrphanAll((std._Container_base0*)p);
            delete((void*)(*(int *)p));
        }
        *(int *)p = 0;
        *(int *)((nint)p + 4) = 0;
        *(int *)((nint)p + 8) = 0;
    }

    internal static unsafe void DestroyDirElements(std.vector_IDir* p, QUARK.FILE_SYS.IDir** s, QUARK.FILE_SYS.IDir** t)
    {
    
    }

    /// <summary>
    /// Zeroes the first, last and capacity-end words. _Al is ignored.
    /// </summary>
    internal static unsafe std._Vector_val_IDir* ConstructDirVectorValue(std._Vector_val_IDir* p, std.allocator_IDir* _Al)
    {
        *(int *)p = 0;
        *(int *)((nint)p + (System.IntPtr)4) = 0;
        *(int *)((nint)p + (System.IntPtr)8) = 0;
        return p;
    }

    internal static unsafe void DestroyDirVectorValue(std._Vector_val_IDir* p)
    {
        return;
    }

    internal static unsafe std.allocator_IDir* ConstructDirAllocator(std.allocator_IDir* p)
    {
        return p;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.allocator_IDir* AssignDirAllocator(std.allocator_IDir* p, std.allocator_IDir* s)
    {
        return p;
    }

    /// <summary>
    /// Stores only the element pointer. The vector argument is not recorded.
    /// </summary>
    internal static unsafe std._Vector_iterator_IDir* ConstructDirIterator(std._Vector_iterator_IDir* p, QUARK.FILE_SYS.IDir** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)p = (int)_Parg;
        return p;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DirIteratorEqual(std._Vector_const_iterator_IDir* p, std._Vector_const_iterator_IDir* _Right)
    {
        return *(int *)p == *(int *)_Right;
    }

    internal static unsafe uint DirVectorCapacity(std.vector_IDir* p)
    {
        // Capacity is (capacity end - first) / 4.
        return (uint)(*(int *)((nint)p + (System.IntPtr)8) - *(int *)p) >> 2;
    }

    internal static unsafe uint DirVectorMaxSize(std.vector_IDir* p)
    {
        return 1073741823;
    }

    /// <summary>
    /// Same growth rule as FileVectorGrowTo: one and a half times the capacity, at least _Count,
    /// and _Count alone when adding half would pass 1073741823.
    /// </summary>
    internal static unsafe uint DirVectorGrowTo(std.vector_IDir* p, uint _Count)
    {
        uint capacity = (uint)(*(int *)((nint)p + 8) - *(int *)p >> 2);
        uint half = capacity >> 1;
        uint grown = 1073741823u - half < capacity ? 0u : half + capacity;
        return grown < _Count ? _Count : grown;
    }

    /// <summary>
    /// The count is ignored, and the whole block is freed.
    /// </summary>
    internal static unsafe void DeallocateDirs(std.allocator_IDir* p, QUARK.FILE_SYS.IDir** _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe std._Vector_const_iterator_IDir* ConstructConstDirIterator(std._Vector_const_iterator_IDir* p, QUARK.FILE_SYS.IDir** _Parg, std._Container_base0* _Pvector)
    {
        *(int*)p = (int)_Parg;
        return p;
    }

    /// <summary>
    /// Has no body. Iterators are not checked against each other.
    /// </summary>
    internal static unsafe void CompatibleDirIterator(std._Vector_const_iterator_IDir* p, std._Vector_const_iterator_IDir* s)
    {
    
    }

    /// <summary>
    /// Forwards the count to AllocateDirArray with 0 as its second argument.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir** AllocateDirs(std.allocator_IDir* p, uint _Count)
    {
        return (QUARK.FILE_SYS.IDir**)AllocateDirArray(_Count, 0);
    }

    internal static unsafe uint DirAllocatorMaxSize(std.allocator_IDir* p)
    {
        return 1073741823;
    }

    internal static unsafe QUARK.FILE_SYS.IDir** ForwardDirPointer(QUARK.FILE_SYS.IDir** _Val)
    {
        return (QUARK.FILE_SYS.IDir**)_Val;
    }

    internal static unsafe QUARK.FILE_SYS.IDir** MoveDirPointer(QUARK.FILE_SYS.IDir** _Arg)
    {
        return (QUARK.FILE_SYS.IDir**)_Arg;
    }

    /// <summary>
    /// Copies the pointer into raw storage, skipping a null destination.
    /// </summary>
    internal static unsafe void ConstructDirElement(std.allocator_IDir* _Alval, QUARK.FILE_SYS.IDir** _Pdest, QUARK.FILE_SYS.IDir** _Src)
    {
        if (_Pdest != null)
        {
            *_Pdest = *_Src;
        }
    }

    /// <summary>
    /// Copies pointers as a byte block and returns the destination end. Four pointers are 16 bytes,
    /// so the result is _Dest + 16. An empty range copies nothing and returns _Dest.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir** CopyDirRange(QUARK.FILE_SYS.IDir** _First, QUARK.FILE_SYS.IDir** _Last, QUARK.FILE_SYS.IDir** _Dest)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        memmove((void*)_Dest, (void*)_First, byteCount);
        return (QUARK.FILE_SYS.IDir**)((int)byteCount + (nint)_Dest);
    }

    internal static unsafe void DestroyDirRangeAlloc(QUARK.FILE_SYS.IDir** _First, QUARK.FILE_SYS.IDir** _Last, std.allocator_IDir* _Al)
    {
    
    }

    /// <summary>
    /// Moves the pointers and returns the end of the destination. memmove permits overlap.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir** UninitializedMoveDirs(std.vector_IDir* p, QUARK.FILE_SYS.IDir** _First, QUARK.FILE_SYS.IDir** _Last, QUARK.FILE_SYS.IDir** _Ptr)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (QUARK.FILE_SYS.IDir**)((nint)memmove((void*)_Ptr, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Writes *_Val into *_Ptr unless _Ptr is null.
    /// </summary>
    internal static unsafe void ConstructDirAt(std.allocator_IDir* p, QUARK.FILE_SYS.IDir** _Ptr, QUARK.FILE_SYS.IDir** _Val)
    {
        if (_Ptr != null)
        {
            *_Ptr = *_Val;
        }
    }

    internal static unsafe std._Scalar_ptr_iterator_tag DirIteratorCategory(QUARK.FILE_SYS.IDir** p, QUARK.FILE_SYS.IDir** s)
    {
        return new std._Scalar_ptr_iterator_tag();
    }

    /// <summary>
    /// Same byte copy as the other CopyDirRange. The tag argument only picks this overload.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir** CopyDirRange(QUARK.FILE_SYS.IDir** _First, QUARK.FILE_SYS.IDir** _Last, QUARK.FILE_SYS.IDir** _Dest, std._Scalar_ptr_iterator_tag __unnamed003)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        memmove((void*)_Dest, (void*)_First, byteCount);
        return (QUARK.FILE_SYS.IDir**)((int)byteCount + (nint)_Dest);
    }

    internal static unsafe void DestroyDirRangeAlloc(QUARK.FILE_SYS.IDir** _First, QUARK.FILE_SYS.IDir** _Last, std.allocator_IDir* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    
    }

    internal static unsafe QUARK.FILE_SYS.IDir** UninitializedMoveDirsAlloc(QUARK.FILE_SYS.IDir** _First, QUARK.FILE_SYS.IDir** _Last, QUARK.FILE_SYS.IDir** _Dest, std.allocator_IDir* _Al)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (QUARK.FILE_SYS.IDir**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Returns null without reading p.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir** DirValueTypeTag(QUARK.FILE_SYS.IDir** p)
    {
        return null;
    }

    internal static unsafe QUARK.FILE_SYS.IDir** UninitializedMoveDirsScalar(QUARK.FILE_SYS.IDir** _First, QUARK.FILE_SYS.IDir** _Last, QUARK.FILE_SYS.IDir** _Dest, std.allocator_IDir* __unnamed003, QUARK.FILE_SYS.IDir** __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005)
    {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (QUARK.FILE_SYS.IDir**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Compares all 16 bytes in order and returns 1 only when each pair matches. The result is an
    /// int, not a bool.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        byte* left = (byte*)rguid1;
        byte* right = (byte*)rguid2;
        for (uint index = 0u; index < 16u; index++)
        {
            if (left[index] != right[index])
            {
                return 0;
            }
        }
        return 1;
    }

    internal static unsafe int GuidEqual(_GUID* guidOne, _GUID* guidOther)
    {
        return IsEqualGUID(guidOne, guidOther);
    }

    internal static unsafe int GetDefaultDirectory(QUARK.FILE_SYS.SystemDirContainer* p, QUARK.DirPtr* dir)
    {
        // Passes 1024 to GetDirectory unchanged, together with the output directory holder.
        return (int)GetDirectory(p, 1024, dir);
    }

    internal static unsafe uint AddRefFactory(QUARK.FactoryImpl* p)
    {
        return (uint)InterlockedIncrement((int*)((nint)p + 20));
    }

    internal static unsafe std.map_GUID_IObject* FactoryInterfaces(QUARK.FactoryImpl* p)
    {
        return (std.map_GUID_IObject*)((nint)p + 4);
    }

    /// <summary>
    /// The vector starts empty and DirVectorConstructN then fills it with _Count copies of *_Val.
    /// </summary>
    internal static unsafe std.vector_IDir* ConstructDirVector(std.vector_IDir* p, uint _Count, QUARK.FILE_SYS.IDir** _Val)
    {
        *(int *)p = 0;
        *(int *)((nint)p + (System.IntPtr)4) = 0;
        *(int *)((nint)p + (System.IntPtr)8) = 0;
        DirVectorConstructN(p, _Count, _Val);
        return p;
    }

    /// <summary>
    /// The address is first + _Pos * 4 with no range check. Callers keep _Pos below DirVectorSize.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir** DirVectorAt(std.vector_IDir* p, uint _Pos)
    {
        return (QUARK.FILE_SYS.IDir**)((int)(_Pos * 4u) + *(int *)p);
    }

    /// <summary>
    /// Writes _Count copies of the pointer at _Pval and returns the end of the filled range. _Count
    /// 3 from _Ptr gives _Ptr + 12, and _Count 0 returns _Ptr without writing.
    /// </summary>
    internal static unsafe QUARK.FILE_SYS.IDir** FillDirs(std.vector_IDir* p, QUARK.FILE_SYS.IDir** _Ptr, uint _Count, QUARK.FILE_SYS.IDir** _Pval)
    {
        QUARK.FILE_SYS.IDir** target = _Ptr;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *target = *_Pval;
            target++;
        }
        return (QUARK.FILE_SYS.IDir**)((int)(_Count * 4u) + (nint)_Ptr);
    }

    internal static unsafe QUARK.FILE_SYS.IDir** ForwardDirValue(QUARK.FILE_SYS.IDir** _Val)
    {
        return (QUARK.FILE_SYS.IDir**)_Val;
    }

    /// <summary>
    /// Same fill as FillDirs but with no return value. _Al is not used.
    /// </summary>
    internal static unsafe void UninitializedFillDirs(QUARK.FILE_SYS.IDir** _First, uint _Count, QUARK.FILE_SYS.IDir** _Pval, std.allocator_IDir* _Al)
    {
        QUARK.FILE_SYS.IDir** target = _First;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *target = *_Pval;
            target++;
        }
    }

    internal static unsafe void UninitializedFillDirsScalar(QUARK.FILE_SYS.IDir** _First, uint _Count, QUARK.FILE_SYS.IDir** _Pval, std.allocator_IDir* __unnamed003, QUARK.FILE_SYS.IDir** __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005)
    {
        QUARK.FILE_SYS.IDir** target = _First;
        for (uint remaining = _Count; remaining > 0u; remaining--)
        {
            *target = *_Pval;
            target++;
        }
    }

    /// <summary>
    /// Counts down from _Count, writing one copy of *_Val per step. A count of 0 writes nothing.
    /// </summary>
    internal static unsafe void FillDirsN(QUARK.FILE_SYS.IDir** _Dest, uint _Count, QUARK.FILE_SYS.IDir** _Val)
    {
        while (_Count > 0u)
        {
            *_Dest = *_Val;
            _Count = _Count - 1u;
            _Dest++;
        }
    }

    /// <summary>
    /// Returns whatever GetCurrentDirectoryW returns: the characters written, or the size needed
    /// when the buffer is too small.
    /// </summary>
    internal static unsafe uint GetCurrentDirectory(uint nBufferLength, ushort* lpBuffer)
    {
        return GetCurrentDirectoryW(nBufferLength, lpBuffer);
    }

    /// <summary>
    /// Copying goes through the C runtime so the two holders share the stored exception correctly.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std._Exception_ptr* AssignExceptionPtr(std._Exception_ptr* p, std._Exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy((void*)p, (void*)_Rhs);
        return (std._Exception_ptr*)p;
    }

    /// <summary>
    /// Copies the parent's first word into the iterator. With a null parent the iterator is left as
    /// it was.
    /// </summary>
    internal static unsafe void AdoptContainer(std._Iterator_base12* p, std._Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(int*)p = *(int*)_Parent;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.gl* AssignHelper(std.gl* p, std.gl* s)
    {
        return p;
    }

    internal static unsafe QUARK.FILE_SYS.IFile* AssignFile(QUARK.FILE_SYS.IFile* p, QUARK.FILE_SYS.IFile* s)
    {
        return p;
    }

    internal static unsafe QUARK.FILE_SYS.IDirContents* AssignDirContents(QUARK.FILE_SYS.IDirContents* p, QUARK.FILE_SYS.IDirContents* s)
    {
        return p;
    }

    internal static unsafe QUARK.FILE_SYS.IDir* AssignDir(QUARK.FILE_SYS.IDir* p, QUARK.FILE_SYS.IDir* s)
    {
        return p;
    }

    internal static unsafe QUARK.FILE_SYS.ISystemDirContainer* AssignSystemDirContainer(QUARK.FILE_SYS.ISystemDirContainer* p, QUARK.FILE_SYS.ISystemDirContainer* s)
    {
        return p;
    }

    internal static unsafe QUARK.FILE_SYS.IDirContainer* AssignDirContainer(QUARK.FILE_SYS.IDirContainer* p, QUARK.FILE_SYS.IDirContainer* s)
    {
        return p;
    }

    /// <summary>
    /// The target is first set to the empty inline state. StringAssign then copies _Right from
    /// position 0 with a count of uint.MaxValue, the largest count, so the length of _Right is what
    /// limits the copy.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.basic_string_ushort* ConstructCopy(std.basic_string_ushort* p, std.basic_string_ushort* _Right)
    {
        *(int *)((nint)p + (System.IntPtr)20) = 7;
        *(int *)((nint)p + (System.IntPtr)16) = 0;
        *(short *)(void*)p = 0;
        StringAssign(p, _Right, 0u, uint.MaxValue);
        return p;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsDllMainReasonSet()
    {
        // uint.MaxValue is the "not set" value of the DllMain reason.
        return __native_dllmain_reason != uint.MaxValue;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsProcessAttach()
    {
        // A reason of 1 is the process-attach notification.
        return __native_dllmain_reason == 1u;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsProcessDetach()
    {
        // A reason of 0 is the process-detach notification.
        return __native_dllmain_reason == 0u;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsVcclritReasonSet()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// Returns false only while DllMain is handling process attach or detach and no vcclrit reason
    /// is set. For example, reason 1 with the vcclrit reason at uint.MaxValue gives false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsSafeToRunManagedInit()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Wraps both exceptions in one, so the first cause of the failed load is kept even though a
    /// second error occurred during cleanup.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to the module uninitializer's handler list.
    /// </summary>
    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reads the native layout field by field: a 32-bit value, two 16-bit values and eight single
    /// bytes, in the order the System.Guid constructor expects.
    /// </summary>
    [System.Security.SecuritySafeCriticalAttribute]
    internal static unsafe System.Guid ToGuid(_GUID* guid)
    {
        return new System.Guid((uint)*(int*)guid, *(ushort*)((nint)guid + 4), *(ushort*)((nint)guid + 6), *(byte*)((nint)guid + 8), *(byte*)((nint)guid + 9), *(byte*)((nint)guid + 10), *(byte*)((nint)guid + 11), *(byte*)((nint)guid + 12), *(byte*)((nint)guid + 13), *(byte*)((nint)guid + 14), *(byte*)((nint)guid + 15));
    }

    /// <summary>
    /// Passes a boxed constant to GC.KeepAlive and returns 0. cookie is not read.
    /// </summary>
    [System.Security.SecuritySafeCriticalAttribute]
    internal static unsafe int KeepAliveCallback(void* cookie)
    {
        System.GC.KeepAlive((object)int.MaxValue);
        return 0;
    }

    [System.Security.SecuritySafeCriticalAttribute]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool ShouldInitialize()
    {
        // Initialization is needed when the module has process start-up work not yet done, or
        // native start-up work not yet done while native startup has not begun (state 0).
        return HasProcessStartup() && !ProcessInitialized || HasNativeStartup() && !NativeInitialized && (int)__native_startup_state == 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool GetInitFlag()
    {
        // Returns InitFlag as is.
        return InitFlag;
    }

    internal static void ResetDomainInitialized()
    {
        DomainInitialized = 0;
    }

    internal static void ResetUnloadStarted()
    {
        UnloadStarted = 0;
    }

    internal static void ResetManagedInitDone()
    {
        ManagedInitDone = false;
    }

    internal static void ResetProcessInitState()
    {
        ProcessInitState = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetNativeInitState()
    {
        NativeInitState = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetAppDomainInitState()
    {
        AppDomainInitState = CrtImplementationDetails.Progress.State.NotStarted;
    }

    internal static void ResetVtableInitState()
    {
        VtableInitState = CrtImplementationDetails.Progress.State.NotStarted;
    }

    /// <summary>
    /// Puts this stage's message into the handle held by p before calling CallInDefaultDomain. When
    /// InitializeLanguageSupport turns a failure into ModuleLoadException, GetHandleTarget returns
    /// the message of the stage that was running.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void InitializeDefaultDomain(CrtImplementationDetails.LanguageSupport* p)
    {
        SetHandleTarget((gcroot_String*)p, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        CallInDefaultDomain();
    }

    /// <summary>
    /// Sets this stage's failure message and then adds OnDomainUnload to the module uninitializer's
    /// handler list.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void RegisterUnloadHandler(CrtImplementationDetails.LanguageSupport* p)
    {
        SetHandleTarget((gcroot_String*)p, "The C++ module failed to load during registration for the unload events.\n");
        System.EventHandler handler = new System.EventHandler(OnDomainUnload);
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Runs the exit callbacks registered for this domain.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    internal static void RunAppDomainExitCallbacks()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// The order matters: the callbacks run first, then the C runtime is shut down only if it was
    /// started here (NativeStartedHere), and then the startup state is reset so a later load can
    /// start it again.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe int ExitCallback(void* cookie)
    {
        _exit_callback();
        ProcessInitialized = false;
        if (NativeStartedHere)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            NativeStartedHere = false;
        }
        // NativeInitialized is cleared whether or not the C runtime was started here.
        NativeInitialized = false;
        return 0;
    }

    [System.Runtime.ConstrainedExecution.PrePrepareMethodAttribute]
    [System.Security.SecurityCriticalAttribute]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static void OnDomainUnload(object source, System.EventArgs arguments)
    {
        if (DomainInitialized != 0 && System.Threading.Interlocked.Exchange(ref UnloadStarted, 1) == 0)
        {
            // The decrement and the zero test are one atomic step, so only one domain sees itself
            // as the last and runs RunProcessExit.
            bool lastDomain = System.Threading.Interlocked.Decrement(ref DomainCount) == 0;
            _app_exit_callback();
            if (lastDomain)
            {
                RunProcessExit();
            }
        }
    }

    /// <summary>
    /// Undoes the domain count taken in InitializeLanguageSupport and runs the domain's exit
    /// callbacks. If this domain was the last, process exit runs too. A failure during this cleanup
    /// is rethrown together with innerException.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void CleanupAfterFailure(CrtImplementationDetails.LanguageSupport* p, System.Exception innerException)
    {
        try
        {
            bool lastDomain = System.Threading.Interlocked.Decrement(ref DomainCount) == 0;
            RunAppDomainExitCallbacks();
            if (lastDomain)
            {
                RunProcessExit();
            }
        }
        catch (System.Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    /// <summary>
    /// Allocates an empty GCHandle and stores it in p's first word. The handle must exist before
    /// SetHandleTarget or GetHandleTarget is called, and DestroyLanguageSupport frees it.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe CrtImplementationDetails.LanguageSupport* ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport* p)
    {
        AllocHandle((gcroot_String*)p);
        return p;
    }

    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void DestroyLanguageSupport(CrtImplementationDetails.LanguageSupport* p)
    {
        FreeHandle((gcroot_String*)p);
    }

    /// <summary>
    /// Counts this domain and runs the startup stages. Any failure becomes ModuleLoadException
    /// carrying the last message stored in p's handle.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    internal static unsafe void InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport* p)
    {
        bool counted = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleTarget((gcroot_String*)p, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref DomainCount);
                counted = true;
            }
            RunStartupStages(p);
        }
        catch (System.Exception ex)
        {
            // Cleanup runs only if the domain was counted. Otherwise DomainCount would be
            // decremented without a matching increment.
            if (counted)
            {
                CleanupAfterFailure(p, ex);
            }
            throw new CrtImplementationDetails.ModuleLoadException(GetHandleTarget((gcroot_String*)p), ex);
        }
        catch
        {
            if (counted)
            {
                CleanupAfterFailure(p, null);
            }
            throw new CrtImplementationDetails.ModuleLoadException(GetHandleTarget((gcroot_String*)p), (System.Exception)null);
        }
    }

    /// <summary>
    /// The handle starts with a null target. Its value is stored in the first 32-bit word of p.
    /// </summary>
    [System.Security.SecuritySafeCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe gcroot_String* AllocHandle(gcroot_String* p)
    {
        System.IntPtr handle = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
        *(int *)p = (int)handle.ToPointer();
        return p;
    }

    /// <summary>
    /// Frees the handle and zeroes the word, so a later read does not find a handle that has been
    /// freed.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe void FreeHandle(gcroot_String* p)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int *)p);
        handle.Free();
        *(int *)p = 0;
    }

    /// <summary>
    /// Replaces the handle's target with t. The handle must have been created by AllocHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe gcroot_String* SetHandleTarget(gcroot_String* p, string t)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int *)p);
        handle.Target = (object)t;
        return p;
    }

    /// <summary>
    /// Reads back the string last stored by SetHandleTarget.
    /// </summary>
    [System.Security.SecuritySafeCriticalAttribute]
    internal static unsafe string GetHandleTarget(gcroot_String* p)
    {
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int *)p);
        return (string)handle.Target;
    }

    /// <summary>
    /// The count of wide characters is doubled into bytes. memcpy is used, so the ranges must not
    /// overlap.
    /// </summary>
    internal static unsafe char* wmemcpy(char* _S1, char* _S2, uint _N)
    {
        return (char*)memcpy((void*)_S1, (void*)_S2, _N << 1);
    }

    internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
    {
        return (char*)memmove((void*)_S1, (void*)_S2, _N << 1);
    }

    /// <summary>
    /// Same as wmemcpy: _Count characters become _Count * 2 bytes, and the ranges must not overlap.
    /// </summary>
    internal static unsafe char* CopyWideChars(char* _First1, char* _First2, uint _Count)
    {
        return (char*)memcpy((void*)_First1, (void*)_First2, _Count << 1);
    }

    /// <summary>
    /// Like MoveWideChars' twin wmemmove, it allows overlapping ranges because memmove is used.
    /// </summary>
    internal static unsafe char* MoveWideChars(char* _First1, char* _First2, uint _Count)
    {
        return (char*)memmove((void*)_First1, (void*)_First2, _Count << 1);
    }

    internal static unsafe void AssignWideChar(char* _Left, char* _Right)
    {
        *(ushort*)_Left = *(ushort*)_Right;
    }

    /// <summary>
    /// A facet node is two 32-bit words: the next node at offset 0 and the facet at offset 4.
    /// </summary>
    internal static unsafe std._Fac_node* ConstructFacetNode(std._Fac_node* p, std._Fac_node* _Nextarg, std.locale.facet* _Facptrarg)
    {
        *(int*)p = (int)_Nextarg;
        *(int*)((nint)p + 4) = (int)_Facptrarg;
        return (std._Fac_node*)p;
    }

    /// <summary>
    /// Empties the facet list under native lock 0. The lock is taken inside a finally block so that
    /// locked is true exactly when the lock is held, and the outer finally releases it only in that
    /// case.
    /// </summary>
    internal static unsafe void TidyFacets()
    {
        bool locked = false;
        int lockNumber = 0;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                LockitAcquire(lockNumber);
                locked = true;
            }
            while (FacetListHead != null)
            {
                std._Fac_node* node = FacetListHead;
                // The head moves to the next node before the current one is deleted, so the list
                // is never read through freed memory.
                FacetListHead = (std._Fac_node*)*(int*)FacetListHead;
                // Passing 1 makes DeleteFacetNode free the node's memory after destroying it.
                DeleteFacetNode(node, 1u);
            }
        }
        finally
        {
            if (locked)
            {
                LockitRelease(lockNumber);
            }
        }
    }

    /// <summary>
    /// Returns p even when the node has been freed, so the result must not be dereferenced in that
    /// case.
    /// </summary>
    internal static unsafe void* DeleteFacetNode(std._Fac_node* p, uint s)
    {
        DestroyFacetNode(p);
        // Bit 0 of s decides whether the node memory itself is freed. Otherwise only
        // DestroyFacetNode runs on it.
        if ((s & 1u) != 0u)
        {
            delete((void*)p);
        }
        return (void*)p;
    }

    internal static unsafe void DestroyFacetRegistration(std._Fac_tidy_reg_t* p)
    {
        TidyFacets();
    }

    /// <summary>
    /// Adds FacetCleanup to the domain's exit list, so the facet list is emptied when the domain's
    /// exit callbacks run.
    /// </summary>
    internal static unsafe void RegisterFacetCleanup()
    {
        _atexit_m_appdomain((delegate*<void>)(&FacetCleanup));
    }

    internal static void FacetCleanup()
    {
        TidyFacets();
    }

    /// <summary>
    /// Pushes a new node at the front, so facets come out of the list in the reverse of the order
    /// they were added.
    /// </summary>
    internal static unsafe void AddFacet(std.locale.facet* p)
    {
        // If allocation returns null, FacetListHead becomes null and the earlier list is no longer
        // reachable from it.
        std._Fac_node* node = (std._Fac_node*)@new(8u);
        if (node != null)
        {
            *(int*)node = (int)FacetListHead;
            *(int*)((nint)node + 4) = (int)p;
        }
        FacetListHead = node;
    }

    /// <summary>
    /// Tidying with _Built false frees nothing and resets p to an empty inline string.
    /// WStringAssign then copies the whole of _Right from position 0.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.basic_string_wchar* CopyWString(std.basic_string_wchar* p, std.basic_string_wchar* _Right)
    {
        TidyWString(p, false, 0u);
        WStringAssign(p, _Right, 0u, uint.MaxValue);
        return p;
    }

    internal static unsafe void DestroyWString(std.basic_string_wchar* p)
    {
        TidyWString(p, true, 0u);
    }

    /// <summary>
    /// Resets a wide string to inline storage while keeping its first _Newsize characters. _Newsize
    /// must be at most 7, because the capacity becomes 7 and the terminator is written at index
    /// _Newsize of the inline buffer.
    /// </summary>
    internal static unsafe void TidyWString(std.basic_string_wchar* p, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Built, uint _Newsize)
    {
        if (_Built && 8u <= (uint)*(int *)((nint)p + (System.IntPtr)20))
        {
            char* buffer = (char*)*(int *)p;
            // Before the heap block is freed, its first _Newsize characters are copied into the
            // inline area at p. A _Newsize of 3 copies 6 bytes.
            if (0u < _Newsize)
            {
                memcpy((void*)p, (void*)buffer, _Newsize << 1);
            }
            delete((void*)buffer);
        }
        *(int *)((nint)p + 20) = 7;
        *(int *)((nint)p + 16) = (int)_Newsize;
        *(short*)((int)(_Newsize * 2u) + (nint)WStringBuffer(p)) = 0;
    }

    internal static unsafe std._String_val_wchar* ConstructWStringValue(std._String_val_wchar* p, std.allocator_wchar* _Al)
    {
        return p;
    }

    internal static unsafe void DestroyWStringValue(std._String_val_wchar* p)
    {
        return;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.allocator_wchar* AssignWCharAllocator(std.allocator_wchar* p, std.allocator_wchar* s)
    {
        return p;
    }

    /// <summary>
    /// Character count at offset 16, excluding the terminator.
    /// </summary>
    internal static unsafe uint WStringSize(std.basic_string_wchar* p)
    {
        return (uint)*(int *)((nint)p + (System.IntPtr)16);
    }

    /// <summary>
    /// Sets the size, then puts a zero right after the last character in the buffer that
    /// WStringBuffer chooses.
    /// </summary>
    internal static unsafe void WStringEos(std.basic_string_wchar* p, uint _Newsize)
    {
        *(int *)((nint)p + 16) = (int)_Newsize;
        *(short*)((int)(_Newsize * 2u) + (nint)WStringBuffer(p)) = 0;
    }

    internal static unsafe void DeallocateWChars(std.allocator_wchar* p, char* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe uint WStringMaxSize(std.basic_string_wchar* p)
    {
        return 2147483646;
    }

    internal static unsafe char* AllocateWChars(std.allocator_wchar* p, uint _Count)
    {
        return (char*)AllocateWCharArray(_Count, 0);
    }

    internal static unsafe uint WCharAllocatorMaxSize(std.allocator_wchar* p)
    {
        return 2147483647;
    }

    /// <summary>
    /// Rebuilds the GCHandle from the raw value in LockHandle and returns it boxed, or returns null
    /// when no handle is stored.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe System.ValueType GetLockHandle()
    {
        if (LockHandle != null)
        {
            System.IntPtr handle = new System.IntPtr(LockHandle);
            return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(handle);
        }
        return null;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void SetLock(object value)
    {
        // The stored handle is cleared before StoreLockObject stores the new value, so
        // GetLockHandle cannot return a stale handle in between.
        LockHandle = null;
        StoreLockObject(value);
    }

    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecuritySafeCriticalAttribute]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool IsLockCreated()
    {
        return GetLockObject() != null;
    }

    /// <summary>
    /// The first call creates a fresh lock object and starts the count at 0. Every call then adds
    /// 1, so two calls leave LockRefCount at 2.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe void AddLockReference()
    {
        if (!IsLockCreated())
        {
            LockHandle = null;
            StoreLockObject(new System.Object());
            LockRefCount = 0;
        }
        
        LockRefCount = LockRefCount + 1;
    }

    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static void ReleaseLockReference()
    {
        // The lock is freed when the count drops to exactly 0. A count that is already 0 goes to
        // -1 and frees nothing.
        LockRefCount = LockRefCount - 1;
        if (LockRefCount == 0)
        {
            FreeLockHandle();
            return;
        }
        
        return;
    }

    /// <summary>
    /// Enters the monitor of the current lock object. The lock must already exist, unlike with
    /// TryEnterLock.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static void EnterLock()
    {
        System.Threading.Monitor.Enter(GetLockObject());
    }

    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static void ExitLock()
    {
        System.Threading.Monitor.Exit(GetLockObject());
    }

    /// <summary>
    /// Enters the monitor only when a lock object exists and reports whether it did. Callers pair
    /// it with TryExitLock.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool entered = false;
        if (IsLockCreated())
        {
            System.Threading.Monitor.Enter(GetLockObject());
            entered = true;
        }
        
        return entered;
    }

    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool exited = false;
        if (IsLockCreated())
        {
            System.Threading.Monitor.Exit(GetLockObject());
            exited = true;
        }
        
        return exited;
    }

    /// <summary>
    /// Adds a reference, creating the lock if needed, and confirms that a lock object now exists.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        AddLockReference();
        return IsLockCreated();
    }

    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static void ReleaseLock()
    {
        // Same decrement-and-free as ReleaseLockReference.
        LockRefCount = LockRefCount - 1;
        if (LockRefCount == 0)
        {
            FreeLockHandle();
            return;
        }
        
        return;
    }

    /// <summary>
    /// Appends func to an exit list whose capacity and encoded bounds are passed by pointer.
    /// Returns 0 on success, and -1 for a null func, for a missing lock, or when memory runs out.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, void*** __ponexitend_e, void*** __ponexitbegin_e)
    {
        if (func == null)
        {
            return -1;
        }

        delegate*<void> added = null;
        if (TryEnterLock())
        {
            try
            {
                try
                {
                    void** begin = (void**)DecodePointer((void*)*__ponexitbegin_e);
                    void** end = (void**)DecodePointer((void*)*__ponexitend_e);
                    int usedBytes = (int)((nint)end - (nint)begin);
                    // The list is full when capacity - 1 is less than the used entry count. With
                    // capacity 32 and 128 used bytes (32 entries), 31 < 32, so it grows.
                    if (*__pexit_list_size - 1u < (uint)usedBytes >> 2)
                    {
                        try
                        {
                            uint currentBytes = *__pexit_list_size * 4u;
                            // Growth adds at most 2048 bytes. 32 entries (128 bytes) grow to 256
                            // bytes and 64 entries. 1024 entries (4096 bytes) grow to 6144 bytes
                            // and 1536 entries, matching the capacity update below.
                            uint extraBytes = currentBytes < 2048u ? currentBytes : 2048u;
                            System.IntPtr block = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(new System.IntPtr((void*)begin), new System.IntPtr((int)(currentBytes + extraBytes)));
                            end = (void**)((nint)block.ToPointer() + usedBytes);
                            begin = (void**)block.ToPointer();
                            uint size = *__pexit_list_size;
                            *__pexit_list_size = size + (512u < size ? 512u : size);
                        }
                        catch (System.OutOfMemoryException)
                        {
                            // Fallback when the large growth fails: ask for just 16 more bytes than
                            // the current capacity, the 4 entries that the capacity grows by below.
                            System.IntPtr block = System.Runtime.InteropServices.Marshal.ReAllocHGlobal(new System.IntPtr((void*)begin), new System.IntPtr((int)(*__pexit_list_size * 4u + 16u)));
                            // The new end is the old end's distance from the old start, rebased
                            // onto the new block.
                            end = (void**)((nint)block.ToPointer() - (nint)begin + (nint)end);
                            begin = (void**)block.ToPointer();
                            *__pexit_list_size = *__pexit_list_size + 4u;
                        }
                    }
                    *end = (void*)func;
                    end++;
                    added = func;
                    *__ponexitbegin_e = (void**)EncodePointer((void*)begin);
                    *__ponexitend_e = (void**)EncodePointer((void*)end);
                }
                catch (System.OutOfMemoryException)
                {
                }
            }
            finally
            {
                // Runs even when memory runs out, so the lock taken by TryEnterLock is always
                // released.
                TryExitLock();
            }
            // added is set only after the entry has been written, so a caught OutOfMemoryException
            // leads to -1 with the stored bounds and capacity unchanged.
            if (added != null)
            {
                return 0;
            }
        }
        return -1;
    }

    /// <summary>
    /// Creates the first exit list: 128 bytes, room for 32 entries of 4 bytes, with start and end
    /// equal and encoded to mean empty. Returns 1 on success, and 0 when no lock could be created.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute]
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (InitializeLock())
        {
            System.IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_m = (void**)EncodePointer(block.ToPointer());
            __onexitend_m = __onexitbegin_m;
            __exit_list_size = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup for the per-domain exit list, but it returns 1 even when the lock could not be
    /// created and the list was not set up.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe int _initatexit_app_domain()
    {
        if (InitializeLock())
        {
            System.IntPtr block = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (void**)EncodePointer(block.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32;
        }
        
        return 1;
    }

    /// <summary>
    /// Takes the handle from a type in this module, so tokens are resolved against this module's
    /// metadata.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the value of methodToken as a metadata token, resolves it to a method in this module,
    /// and returns that method's native entry point as a function pointer.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    [System.Diagnostics.DebuggerStepThroughAttribute]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        System.ModuleHandle module = GetThisModuleHandle();
        System.RuntimeMethodHandle method = module.ResolveMethodHandle((int)methodToken);
        System.IntPtr pointer = method.GetFunctionPointer();
        return (delegate*<void*>)pointer.ToPointer();
    }

}
