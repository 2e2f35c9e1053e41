// The C++/CLI support types that the module's start-up and unload code uses.
namespace CrtImplementationDetails
{
    internal static class Progress
    {
        internal enum State
        {
            NotStarted,
        }
    }

    /// <summary>
    /// Holds, at offset 0, the handle of the message that names the start-up stage in progress.
    /// </summary>
    internal struct LanguageSupport { }

    /// <summary>A type of this module, to find the module by.</summary>
    internal class ThisModule { }

    internal class ModuleLoadException : System.Exception
    {
        internal ModuleLoadException(string message) : base(message)
        {
        }

        internal ModuleLoadException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Thrown when cleaning up after a failed load fails too: InnerException is the load's
    /// failure, NestedException the clean-up's.
    /// </summary>
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        internal ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : base(message, innerException)
        {
            NestedException = nestedException;
        }

        internal System.Exception NestedException { get; }
    }

    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        /// <summary>
        /// Runs handler when the domain unloads. The default domain is never unloaded on its own,
        /// so for it that is when the process exits.
        /// </summary>
        internal void AddHandler(System.EventHandler handler)
        {
            System.AppDomain.CurrentDomain.DomainUnload += handler;
            System.AppDomain.CurrentDomain.ProcessExit += handler;
        }
    }
}
