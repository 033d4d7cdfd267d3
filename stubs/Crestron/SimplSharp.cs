// Stands in for the Crestron SIMPL# runtime (Crestron.SimplSharp) of the control processor:
// only the members that the module and Oca_Dx_Control call.
namespace Crestron.SimplSharp
{
    public class SimplSharpString
    {
        readonly string value;
        public SimplSharpString(string value) { this.value = value ?? ""; }
        public override string ToString() => value;
    }

    public static class CrestronConsole
    {
        public static void PrintLine(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public class CCriticalSection { }

    public class CEvent
    {
        readonly AutoResetEvent handle = new(false);
        public void Close() => handle.Close();
        public bool Reset() => handle.Reset();
        public bool Set() => handle.Set();
        public bool Wait(int timeOutInMs) => handle.WaitOne(timeOutInMs);
    }

    public class CMutex
    {
        readonly Mutex mutex = new();
        public void Close() => mutex.Close();
        public void ReleaseMutex() => mutex.ReleaseMutex();
        public bool WaitForMutex() => mutex.WaitOne();
    }
}
