// Stands in for the d&b DX amplifier (the device): an OCP.1 server on 127.0.0.1 that holds the objects which
// Oca_Dx_Control addresses for one model, answers their getters and setters, sends PropertyChanged notifications
// to subscribers and answers keep-alives. Its console changes values as the amplifier itself would.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Oca_Dx_Control;

public class DxAmplifier : IDisposable
{
    const byte Ok = 0, BadONo = 5, BadMethod = 11, Muted = 1, Unmuted = 2;

    class Link
    {
        public TcpClient Client;
        public readonly List<(uint Emitter, uint Ono, uint Method, byte[] Context)> Subscriptions = new();
    }

    readonly object sync = new();
    readonly Dictionary<uint, (OcaClass Class, object Value)> values = new();
    readonly List<Link> links = new();
    readonly TcpListener listener;
    readonly uint model;
    bool keepAliveMuted;

    public DxAmplifier(uint model, int port = ocaDxConnection.Port)
    {
        this.model = model;
        foreach (var e in DxObjects.Table)
            for (int k = 1; k <= DxObjects.Count(e); k++)
                values[DxObjects.Number(model, e.Name, k)] = (e.Class, Initial(e.Class, e.Name, k));
        // Accepts connections only on the loopback address, unlike the amplifier, which is reached
        // over the network.
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    static object Initial(OcaClass c, string name, int k) => c switch
    {
        OcaClass.DeviceManager => "DX Amplifier",
        OcaClass.Switch => (ushort)1,
        OcaClass.Mute => Unmuted,
        OcaClass.Gain => 0f,
        OcaClass.TemperatureSensor => 35f,
        OcaClass.StringActuator => "Channel " + (char)('A' + k - 1),
        OcaClass.StringSensor => "",
        _ => (byte)(name == "powerok" ? 1 : 0),
    };

    /// <summary>The stored value of the named object (DxObjects.Table) of channel or input k.</summary>
    public object Value(string name, int k = 1)
    {
        lock (sync) return values[DxObjects.Number(model, name, k)].Value;
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var link = new Link { Client = listener.AcceptTcpClient() };
                    lock (sync) links.Add(link);
                    new Thread(() => Serve(link)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        listener.Stop();
        Command("drop");
    }

    /// <summary>A console line: NAME [CHANNEL|INPUT] VALUE (mute: 1 muted, 0 unmuted), drop, or mute-keepalive.</summary>
    public void Command(string line)
    {
        var words = line.Trim().Split(' ', 2);
        if (words[0] == "drop") { lock (sync) links.ForEach(l => l.Client.Close()); return; }
        if (words[0] == "mute-keepalive") { keepAliveMuted = true; return; }
        var entry = DxObjects.Entry(words[0]);
        string text = words[1];
        int k = 1;
        if (entry.Step != 0) { var rest = text.Split(' ', 2); k = int.Parse(rest[0]); text = rest[1]; }
        object value = entry.Class switch
        {
            OcaClass.Gain or OcaClass.TemperatureSensor => float.Parse(text, CultureInfo.InvariantCulture),
            OcaClass.Switch => ushort.Parse(text),
            OcaClass.Mute => text == "0" ? Unmuted : Muted,
            OcaClass.BooleanActuator or OcaClass.BooleanSensor => byte.Parse(text),
            _ => text,
        };
        Change(DxObjects.Number(model, entry.Name, k), value);
    }

    void Serve(Link link)
    {
        try
        {
            OcaPduBuffer.Read(link.Client.GetStream(), pdu =>
            {
                var messages = Ocp1.Messages(pdu, out byte type);
                // This stub sends a keep-alive only in answer to one it receives, repeating that
                // one's heartbeat time, and sends none once mute-keepalive is given; an OCP.1
                // device sends its own keep-alives at the heartbeat interval.
                if (type == Ocp1.KeepAlive && !keepAliveMuted) Send(link, Ocp1.Pdu(Ocp1.KeepAlive, Ocp1.Encode(messages[0].U16())));
                if (type > Ocp1.CommandResponseRequired) return;
                var responses = messages.Select(m => Execute(link, m)).ToArray();
                if (type == Ocp1.CommandResponseRequired) Send(link, Ocp1.Pdu(Ocp1.Response, responses));
            });
        }
        catch (Exception) { }
        lock (sync) links.Remove(link);
        link.Client.Close();
    }

    byte[] Execute(Link link, OcaReader m)
    {
        m.U32();
        uint handle = m.U32(), ono = m.U32();
        ushort level = m.U16(), index = m.U16();
        m.U8();
        Console.WriteLine("command {0:X8} {1}.{2}", ono, level, index);
        if (ono == DxObjects.SubscriptionManager && level == 3 && index is 1 or 2)
        {
            uint emitter = m.U32(), eventId = m.U32(), subscriber = m.U32(), method = m.U32();
            lock (sync)
            {
                // A subscription is matched by emitter, subscriber and method only, and the event
                // ID is read but not kept, so Change notifies the subscriber of any change to the
                // emitter's value; in AES70 a subscription is for one event of the emitter.
                link.Subscriptions.RemoveAll(s => s.Emitter == emitter && s.Ono == subscriber && s.Method == method);
                if (index == 1) link.Subscriptions.Add((emitter, subscriber, method, m.Blob()));
            }
            return Response(handle, Ok);
        }
        (OcaClass Class, object Value) o;
        lock (sync) if (!values.TryGetValue(ono, out o)) return Response(handle, BadONo);
        var getter = DxObjects.Getter(o.Class);
        if ((level, index) == getter)
            return o.Class switch
            {
                OcaClass.Gain => Response(handle, Ok, o.Value, -57.5f, 6f),
                OcaClass.TemperatureSensor => Response(handle, Ok, o.Value, -20f, 150f),
                OcaClass.Switch => Response(handle, Ok, o.Value, (ushort)0, (ushort)1),
                _ => Response(handle, Ok, o.Value),
            };
        if (level != getter.Level || index != getter.Index + 1 || o.Class is OcaClass.DeviceManager or OcaClass.BooleanSensor or OcaClass.StringSensor or OcaClass.TemperatureSensor)
            return Response(handle, BadMethod);
        Change(ono, o.Class switch
        {
            OcaClass.Gain => m.F32(),
            OcaClass.Switch => m.U16(),
            OcaClass.StringActuator => m.Str(),
            _ => m.U8(),
        });
        return Response(handle, Ok);
    }

    static byte[] Response(uint handle, byte status, params object[] parameters) =>
        Ocp1.Message(new object[] { handle, status, (byte)parameters.Length }.Concat(parameters).ToArray());

    /// <summary>Stores the value and notifies each subscriber of the object.</summary>
    void Change(uint ono, object value)
    {
        lock (sync)
        {
            var c = values[ono].Class;
            values[ono] = (c, value);
            var (level, index) = DxObjects.Getter(c);
            foreach (var link in links)
                foreach (var s in link.Subscriptions.Where(s => s.Emitter == ono))
                    Send(link, Ocp1.Pdu(Ocp1.Notification,
                        Ocp1.Message(s.Ono, s.Method, (byte)2, s.Context, ono, (ushort)1, (ushort)1, level, index, value, (byte)1)));
        }
    }

    void Send(Link link, byte[] pdu)
    {
        try
        {
            lock (sync) link.Client.GetStream().Write(pdu);
        }
        catch (Exception) { }
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 1 ? int.Parse(args[1]) : ocaDxConnection.Port;
        using var amplifier = new DxAmplifier(uint.Parse(args[0]), port);
        amplifier.Start();
        Console.WriteLine("DX amplifier stand-in, model {0}, on 127.0.0.1:{1}", args[0], port);
        for (string line; (line = Console.ReadLine()) != null;)
            try { amplifier.Command(line); }
            catch (Exception) { Console.WriteLine("lines: NAME [CHANNEL|INPUT] VALUE, drop, mute-keepalive; names: " + string.Join(" ", DxObjects.Table.Select(e => e.Name))); }
    }
}
