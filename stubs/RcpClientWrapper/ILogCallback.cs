// Stand-in for the RCP client wrapper's log callback interface: the wrapper hands its log lines to it.
namespace RcpClientWrapperImport
{
    public interface ILogCallback
    {
        void Log(string message);
    }
}
