internal static partial class Module1
{
    // Head of the facet list that AddFacet pushes onto and TidyFacets frees.
    internal static unsafe std._Fac_node* FacetListHead;

    // The process exit list, as _initatexit_m sets it up: capacity in entries, then the begin and
    // end pointers, stored encoded. The lists are typed void**, not delegate*<void>*: Mono aborts
    // on loading any pointer to a function pointer type.
    internal static uint __exit_list_size;

    /// <summary>
    /// Points at the first entry; RunExitList reads it only through DecodePointer, frees the block
    /// it points to with Marshal.FreeHGlobal and then sets it to null.
    /// </summary>
    internal static unsafe void** __onexitbegin_m;

    /// <summary>
    /// Points one past the last entry: with two entries, end is begin + 2, and RunExitList calls
    /// begin[1] and then begin[0].
    /// </summary>
    internal static unsafe void** __onexitend_m;

    // Start-up flags: process start-up done, the flag GetInitFlag reports, native start-up done
    // and the C runtime started by this module.
    internal static bool ProcessInitialized;

    internal static bool InitFlag;

    /// <summary>
    /// Set together with NativeStartedHere in RunStartupStages, and read by RunProcessExit to
    /// decide whether the process exit callback runs.
    /// </summary>
    internal static bool NativeInitialized;

    internal static bool NativeStartedHere;

    // The number of domains that have loaded the module.
    internal static int DomainCount;

    // uint.MaxValue: no reason recorded.
    internal static uint __native_dllmain_reason = uint.MaxValue;

    internal static uint __native_vcclrit_reason = uint.MaxValue;

    /// <summary>
    /// Starts at its default, 0, which is __uninitialized; RunStartupStages marks native start-up
    /// done only while it is still 0.
    /// </summary>
    internal static __enative_startup_state __native_startup_state;

    /// <summary>
    /// The module's start, which a mixed-mode module's loader runs before any of its code.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    static unsafe Module1()
    {
        // One pointer-sized stack slot serves as the LanguageSupport, which keeps the stage
        // message's handle at offset 0.
        System.IntPtr handle;
        CrtImplementationDetails.LanguageSupport* p = ConstructLanguageSupport((CrtImplementationDetails.LanguageSupport*)&handle);
        // The finally destroys the LanguageSupport whether start-up succeeds or throws; an
        // exception still leaves this static constructor, and the runtime then reports Module1 as
        // failed to initialize on every later use.
        try
        {
            InitializeLanguageSupport(p);
        }
        finally
        {
            DestroyLanguageSupport(p);
        }
    }

    /// <summary>
    /// The lock object behind LockHandle, or null when no lock has been stored.
    /// </summary>
    internal static object GetLockObject()
    {
        System.ValueType handle = GetLockHandle();
        // GetLockHandle gives a boxed GCHandle or null; the cast unboxes it to reach the object
        // the handle keeps alive.
        return handle == null ? null : ((System.Runtime.InteropServices.GCHandle)handle).Target;
    }

