// The native types that Module1 reaches only through pointers: the C++ library's (std), the
// module's own native half's, and the Windows and C runtime structures. Their 32-bit layouts are
// read through byte offsets, so each is declared empty here.
namespace std
{
    /// <summary>
    /// An empty struct has a C# size of 1, so arithmetic on these pointers steps one byte at a
    /// time, and storage for them is allocated by byte count, as Program does with IntPtr and byte
    /// buffers.
    /// </summary>
    internal struct _Bool_struct { }
    internal struct _Container_base0 { }
    internal struct _Container_base12 { }
    internal struct _Exception_ptr { }
    internal struct _Fac_node { }
    internal struct _Fac_tidy_reg_t { }
    internal struct _Iterator_base0 { }
    internal struct _Iterator_base12 { }
    internal struct _Scalar_ptr_iterator_tag { }
    internal struct _String_val_ushort { }
    internal struct _String_val_wchar { }
    internal struct _Tmap_traits { }
    internal struct _Tree { }
    internal struct _Tree_const_iterator { }
    internal struct _Tree_iterator { }
    internal struct _Tree_unchecked_const_iterator { }
    internal struct _Tree_val { }
    internal struct _Vector_const_iterator_IDir { }
    internal struct _Vector_iterator_IDir { }
    internal struct _Vector_val_IDir { }
    internal struct _Vector_val_IFile { }
    internal struct allocator_IDir { }
    internal struct allocator_IFile { }
    internal struct allocator_Tree_node { }
    internal struct allocator_pair_GUID_IObject { }
    internal struct allocator_ushort { }
    internal struct allocator_wchar { }
    internal struct bad_cast { }
    internal struct basic_ios_ushort { }
    internal struct basic_ostream_ushort { }
    internal struct basic_ostringstream_ushort { }
    internal struct basic_streambuf_ushort { }
    internal struct basic_string_ushort { }
    internal struct basic_string_wchar { }
    internal struct basic_stringbuf_ushort { }
    internal struct ctype_ushort { }
    internal struct exception { }
    internal struct gl { }
    internal struct less_GUID { }
    internal struct locale_holder { }
    internal struct map_GUID_IObject { }
    internal struct pair_GUID_IObject { }
    internal struct runtime_error { }
    internal struct system_error { }
    internal struct vector_IDir { }
    internal struct vector_IFile { }
    /// <summary>
    /// _Node is nested inside _Tree_nod, so the node type that the tree imports in Module1 return
    /// is named std._Tree_nod._Node.
    /// </summary>
    internal struct _Tree_nod
    {
        internal struct _Node { }
    }
    internal struct ios_base
    {
        internal struct failure { }
    }
    internal struct locale
    {
        internal struct _Locimp { }
        internal struct facet { }
        internal struct id { }
    }
}

namespace QUARK
{
    internal struct DirContainerImpl { }
    internal struct DirContentsImpl { }
    internal struct DirImpl { }
    internal struct DirPtr { }
    internal struct FactoryImpl { }
    internal struct FileImpl { }
    internal struct FilePtr { }
    internal struct IClassFactory { }
    internal struct IObject { }
    internal struct SystemDirContainerImpl { }
}

namespace QUARK.COREREGISTRY
{
    internal struct IClassFactoryRegistrar { }
    internal struct ICoreRegistry { }
    internal struct IRegistry { }
    internal struct IRegistryKeys { }
    internal struct IUIDContainer { }
}

namespace QUARK.FILE_SYS
{
    internal struct DirContainer { }
    /// <summary>
    /// Program hands in a three-byte stack buffer as a FileAttribs pointer and reads each flag back
    /// as a byte.
    /// </summary>
    internal struct FileAttribs { }
    internal struct IDir { }
    internal struct IDirContainer { }
    internal struct IDirContents { }
    internal struct IFile { }
    internal struct IFileIOFactory { }
    internal struct ISystemDirContainer { }
    internal struct SystemDirContainer { }
    /// <summary>
    /// Program builds WDir and WFile as 32-byte unmanaged blocks with a GCHandle to a DirectoryInfo
    /// or FileInfo at offset 24.
    /// </summary>
    internal struct WDir { }
    internal struct WDirContents { }
    internal struct WFile { }
}

namespace QUARK.STRING
{
    /// <summary>
    /// Program gives a CoreString four pointer-sized slots of stack, then builds and frees it with
    /// ConstructString and DestroyString.
    /// </summary>
    internal struct CoreString { }
}

/// <summary>
/// Program passes System.Guid addresses cast to this type, since the two share the 16-byte GUID
/// layout.
/// </summary>
internal struct _GUID { }
internal struct _FILETIME { }
internal struct _WIN32_FIND_DATAW { }
internal struct HWND__ { }
internal struct HINSTANCE__ { }
internal struct _EXCEPTION_POINTERS { }
internal struct _s__ThrowInfo { }
internal struct QLoggerLibInterface { }
/// <summary>
/// RunStartupStages casts the LanguageSupport pointer to this type, because the stage message's
/// handle sits at offset 0.
/// </summary>
internal struct gcroot_String { }
internal enum LogType { }
internal enum LogLevel { }
internal enum __enative_startup_state
{
    /// <summary>
    /// The only member, 0, is the value a fresh __native_startup_state field holds and the one
    /// RunStartupStages tests for.
    /// </summary>
    __uninitialized,
}
