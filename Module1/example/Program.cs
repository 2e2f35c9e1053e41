/*
 * Runs the module's file, GUID and exit-list functions on a folder named on the command line,
 * printing every call as "call = result (detail)". Main wraps the folder, file.txt and copy.txt in
 * handle-holding blocks. It then creates the folder twice and the file, queries the file's
 * existence, hidden flag, permission flags and size, copies it onto copy.txt twice, deletes both
 * files and the folder, and asks whether the folder still exists. Last, it compares two GUIDs,
 * given as the second and third arguments or built in, and registers AtExit on the domain's exit
 * list for the module's unload to run.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Module1Example
{
    /// <summary>
    /// An example host for Module1: it does the part of the module's native half, handing the
    /// module a folder and a file as WDir and WFile blocks, and prints each call with its result.
    /// </summary>
    static unsafe class Program
    {
        const string Usage = "usage: Module1Example.exe <newFolder> [<guid> <guid>]";

        static int Main(string[] args)
        {
            // Exactly one or three arguments: the GUIDs come as a pair or not at all, so two
            // arguments also get the usage message and exit code 1.
            if (args.Length != 1 && args.Length != 3)
            {
                Console.Error.WriteLine(Usage);
                return 1;
            }
            // Resolved against the current directory here, so every path printed below is
            // absolute.
            string folder = Path.GetFullPath(args[0]);
            string path = Path.Combine(folder, "file.txt");
            string copyPath = Path.Combine(folder, "copy.txt");
            // Each block lives in unmanaged memory and holds a GCHandle to its info, which keeps
            // the DirectoryInfo or FileInfo alive while the module reads it through the block.
            QUARK.FILE_SYS.WDir* dir = (QUARK.FILE_SYS.WDir*)Wrap(new DirectoryInfo(folder));
            QUARK.FILE_SYS.WFile* file = (QUARK.FILE_SYS.WFile*)Wrap(new FileInfo(path));
            // copy.txt gets a block of its own only for the DeleteFile call at the end; CopyFile
            // takes its destination as a string instead.
            QUARK.FILE_SYS.WFile* copy = (QUARK.FILE_SYS.WFile*)Wrap(new FileInfo(copyPath));

            Print("CreateDirectory(" + folder + ")", Module1.CreateDirectory(dir));
            // The second call runs on a folder that now exists, showing the result the module
            // gives for that case.
            Print("CreateDirectory(" + folder + ") again", Module1.CreateDirectory(dir));
            Print("CreateEmptyFile(" + path + ")", Module1.CreateEmptyFile(file));
            Print("FileExists", Module1.FileExists(file));
            byte hidden;
            // The module writes the flag into this local through its address.
            Print("FileIsHidden", Module1.FileIsHidden(file, &hidden), "hidden " + hidden);
            byte* flags = stackalloc byte[3];
            // Three flag bytes, which the module writes through the FileAttribs pointer into the
            // stack buffer and which are read back one by one.
            Print("GetFilePermissions", Module1.GetFilePermissions(file, (QUARK.FILE_SYS.FileAttribs*)flags), "flags " + flags[0] + " " + flags[1] + " " + flags[2]);
            ulong size;
            Print("GetFileSize", Module1.GetFileSize(file, &size), "size " + size);

            // The destination is the native half's string: a block whose first slot holds its characters.
            IntPtr* block = stackalloc IntPtr[4];
            QUARK.STRING.CoreString* target = (QUARK.STRING.CoreString*)block;
            // The string is pinned so its characters cannot move while ConstructString reads them
            // as 16-bit units, ushort being the size of char.
            fixed (char* chars = copyPath)
            {
                Module1.ConstructString(target, (ushort*)chars);
            }
            Print("CopyFile(" + copyPath + ")", Module1.CopyFile(file, target));
            // This time copy.txt already exists from the first copy.
            Print("CopyFile(" + copyPath + ") again", Module1.CopyFile(file, target));
            // Destroyed after both copies, its last use.
            Module1.DestroyString(target);
            Print("DeleteFile(" + path + ")", Module1.DeleteFile(file));
            Print("DeleteFile(" + copyPath + ")", Module1.DeleteFile(copy));
            Print("DeleteDirectory(" + folder + ")", Module1.DeleteDirectory(dir));
            Print("DirectoryExists", Module1.DirectoryExists(dir));

            // new Guid throws FormatException on a string it cannot parse; the built-in values are
            // used only when no GUIDs are given.
            Guid first = new Guid(args.Length == 3 ? args[1] : "0f8fad5b-d9cb-469f-a165-70867728950e");
            Guid second = new Guid(args.Length == 3 ? args[2] : "7c9e6679-7425-40de-944b-e07fc1f90ae7");
            // A Guid's 16 bytes sit in memory in the Windows GUID field order, so its address is
            // passed as a _GUID pointer; both orders are compared to show the result each way.
            Print("IsLessThanGUID(" + first + ", " + second + ")", Module1.IsLessThanGUID((_GUID*)&first, (_GUID*)&second));
            Print("IsLessThanGUID(" + second + ", " + first + ")", Module1.IsLessThanGUID((_GUID*)&second, (_GUID*)&first));
            Print("IsEqualGUID(" + first + ", " + second + ")", Module1.IsEqualGUID((_GUID*)&first, (_GUID*)&second));

            // &AtExit is a managed function pointer, the delegate*<void> that _atexit_m_appdomain
            // takes, which needs AtExit to be static.
            Print("_atexit_m_appdomain(AtExit)", Module1._atexit_m_appdomain(&AtExit));
            Console.WriteLine("Main returns; the module's unload runs its exit list.");
            return 0;
        }

        static void AtExit()
        {
            Console.WriteLine("AtExit: run by the module's unload");
        }

        /// <summary>A WDir or WFile block: its slot at offset 24 holds a GCHandle to info.</summary>
        static IntPtr Wrap(FileSystemInfo info)
        {
            IntPtr block = Marshal.AllocHGlobal(32);
            *(IntPtr*)((byte*)block + 24) = GCHandle.ToIntPtr(GCHandle.Alloc(info));
            return block;
        }

        static void Print(string call, object result, string detail = null)
        {
            // For example Print("GetFileSize", 0, "size 0") writes "GetFileSize = 0 (size 0)";
            // with no detail, the parentheses are left off.
            Console.WriteLine(call + " = " + result + (detail == null ? "" : " (" + detail + ")"));
        }
    }
}
