/*
 * Tests call Module1's file, GUID, lock and exit-list entry points through raw pointers to memory
 * the tests lay out themselves. Wrap builds the WDir and WFile blocks by putting a GCHandle to a
 * DirectoryInfo or FileInfo at offset 24. First, Middle and Last write to the static calls list in
 * the order an exit list runs them. The last two tests change Module1's static start-up state,
 * then re-run _initatexit_app_domain or the type initializer so later tests find the module as
 * start-up left it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace Packager.Tests
{
    public unsafe class Module1Tests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after each test, so every folder that test made through
        /// TestFiles.NewFolder is deleted recursively.
        /// </summary>
        public void Dispose()
        {
            TestFiles.DeleteFolders();
        }

        /// <summary>
        /// Static because the callbacks are passed as function pointers to static methods; every
        /// test that checks it clears it first.
        /// </summary>
        static readonly List<string> calls = new List<string>();

        static void First() { calls.Add("first"); }
        static void Middle() { calls.Add("middle"); }
        static void Last() { calls.Add("last"); }

        /// <summary>A WDir or WFile block: its slot at offset 24 holds a GCHandle to info.</summary>
        static IntPtr Wrap(FileSystemInfo info)
        {
            IntPtr block = Marshal.AllocHGlobal(32);
            *(IntPtr*)((byte*)block + 24) = GCHandle.ToIntPtr(GCHandle.Alloc(info));
            return block;
        }

        // Module1's times count seconds from 1904, as FILETIME's 100 ns ticks from 1601.
        static long FileTime(_FILETIME* time)
        {
            // The FILETIME's two 32-bit halves, low word first, are read back as one 64-bit count
            // of 100 ns ticks.
            return *(long*)time;
        }

        [Fact]
        public void FolderOperations()
        {
            // The folder path already ends in a separator, so "made" names a child that does not
            // exist yet.
            string path = TestFiles.NewFolder() + "made";
            QUARK.FILE_SYS.WDir* dir = (QUARK.FILE_SYS.WDir*)Wrap(new DirectoryInfo(path));
            Assert.False(Module1.DirectoryExists(dir));
            Assert.Equal(0, Module1.CreateDirectory(dir));
            Assert.True(Module1.DirectoryExists(dir));
            // Creating a folder that already exists gives 10, not 0.
            Assert.Equal(10, Module1.CreateDirectory(dir));

            // Starting at 9 shows the call really wrote the 0.
            byte hidden = 9;
            Assert.Equal(0, Module1.DirectoryIsHidden(dir, &hidden));
            Assert.Equal(0, hidden);
            // The leading dot is what makes this folder count as hidden; it is created on disk
            // before being wrapped.
            QUARK.FILE_SYS.WDir* dotted = (QUARK.FILE_SYS.WDir*)Wrap(Directory.CreateDirectory(path + "/.hidden"));
            Assert.Equal(0, Module1.DirectoryIsHidden(dotted, &hidden));
            Assert.Equal(1, hidden);

            // FileAttribs is viewed as three bytes, each expected to be 6 for a fresh folder.
            byte* flags = stackalloc byte[3];
            Assert.Equal(0, Module1.GetDirectoryPermissions(dir, (QUARK.FILE_SYS.FileAttribs*)flags));
            Assert.Equal(new byte[] { 6, 6, 6 }, new[] { flags[0], flags[1], flags[2] });
            // Starting at 5 shows an empty folder really reports 0.
            ulong size = 5;
            Assert.Equal(0, Module1.GetDirectorySize(dir, &size));
            Assert.Equal(0UL, size);

            long time;
            // 86400 seconds after the 1904 start is one day, so the expected value is 2 January
            // 1904 UTC in FILETIME ticks.
            Module1.DirTimeToFileTime(dir, (_FILETIME*)&time, 86400);
            Assert.Equal(new DateTime(1904, 1, 2, 0, 0, 0, DateTimeKind.Utc).ToFileTimeUtc(), time);

            Assert.Equal(0, Module1.DeleteDirectory(dir));
            // Deletion is checked with Directory.Exists, not through Module1.
            Assert.False(Directory.Exists(path));
        }

        [Fact]
        public void FileOperations()
        {
            string folder = TestFiles.NewFolder();
            // The file starts with text so that emptying it is visible as length 0.
            string path = TestFiles.Write(folder + "file.txt", "old text");
            QUARK.FILE_SYS.WFile* file = (QUARK.FILE_SYS.WFile*)Wrap(new FileInfo(path));
            Assert.Equal(0, Module1.CreateEmptyFile(file));
            Assert.Equal(0, new FileInfo(path).Length);
            // The file is rewritten outside Module1, so GetFileSize must read the current length,
            // 3 bytes.
            File.WriteAllText(path, "abc");
            ulong size = 0;
            Assert.Equal(0, Module1.GetFileSize(file, &size));
            Assert.Equal(3UL, size);
            Assert.True(Module1.FileExists(file));
            Assert.False(Module1.FileIsDirectory(file));
            // A FileInfo that points at a folder still counts as a directory.
            Assert.True(Module1.FileIsDirectory((QUARK.FILE_SYS.WFile*)Wrap(new FileInfo(folder))));

            byte hidden = 9;
            Assert.Equal(0, Module1.FileIsHidden(file, &hidden));
            Assert.Equal(0, hidden);
            QUARK.FILE_SYS.WFile* dotted = (QUARK.FILE_SYS.WFile*)Wrap(new FileInfo(TestFiles.Write(folder + ".dot", "")));
            Assert.Equal(0, Module1.FileIsHidden(dotted, &hidden));
            Assert.Equal(1, hidden);
            byte* flags = stackalloc byte[3];
            Assert.Equal(0, Module1.GetFilePermissions(file, (QUARK.FILE_SYS.FileAttribs*)flags));
            Assert.Equal(new byte[] { 6, 6, 6 }, new[] { flags[0], flags[1], flags[2] });

            // Four pointer-sized stack words hold the CoreString that ConstructString builds and
            // DestroyString releases.
            IntPtr* block = stackalloc IntPtr[4];
            QUARK.STRING.CoreString* target = (QUARK.STRING.CoreString*)block;
            // fixed pins the string so the UTF-16 chars stay put while passed as ushort*.
            fixed (char* chars = folder + "copy.txt")
            {
                Module1.ConstructString(target, (ushort*)chars);
            }
            Assert.Equal(0, Module1.CopyFile(file, target));
            Assert.Equal("abc", File.ReadAllText(folder + "copy.txt"));
            // Copying again onto the now existing target gives 18.
            Assert.Equal(18, Module1.CopyFile(file, target));
            Module1.DestroyString(target);

            long time;
            // An offset of 0 gives the 1904 start itself.
            Module1.FileDateToFileTime(file, (_FILETIME*)&time, 0);
            Assert.Equal(new DateTime(1904, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToFileTimeUtc(), time);

            Assert.Equal(0, Module1.DeleteFile(file));
            Assert.False(Module1.FileExists(file));
            // Deleting a file that is already gone still returns 0.
            Assert.Equal(0, Module1.DeleteFile(file));
        }

        [Fact]
        public void GuidsOrderByUnsignedWordsAndConvert()
        {
            // Each GUID is viewed as four uints; high's first word has the top bit set, so only an
            // unsigned compare puts 1 below it.
            uint* low = stackalloc uint[] { 1u, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFFu };
            uint* high = stackalloc uint[] { 0x80000000u, 0u, 0u, 0u };
            // next differs from low only in the last word, so the compare must reach later words
            // when earlier ones are equal.
            uint* next = stackalloc uint[] { 1u, 0xFFFFFFFFu, 0xFFFFFFFFu, 0xFFFFFFFEu };
            Assert.True(Module1.IsLessThanGUID((_GUID*)low, (_GUID*)high));
            Assert.False(Module1.IsLessThanGUID((_GUID*)high, (_GUID*)low));
            Assert.True(Module1.IsLessThanGUID((_GUID*)next, (_GUID*)low));
            // The compare is strict, so a GUID is not less than itself.
            Assert.False(Module1.IsLessThanGUID((_GUID*)low, (_GUID*)low));
            Assert.Equal(1, Module1.IsEqualGUID((_GUID*)low, (_GUID*)low));
            Assert.Equal(0, Module1.IsEqualGUID((_GUID*)low, (_GUID*)next));

            Guid guid = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");
            // ToGuid reads the same 16 bytes back, so the round trip gives the original Guid.
            Assert.Equal(guid, Module1.ToGuid((_GUID*)&guid));
        }

        [Fact]
        public void LockAndExitLists()
        {
            // Start-up made the lock, and each exit list holds a reference to it.
            Assert.True(Module1.TryEnterLock());
            Assert.True(Module1.TryExitLock());
            // Recorded so the test can later see exactly one reference given back.
            int references = Module1.LockRefCount;

            calls.Clear();
            // A null callback is refused with -1.
            Assert.Equal(-1, Module1._atexit_m_appdomain(null));
            Assert.Equal(0, Module1._atexit_m_appdomain(&First));
            // With First and Last, 40 callbacks are registered, pushing the list size past 32.
            for (int i = 0; i < 38; i++)
                Assert.Equal(0, Module1._atexit_m_appdomain(&Middle));
            Assert.Equal(0, Module1._atexit_m_appdomain(&Last));
            Assert.True(Module1.__exit_list_size_app_domain > 32u);

            // The callbacks run in reverse order of registration: Last first, First last.
            Module1.RunAppDomainExitCallbacks();
            Assert.Equal(40, calls.Count);
            Assert.Equal("last", calls[0]);
            Assert.Equal("middle", calls[38]);
            Assert.Equal("first", calls[39]);
            // The list gave back its lock reference; the process list keeps the lock.
            Assert.Equal(0u, Module1.__exit_list_size_app_domain);
            Assert.Equal(references - 1, Module1.LockRefCount);
            Assert.True(Module1.IsLockCreated());
            // The list is set up again, as start-up left it, for the module's unload.
            Module1._initatexit_app_domain();
        }

        [Fact]
        public void StartedModuleUnloadsOnceAndFailsToLoadInsideTheLoader()
        {
            // The first call into the module started it.
            Assert.Equal(1, Module1.DomainCount);
            Assert.Equal(1, Module1.DomainInitialized);
            Assert.True(Module1.ProcessInitialized && Module1.NativeInitialized && Module1.NativeStartedHere);

            calls.Clear();
            // First goes on the app-domain list and Last, through _atexit_helper, on the process
            // list.
            Assert.Equal(0, Module1._atexit_m_appdomain(&First));
            // The static fields are pinned so their addresses stay valid during the helper call.
            fixed (uint* size = &Module1.__exit_list_size)
            fixed (void*** end = &Module1.__onexitend_m)
            fixed (void*** begin = &Module1.__onexitbegin_m)
            {
                Assert.Equal(0, Module1._atexit_helper(&Last, size, end, begin));
            }
            Module1.OnDomainUnload(null, EventArgs.Empty);
            // The second unload adds no calls; "first" before "last" shows the app-domain list
            // runs before the process list.
            Module1.OnDomainUnload(null, EventArgs.Empty);

            Assert.Equal(new[] { "first", "last" }, calls);
            Assert.Equal(0, Module1.DomainCount);
            Assert.False(Module1.ProcessInitialized || Module1.NativeInitialized || Module1.NativeStartedHere);
            // Both lists gave back their lock references, so nothing more can be registered.
            Assert.False(Module1.IsLockCreated());
            // With the lock gone, registering fails with -1.
            Assert.Equal(-1, Module1._atexit_m_appdomain(&First));

            IntPtr handle;
            // The IntPtr stack slot is the storage the LanguageSupport is built in.
            CrtImplementationDetails.LanguageSupport* support = Module1.ConstructLanguageSupport((CrtImplementationDetails.LanguageSupport*)&handle);
            Module1.ResetUnloadStarted();
            // With the unload flag reset and a reason of 1, initializing fails inside the loader,
            // wrapping an InvalidOperationException, and leaves DomainCount at 0.
            Module1.__native_dllmain_reason = 1u;
            try
            {
                CrtImplementationDetails.ModuleLoadException failure = Assert.Throws<CrtImplementationDetails.ModuleLoadException>(() => Module1.InitializeLanguageSupport(support));
                Assert.Equal("The C++ module failed to load during native initialization.\n", failure.Message);
                Assert.IsType<InvalidOperationException>(failure.InnerException);
                Assert.Equal(0, Module1.DomainCount);
            }
            finally
            {
                // Set to uint.MaxValue before start-up runs again, which then succeeds as the
                // asserts below show.
                Module1.__native_dllmain_reason = uint.MaxValue;
                Module1.DestroyLanguageSupport(support);
                // The module's start loads it again, as a new domain would.
                typeof(Module1).TypeInitializer.Invoke(null, null);
            }
            Assert.Equal(1, Module1.DomainCount);
            Assert.True(Module1.IsLockCreated());
        }
    }
}