    internal static unsafe void StoreLockObject(object value)
    {
        // The handle keeps value reachable for the collector until FreeLockHandle frees it;
        // LockHandle stores the handle's IntPtr as a raw pointer.
        LockHandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(value)).ToPointer();
    }

    internal static unsafe void FreeLockHandle()
    {
        System.ValueType handle = GetLockHandle();
        if (handle != null)
        {
            ((System.Runtime.InteropServices.GCHandle)handle).Free();
            // Cleared after the free, so LockHandle no longer holds the freed handle's value.
            LockHandle = null;
        }
    }

    [System.Security.SecurityCriticalAttribute]
    internal static unsafe int _atexit_m_appdomain(delegate*<void> func)
    {
        // The three domain exit-list fields are statics, which C# treats as movable, so their
        // addresses are taken under fixed and handed to _atexit_helper with func; the result
        // returned is _atexit_helper's.
        fixed (uint* size = &__exit_list_size_app_domain)
        fixed (void*** end = &__onexitend_app_domain)
        fixed (void*** begin = &__onexitbegin_app_domain)
        {
            return _atexit_helper(func, size, end, begin);
        }
    }

    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void _app_exit_callback()
    {
        // These are the same three fields _atexit_m_appdomain uses, so the functions registered
        // there are the ones run here, newest first.
        fixed (uint* size = &__exit_list_size_app_domain)
        fixed (void*** end = &__onexitend_app_domain)
        fixed (void*** begin = &__onexitbegin_app_domain)
        {
            RunExitList(size, end, begin);
        }
    }

    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void _exit_callback()
    {
        // This is the process list that _initatexit_m sets up in RunStartupStages; the domain list
        // is kept apart and run by _app_exit_callback.
        fixed (uint* size = &__exit_list_size)
        fixed (void*** end = &__onexitend_m)
        fixed (void*** begin = &__onexitbegin_m)
        {
            RunExitList(size, end, begin);
        }
    }

    /// <summary>
    /// Runs the functions of an exit list, newest first, then frees the list and gives back the
    /// lock reference that setting it up took. A list with no capacity was never set up.
    /// </summary>
    private static unsafe void RunExitList(uint* __pexit_list_size, void*** __ponexitend_e, void*** __ponexitbegin_e)
    {
        // Zero capacity covers a list never set up and one already run, since the finally below
        // sets the size back to 0; a second call returns here without touching the pointers.
        if (*__pexit_list_size == 0u)
        {
            return;
        }
        // Both pointers are stored encoded, so they are decoded before any arithmetic on them.
        void** begin = (void**)DecodePointer((void*)*__ponexitbegin_e);
        void** end = (void**)DecodePointer((void*)*__ponexitend_e);
        try
        {
            // Pre-decrement: end starts one past the last entry, so the first call goes to the
            // newest entry and the loop stops after begin[0]; null entries are skipped.
            while (--end >= begin)
            {
                if (*end != null)
                {
                    ((delegate*<void>)*end)();
                }
            }
        }
        finally
        {
            // Runs even when an exit function throws: the list is freed and reset, the older
            // entries not yet called are never run, and the exception goes on to the caller.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(new System.IntPtr((void*)begin));
            *__ponexitbegin_e = null;
            *__ponexitend_e = null;
            *__pexit_list_size = 0u;
            ReleaseLock();
        }
    }

    // The module has process-wide start-up work: its process exit list.
    internal static bool HasProcessStartup()
    {
        // Constant true, so in RunStartupStages the process stage depends only on
        // ProcessInitialized.
        return true;
    }

    // The module has native start-up work: the C runtime of its native half.
    internal static bool HasNativeStartup()
    {
        // Constant true, so the native stage depends only on NativeInitialized and the native
        // start-up state.
        return true;
    }

    // Runs KeepAliveCallback in the default domain, the only one in this process.
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void CallInDefaultDomain()
    {
        KeepAliveCallback(null);
    }

    /// <summary>
    /// The start-up stages, in order. Each names itself on the handle before its work, so a
    /// failure reports the stage it happened in.
    /// </summary>
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void RunStartupStages(CrtImplementationDetails.LanguageSupport* p)
    {
        // The default domain's part runs first, before ShouldInitialize decides whether the
        // process-wide stages run in this call.
        InitializeDefaultDomain(p);
        if (ShouldInitialize())
        {
            SetHandleTarget((gcroot_String*)p, "The C++ module failed to load during native initialization.\n");
            if (!IsSafeToRunManagedInit())
            {
                throw new System.InvalidOperationException("Managed start-up cannot run inside the loader's process attach or detach.");
            }
            // Only flags are set here: native start-up counts as done when it has not run before
            // and the state is still 0, and NativeStartedHere is set with it.
            if (HasNativeStartup() && !NativeInitialized && (int)__native_startup_state == 0)
            {
                NativeInitialized = true;
                NativeStartedHere = true;
            }
            SetHandleTarget((gcroot_String*)p, "The C++ module failed to load during process initialization.\n");
            // _initatexit_m runs once per process, and ProcessInitialized is set only after it
            // returns, so a throw from it leaves the flag false.
            if (HasProcessStartup() && !ProcessInitialized)
            {
                _initatexit_m();
                ProcessInitialized = true;
            }
        }
        // The domain stage runs on every call, whether or not ShouldInitialize let the process
        // stages run.
        SetHandleTarget((gcroot_String*)p, "The C++ module failed to load during appdomain initialization.\n");
        _initatexit_app_domain();
        DomainInitialized = 1;
        // Registered last, so the unload handler exists only once every stage above has succeeded.
        RegisterUnloadHandler(p);
    }

    // The last domain's unload: the process exit callback, when process or native start-up ran.
    [System.Security.SecurityCriticalAttribute]
    internal static unsafe void RunProcessExit()
    {
        // ExitCallback runs only if the process or native stage ran in this process; with neither
        // flag set, the call is skipped.
        if (ProcessInitialized || NativeInitialized)
        {
            ExitCallback(null);
        }
    }

    /// <summary>
    /// ThisCall: p0 goes to the native code as the C++ object the member function runs on (on x86,
    /// in ECX), and the rest go as its arguments. SetLastError keeps the native last error for
    /// Marshal.GetLastWin32Error, and SuppressUnmanagedCodeSecurity skips the code-access security
    /// check on each call.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_string_ushort* StringAssign(std.basic_string_ushort* p0, ushort* p1, uint p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_string_ushort* StringAssign(std.basic_string_ushort* p0, std.basic_string_ushort* p1, uint p2, uint p3);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std.basic_string_wchar* WStringAssign(std.basic_string_wchar* p0, std.basic_string_wchar* p1, uint p2, uint p3);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe char* WStringBuffer(std.basic_string_wchar* p0);

    /// <summary>
    /// Cdecl: a free native function, not a member, whose caller cleans up the stack; the same
    /// holds for the four Allocate imports that follow.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* AllocateCharArray(uint p0, int p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* AllocateFileArray(uint p0, int p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* AllocateNodeArray(uint p0, int p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* AllocateDirArray(uint p0, int p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void* AllocateWCharArray(uint p0, int p1);

    /// <summary>
    /// Every import from here to the end of the class is ThisCall again, with p0 as the object each
    /// member function works on.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void FileVectorReserve(std.vector_IFile* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DirVectorReserve(std.vector_IDir* p0, uint p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void FreeDirVector(std.vector_IDir* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DirVectorConstructN(std.vector_IDir* p0, uint p1, QUARK.FILE_SYS.IDir** p2);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DestroyTree(std._Tree* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DestroyOutputStringStream(std.basic_ostringstream_ushort* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void NodeIteratorIncrement(std._Tree_unchecked_const_iterator* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void NodeIteratorDecrement(std._Tree_unchecked_const_iterator* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std._Tree_nod._Node* ConstTreeFindNode(std._Tree* p0, _GUID* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std._Tree_nod._Node* TreeFindNode(std._Tree* p0, _GUID* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std._Tree_nod._Node* CreateTreeNode(std._Tree_val* p0, std.pair_GUID_IObject* p1);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe std._Tree_const_iterator* TreeInsertNode(std._Tree* p0, std._Tree_const_iterator* p1, std._Tree_iterator p2, std._Tree_nod._Node* p3);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe void DestroyFacetNode(std._Fac_node* p0);

    [System.Runtime.InteropServices.DllImport("Module1Native.dll", CallingConvention=System.Runtime.InteropServices.CallingConvention.ThisCall, SetLastError=true)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    internal extern static unsafe uint GetDirectory(QUARK.FILE_SYS.SystemDirContainer* p0, int p1, QUARK.DirPtr* p2);
}
