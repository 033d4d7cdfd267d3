// ocaDxConnection: the OCA (AES70) link to a d&b DX amplifier, OCP.1 over TCP.
using System.Net.Sockets;
using Crestron.SimplSharp;

namespace Oca_Dx_Control
{
    public class ocaDxConnection
    {
        public delegate void signature_OnConnect(ushort state);
        public delegate void signatur_OnKeepAllive(ushort state);

        /// <summary>d&b amplifiers listen for OCA on this TCP port.</summary>
        public const int Port = 30013;

        /// <summary>Seconds between keep-alives; a link that hears nothing for three of them is dropped.</summary>
        public const ushort HeartBeatTime = 1;

        public signature_OnConnect OnConnect { get; set; }
        public signatur_OnKeepAllive OnKeepAllive { get; set; }
        public string IpAddress { get; set; }

        readonly object sync = new();
        readonly Dictionary<uint, (string What, Action<OcaReader> Answer)> pending = new();
        TcpClient client;
        int generation;
        uint handle;
        Timer heartbeat;
        DateTime lastHeard;
        bool logging;
        ushort logLevel;

        /// <summary>Starts afresh: no command waits for an answer and handles count from 1.</summary>
        public void initialize()
        {
            lock (sync) { pending.Clear(); handle = 0; }
        }

        public void LoggerEnable() => logging = true;

        /// <summary>0: errors; 1: also connection and keep-alive events; 2: also each PDU sent and received.</summary>
        public void LoggerSetLogLevel(ushort level) => logLevel = level;

        /// <summary>1 connects to IpAddress and calls OnConnect(1) once the link is up; 0 disconnects. Each end of a link calls OnConnect(0).</summary>
        public void TcpConnect(ushort connect)
        {
            TcpClient old;
            int gen;
            lock (sync) { gen = ++generation; old = client; client = null; pending.Clear(); }
            old?.Close();
            if (connect != 0) { Task.Run(() => Connect(gen)); return; }
            Log(1, "disconnected from {0}", IpAddress);
            OnConnect?.Invoke(0);
        }

        void Connect(int gen)
        {
            var c = new TcpClient();
            try { c.Connect(IpAddress, Port); }
            catch (Exception e)
            {
                c.Close();
                Log(0, "connecting to {0}:{1} failed: {2}", IpAddress, Port, e.Message);
                if (Current(gen)) OnConnect?.Invoke(0);
                return;
            }
            lock (sync)
            {
                if (gen != generation) { c.Close(); return; }
                client = c;
                lastHeard = DateTime.UtcNow;
            }
            Log(1, "connected to {0}:{1}", IpAddress, Port);
            OnConnect?.Invoke(1);
            Receive(c, gen);
        }

        bool Current(int gen)
        {
            lock (sync) return gen == generation;
        }

        void Receive(TcpClient c, int gen)
        {
            try { OcaPduBuffer.Read(c.GetStream(), Handle); }
            catch (Exception e) { if (Current(gen)) Log(0, "link to {0}: {1}", IpAddress, e.Message); }
            c.Close();
            lock (sync)
            {
                if (gen != generation) return;
                client = null;
            }
            Log(1, "link to {0} lost", IpAddress);
            OnConnect?.Invoke(0);
        }

        void Handle(byte[] pdu)
        {
            lock (sync) lastHeard = DateTime.UtcNow;
            Log(2, "<- {0}", Convert.ToHexString(pdu));
            foreach (var m in Ocp1.Messages(pdu, out byte type))
                try
                {
                    if (type == Ocp1.KeepAlive) OnKeepAllive?.Invoke(1);
                    else if (type == Ocp1.Response)
                    {
                        m.U32();
                        uint h = m.U32();
                        byte status = m.U8();
                        m.U8();
                        (string What, Action<OcaReader> Answer) command;
                        lock (sync) if (!pending.Remove(h, out command)) continue;
                        if (status != 0) Log(0, "{0}: status {1}", command.What, status);
                        else command.Answer?.Invoke(m);
                    }
                    else if (type == Ocp1.Notification)
                    {
                        m.U32(); m.U32(); m.U32(); m.U8(); m.Blob();   // size, subscriber's ONo and method, parameter count, context
                        uint emitter = m.U32();
                        m.U32();                                       // event ID
                        Notified(emitter, m.U16(), m.U16(), m);
                    }
                }
                catch (Exception e) { Log(0, "PDU type {0} from {1}: {2}", type, IpAddress, e.Message); }
        }

        /// <summary>A PropertyChanged event of the emitter's property, the reader at the new value.</summary>
        protected virtual void Notified(uint emitter, ushort level, ushort index, OcaReader value) { }

        /// <summary>Sends a command with a new handle; answer, if given, gets the response's parameters. Never waits.</summary>
        protected void Send(uint ono, ushort level, ushort index, byte count, Action<OcaReader> answer, params object[] parameters)
        {
            string what = string.Format("{0:X8} {1}.{2}", ono, level, index);
            TcpClient c;
            uint h;
            lock (sync)
            {
                c = client;
                h = ++handle;
                if (c != null) pending[h] = (what, answer);
            }
            if (c == null) { Log(0, "{0}: not connected", what); return; }
            var message = Ocp1.Message(new object[] { h, ono, level, index, count }.Concat(parameters).ToArray());
            Write(c, Ocp1.Pdu(Ocp1.CommandResponseRequired, message));
        }

        void Write(TcpClient c, byte[] pdu)
        {
            Log(2, "-> {0}", Convert.ToHexString(pdu));
            try
            {
                lock (c) c.GetStream().Write(pdu);
            }
            catch (Exception e) { Log(0, "sending to {0}: {1}", IpAddress, e.Message); }
        }

        /// <summary>1 sends a keep-alive every heartbeat and drops the link when nothing came for three; 0 stops.</summary>
        public void KeepAlive(ushort enable)
        {
            lock (sync)
            {
                heartbeat?.Dispose();
                heartbeat = null;
                if (enable == 0) return;
                lastHeard = DateTime.UtcNow;
                heartbeat = new Timer(Beat, null, 0, HeartBeatTime * 1000);
            }
        }

        void Beat(object state)
        {
            TcpClient c;
            bool silent;
            lock (sync) { c = client; silent = DateTime.UtcNow - lastHeard > TimeSpan.FromSeconds(3 * HeartBeatTime); }
            if (c == null) return;
            if (!silent) { Write(c, Ocp1.Pdu(Ocp1.KeepAlive, Ocp1.Encode(HeartBeatTime))); return; }
            Log(1, "nothing from {0} for three heartbeats: dropping the link", IpAddress);
            c.Close();
        }

        protected void Log(int level, string format, params object[] args)
        {
            if (logging && level <= logLevel) CrestronConsole.PrintLine("Oca_Dx_Control: " + format, args);
        }
    }
}
