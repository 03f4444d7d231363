/*
 * Contract for a disposable log target that is opened, written to, closed and exposes a stream.
 */
using System;
using System.IO;

namespace Zaltavex.GarviTra.Interfaces
{
    public interface ILogTarget: IDisposable
    {
        Stream GetStream();
        void WriteLog(string msg);
        void Open();
        void Close();
    }
}
