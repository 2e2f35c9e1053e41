// The native types that Module1 reaches only through pointers: the C++ library's (std), the
// module's own native half's, and the Windows and C runtime structures. Their 32-bit layouts are
// read through byte offsets, so each is declared empty here.
namespace std
{
    internal struct _Bool_struct { }
    internal struct _Container_base0 { }
    internal struct _Container_base12 { }
    internal struct _Exception_ptr { }
    internal struct _Fac_node { }
    internal struct _Fac_tidy_reg_t { }
    internal struct _Iterator_base0 { }
    internal struct _Iterator_base12 { }
    internal struct _Scalar_ptr_iterator_tag { }
    internal struct af { }
    internal struct ag { }
    internal struct ai { }
    internal struct ax { }
    internal struct ay { }
    internal struct bad_cast { }
    internal struct bb { }
    internal struct be { }
    internal struct bh { }
    internal struct bi { }
    internal struct bk { }
    internal struct bl { }
    internal struct bm { }
    internal struct bn { }
    internal struct bo { }
    internal struct bp { }
    internal struct bq { }
    internal struct br { }
    internal struct bs { }
    internal struct bw { }
    internal struct bx { }
    internal struct bz { }
    internal struct cc { }
    internal struct cx { }
    internal struct dy { }
    internal struct ea { }
    internal struct ed { }
    internal struct ep { }
    internal struct exception { }
    internal struct fa { }
    internal struct fb { }
    internal struct gl { }
    internal struct iz { }
    internal struct jd { }
    internal struct jf { }
    internal struct runtime_error { }
    internal struct system_error { }
    internal struct bv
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
    internal struct IClassFactory { }
    internal struct IObject { }
    internal struct ba { }
    internal struct bd { }
    internal struct bg { }
    internal struct bj { }
    internal struct dx { }
    internal struct dz { }
    internal struct ey { }
    internal struct fc { }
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
    internal struct FileAttribs { }
    internal struct IDir { }
    internal struct IDirContainer { }
    internal struct IDirContents { }
    internal struct IFile { }
    internal struct IFileIOFactory { }
    internal struct ISystemDirContainer { }
    internal struct SystemDirContainer { }
    internal struct WDir { }
    internal struct WDirContents { }
    internal struct WFile { }
}

namespace QUARK.STRING
{
    internal struct CoreString { }
}

internal struct _GUID { }
internal struct _FILETIME { }
internal struct _WIN32_FIND_DATAW { }
internal struct HWND__ { }
internal struct HINSTANCE__ { }
internal struct _EXCEPTION_POINTERS { }
internal struct _s__ThrowInfo { }
internal struct QLoggerLibInterface { }
internal struct ib { }
internal enum LogType { }
internal enum LogLevel { }
internal enum __enative_startup_state
{
    __uninitialized,
}
