// ocaDxDevice: the DX amplifier's objects over an ocaDxConnection; values reach the module through its delegates.
using Crestron.SimplSharp;

namespace Oca_Dx_Control
{
    /// <summary>
    /// Keeps one map from object number to the object's class and a callback, so a read's response
    /// and a PropertyChanged notification for the same object reach the same module delegate. Call
    /// SetDeviceGuid, then the Init methods, then Read or Monitor: Init computes object numbers
    /// with the model code set at that moment, and Read and Monitor only reach objects that Init
    /// created.
    /// </summary>
    public class ocaDxDevice : ocaDxConnection
    {
        /// <summary>
        /// Each delegate type carries one value to the module: states as 0 or 1, gains in tenths of
        /// a dB, temperatures in whole degrees, and texts as SimplSharpString.
        /// </summary>
        public delegate void signature_OnPower(ushort state);
        public delegate void signature_OnPowerOk(ushort state);
        public delegate void signature_OnGenError(ushort state);
        public delegate void signature_OnDevError(ushort state);
        public delegate void signature_OnDevErrorText(SimplSharpString text);
        public delegate void signature_OnAmpName(SimplSharpString text);
        public delegate void signature_OnChannelGain(short gain);
        public delegate void signature_OnChannelMute(ushort state);
        public delegate void signature_OnChannelName(SimplSharpString text);
        public delegate void signature_OnChannelError(ushort state);
        public delegate void signature_OnChannelErrorText(SimplSharpString text);
        public delegate void signature_OnEnableLoadMon(ushort state);
        public delegate void signature_OnInputMonitoringA(ushort state);
        public delegate void signature_OnInputMonitoringDante(ushort state);
        public delegate void signatur_OnInputMonitoring_Analog_Err(ushort state);
        public delegate void signatur_OnInputMonitoring_Dante_Err(ushort state);
        public delegate void signatur_OnChannelTemperatur(short degrees);

        /// <summary>
        /// Channel properties come as A-D and input properties as 1-4; the delivering lambdas read
        /// these properties each time a value arrives, so they may be assigned before or after the
        /// Init calls.
        /// </summary>
        public signature_OnPower OnPower { get; set; }
        public signature_OnPowerOk OnPowerOk { get; set; }
        public signature_OnGenError OnGenError { get; set; }
        public signature_OnDevError OnDevError { get; set; }
        public signature_OnDevErrorText OnDevErrorText { get; set; }
        public signature_OnAmpName OnAmpName { get; set; }
        public signature_OnChannelGain OnChannelGainA { get; set; }
        public signature_OnChannelGain OnChannelGainB { get; set; }
        public signature_OnChannelGain OnChannelGainC { get; set; }
        public signature_OnChannelGain OnChannelGainD { get; set; }
        public signature_OnChannelMute OnChannelMuteA { get; set; }
        public signature_OnChannelMute OnChannelMuteB { get; set; }
        public signature_OnChannelMute OnChannelMuteC { get; set; }
        public signature_OnChannelMute OnChannelMuteD { get; set; }
        public signature_OnChannelName OnChannelNameA { get; set; }
        public signature_OnChannelName OnChannelNameB { get; set; }
        public signature_OnChannelName OnChannelNameC { get; set; }
        public signature_OnChannelName OnChannelNameD { get; set; }
        public signature_OnChannelError OnChannelErrorA { get; set; }
        public signature_OnChannelError OnChannelErrorB { get; set; }
        public signature_OnChannelError OnChannelErrorC { get; set; }
        public signature_OnChannelError OnChannelErrorD { get; set; }
        public signature_OnChannelErrorText OnChannelErrorTextA { get; set; }
        public signature_OnChannelErrorText OnChannelErrorTextB { get; set; }
        public signature_OnChannelErrorText OnChannelErrorTextC { get; set; }
        public signature_OnChannelErrorText OnChannelErrorTextD { get; set; }
        public signatur_OnChannelTemperatur OnChannelTemperaturA { get; set; }
        public signatur_OnChannelTemperatur OnChannelTemperaturB { get; set; }
        public signatur_OnChannelTemperatur OnChannelTemperaturC { get; set; }
        public signatur_OnChannelTemperatur OnChannelTemperaturD { get; set; }
        public signature_OnEnableLoadMon OnEnableLoadMonA { get; set; }
        public signature_OnEnableLoadMon OnEnableLoadMonB { get; set; }
        public signature_OnEnableLoadMon OnEnableLoadMonC { get; set; }
        public signature_OnEnableLoadMon OnEnableLoadMonD { get; set; }
        public signature_OnInputMonitoringA OnInputMonitoringA1 { get; set; }
        public signature_OnInputMonitoringA OnInputMonitoringA2 { get; set; }
        public signature_OnInputMonitoringA OnInputMonitoringA3 { get; set; }
        public signature_OnInputMonitoringA OnInputMonitoringA4 { get; set; }
        public signature_OnInputMonitoringDante OnInputMonitoringDante1 { get; set; }
        public signature_OnInputMonitoringDante OnInputMonitoringDante2 { get; set; }
        public signature_OnInputMonitoringDante OnInputMonitoringDante3 { get; set; }
        public signature_OnInputMonitoringDante OnInputMonitoringDante4 { get; set; }
        public signatur_OnInputMonitoring_Analog_Err OnInputMonitoring_Analog_Err_A1 { get; set; }
        public signatur_OnInputMonitoring_Analog_Err OnInputMonitoring_Analog_Err_A2 { get; set; }
        public signatur_OnInputMonitoring_Analog_Err OnInputMonitoring_Analog_Err_A3 { get; set; }
        public signatur_OnInputMonitoring_Analog_Err OnInputMonitoring_Analog_Err_A4 { get; set; }
        public signatur_OnInputMonitoring_Dante_Err OnInputMonitoring_Dante_Err_Dante1 { get; set; }
        public signatur_OnInputMonitoring_Dante_Err OnInputMonitoring_Dante_Err_Dante2 { get; set; }
        public signatur_OnInputMonitoring_Dante_Err OnInputMonitoring_Dante_Err_Dante3 { get; set; }
        public signatur_OnInputMonitoring_Dante_Err OnInputMonitoring_Dante_Err_Dante4 { get; set; }

        /// <summary>
        /// Mute states as sent to and compared with the Mute objects; a received state other than
        /// Muted is shown to the module as 0.
        /// </summary>
        const byte Muted = 1, Unmuted = 2;
        /// <summary>
        /// The entries with a step of 0, each a single object, so they are read and monitored as
        /// channel 1.
        /// </summary>
        static readonly string[] DeviceObjects = { "devicename", "power", "powerok", "generror", "deverror", "deverrortext" };

        /// <summary>
        /// Object number to its OCA class, which gives the getter's method ID, and the callback
        /// that reads the value from a reader positioned at it and passes it to the module.
        /// </summary>
        readonly Dictionary<uint, (OcaClass Class, Action<OcaReader> Deliver)> objects = new();
        /// <summary>
        /// 0 until SetDeviceGuid sets it; only devicename's number does not use it.
        /// </summary>
        uint model;

        /// <summary>The amplifier model's code: the upper 16 bits of every object number.</summary>
        public void SetDeviceGuid(uint guid) => model = guid;

        /// <summary>
        /// Power's switch position is read as a 16-bit value and the three boolean sensors as one
        /// byte, each turned into 0 or 1; the two texts are OcaStrings.
        /// </summary>
        public void InitDeviceObjects()
        {
            Add("devicename", (k, r) => OnAmpName?.Invoke(new SimplSharpString(r.Str())));
            Add("power", (k, r) => OnPower?.Invoke(State(r.U16())));
            Add("powerok", (k, r) => OnPowerOk?.Invoke(State(r.U8())));
            Add("generror", (k, r) => OnGenError?.Invoke(State(r.U8())));
            Add("deverror", (k, r) => OnDevError?.Invoke(State(r.U8())));
            Add("deverrortext", (k, r) => OnDevErrorText?.Invoke(new SimplSharpString(r.Str())));
        }

        /// <summary>
        /// A received 1 (Muted) becomes 1 and any other value 0, so the module sees a plain on or
        /// off.
        /// </summary>
        public void InitChannelMutes() =>
            Add("mute", (k, r) => Pick(k, OnChannelMuteA, OnChannelMuteB, OnChannelMuteC, OnChannelMuteD)?.Invoke(State(r.U8() == Muted ? 1 : 0)));
        /// <summary>
        /// The float dB becomes tenths: -12.5 gives -125; Math.Round rounds halves to even, so 0.25
        /// dB (2.5 tenths) gives 2.
        /// </summary>
        public void InitChannelGains() =>
            Add("gain", (k, r) => Pick(k, OnChannelGainA, OnChannelGainB, OnChannelGainC, OnChannelGainD)?.Invoke(Tenths(r.F32())));
        public void InitChannelNames() =>
            Add("name", (k, r) => Pick(k, OnChannelNameA, OnChannelNameB, OnChannelNameC, OnChannelNameD)?.Invoke(new SimplSharpString(r.Str())));
        public void InitChannelErrors() =>
            Add("error", (k, r) => Pick(k, OnChannelErrorA, OnChannelErrorB, OnChannelErrorC, OnChannelErrorD)?.Invoke(State(r.U8())));
        public void InitChannelErrorTexts() =>
            Add("errortext", (k, r) => Pick(k, OnChannelErrorTextA, OnChannelErrorTextB, OnChannelErrorTextC, OnChannelErrorTextD)?.Invoke(new SimplSharpString(r.Str())));
        /// <summary>
        /// Whole degrees, rounded from the float reading with the same rounding of halves to even.
        /// </summary>
        public void InitChannelAmpTemperatures() =>
            Add("temperature", (k, r) => Pick(k, OnChannelTemperaturA, OnChannelTemperaturB, OnChannelTemperaturC, OnChannelTemperaturD)?.Invoke((short)Math.Round(r.F32())));
        public void InitLoadMonitoring() =>
            Add("loadmon", (k, r) => Pick(k, OnEnableLoadMonA, OnEnableLoadMonB, OnEnableLoadMonC, OnEnableLoadMonD)?.Invoke(State(r.U8())));

        /// <summary>
        /// Both analog entries step by 0x10 per input: input 3 of analog is 0x1001 + 2 × 0x10 =
        /// 0x1021 in the low 16 bits.
        /// </summary>
        public void InitInputMonitoringAnalogs()
        {
            Add("analog", (k, r) => Pick(k, OnInputMonitoringA1, OnInputMonitoringA2, OnInputMonitoringA3, OnInputMonitoringA4)?.Invoke(State(r.U8())));
            Add("analogerr", (k, r) => Pick(k, OnInputMonitoring_Analog_Err_A1, OnInputMonitoring_Analog_Err_A2, OnInputMonitoring_Analog_Err_A3, OnInputMonitoring_Analog_Err_A4)?.Invoke(State(r.U8())));
        }

        public void InitInputMonitoringDantes()
        {
            Add("dante", (k, r) => Pick(k, OnInputMonitoringDante1, OnInputMonitoringDante2, OnInputMonitoringDante3, OnInputMonitoringDante4)?.Invoke(State(r.U8())));
            Add("danteerr", (k, r) => Pick(k, OnInputMonitoring_Dante_Err_Dante1, OnInputMonitoring_Dante_Err_Dante2, OnInputMonitoring_Dante_Err_Dante3, OnInputMonitoring_Dante_Err_Dante4)?.Invoke(State(r.U8())));
        }

        /// <summary>
        /// Sends the six getters one after another without waiting; each response is matched to its
        /// callback by its handle, not by its order.
        /// </summary>
        public void ReadDeviceObjects()
        {
            foreach (var name in DeviceObjects) Read(name, 1);
        }

        /// <summary>
        /// channel is 1-4; Read logs and skips a number that Add never created, such as that of
        /// channel 5.
        /// </summary>
        public void ReadChannelMute(int channel) => Read("mute", channel);
        public void ReadChannelGain(int channel) => Read("gain", channel);
        public void ReadChannelName(int channel) => Read("name", channel);
        public void ReadChannelError(int channel) => Read("error", channel);
        public void ReadChannelErrorText(int channel) => Read("errortext", channel);
        public void ReadChannelAmpTemperatur(int channel) => Read("temperature", channel);
        public void ReadLoadMonitoring(int channel) => Read("loadmon", channel);
        public void ReadInputMonitoringAnalog(ushort input) => Read("analog", input);
        public void ReadInputMonitoringDante(ushort input) => Read("dante", input);
        public void ReadInputMonitoringAnalogErr(ushort input) => Read("analogerr", input);
        public void ReadInputMonitoringDanteErr(ushort input) => Read("danteerr", input);

        /// <summary>
        /// Subscribes or unsubscribes each device object, all as channel 1.
        /// </summary>
        public void MonitorDeviceObjects(ushort on)
        {
            foreach (var name in DeviceObjects) Monitor(name, 1, on);
        }

        public void MonitorChannelMute(int channel, ushort on) => Monitor("mute", channel, on);
        public void MonitorChannelGain(int channel, ushort on) => Monitor("gain", channel, on);
        public void MonitorChannelName(int channel, ushort on) => Monitor("name", channel, on);
        public void MonitorChannelError(int channel, ushort on) => Monitor("error", channel, on);
        public void MonitorChannelErrorText(int channel, ushort on) => Monitor("errortext", channel, on);
        public void MonitorChannelAmpTemperature(int channel, ushort on) => Monitor("temperature", channel, on);
        public void MonitorLoadMonitoring(int channel, ushort on) => Monitor("loadmon", channel, on);
        public void MonitorInputMonitoringAnalog(ushort input, ushort on) => Monitor("analog", input, on);
        public void MonitorInputMonitoringDante(ushort input, ushort on) => Monitor("dante", input, on);
        public void MonitorInputMonitoringAnalogErr(ushort input, ushort on) => Monitor("analogerr", input, on);
        public void MonitorInputMonitoringDanteErr(ushort input, ushort on) => Monitor("danteerr", input, on);

        /// <summary>1 switches the amplifier on (switch position 1), 0 to standby (position 0).</summary>
        public void Power(ushort on) => Set("power", 1, (ushort)State(on));
        /// <summary>
        /// Ocp1.Encode takes the encoded width from the value's runtime type and rejects an int, so
        /// each setter passes a byte, ushort or float; mute sends Muted (1) or Unmuted (2) as a
        /// byte.
        /// </summary>
        public void SetChannelMute(ushort channel, ushort mute) => Set("mute", channel, mute != 0 ? Muted : Unmuted);

        /// <summary>The gain in tenths of a dB, as the module counts it (-125 is -12.5 dB).</summary>
        public void SetChannelGain(ushort channel, short gain) => Set("gain", channel, gain / 10f);
        /// <summary>
        /// Boolean actuators take their state as one byte, 0 or 1.
        /// </summary>
        public void EnableLoadMon(ushort channel, ushort on) => Set("loadmon", channel, (byte)State(on));
        public void EnableInputMonitoringA(ushort input, ushort on) => Set("analog", input, (byte)State(on));
        public void EnableInputMonitoringDante(ushort input, ushort on) => Set("dante", input, (byte)State(on));

        /// <summary>
        /// Any non-zero value becomes 1, so a module input of 65535 still means on.
        /// </summary>
        static ushort State(int value) => (ushort)(value != 0 ? 1 : 0);
        static short Tenths(float dB) => (short)Math.Round(dB * 10);
        /// <summary>
        /// Chooses the delegate for channel or input k (1 is the first); outside 1 to the number of
        /// delegates it returns null, and the callers' ?. then sends nothing.
        /// </summary>
        static T Pick<T>(int k, params T[] delegates) => k >= 1 && k <= delegates.Length ? delegates[k - 1] : default;

        /// <summary>Creates the named object, for each channel or input if it has one for each; deliver reads its value.</summary>
        void Add(string name, Action<int, OcaReader> deliver)
        {
            var entry = DxObjects.Entry(name);
            // Count is 1 for device entries and 4 otherwise, so a device object gets one key and a
            // channel or input object four.
            for (int k = 1; k <= DxObjects.Count(entry); k++)
            {
                // The for loop's k is one variable for all iterations; without this copy every
                // callback would see its final value, 5 after four channels.
                int channel = k;
                // Calling Add again for the same name overwrites its entries under the model code
                // now in force; for gain with model 0x0042, channel 3 gets 0x0042 << 16 | (0x0102
                // + 2 × 0x100) = 0x00420302.
                objects[DxObjects.Number(model, name, k)] = (entry.Class, r => deliver(channel, r));
            }
        }

        void Read(string name, int k)
        {
            // The number uses the current model code; if SetDeviceGuid changed it after Add, the
            // lookup below fails and the read is logged instead of sent.
            uint ono = DxObjects.Number(model, name, k);
            if (!objects.TryGetValue(ono, out var o)) { Log(0, "{0} {1} was not initialized", name, k); return; }
            // The getter takes no parameters; the connection hands Deliver a reader at the
            // response's parameters, where it reads the value.
            var (level, index) = DxObjects.Getter(o.Class);
            Send(ono, level, index, 0, o.Deliver);
        }

        /// <summary>Adds (1) or removes (0) the subscription to the object's PropertyChanged event; the object is its own subscriber.</summary>
        void Monitor(string name, int k, ushort on)
        {
            // Unsubscribing also requires the object to be in the map, so Monitor with 0 for an
            // object no Init call created is logged and nothing is sent.
            uint ono = DxObjects.Number(model, name, k);
            if (!objects.ContainsKey(ono)) { Log(0, "{0} {1} was not initialized", name, k); return; }
            // These six values encode two parameters: the event, as the emitter with the
            // PropertyChanged ID 1.1, and the subscriber method, as this same object with method
            // 1.1.
            object[] eventAndSubscriber = { ono, (ushort)1, (ushort)1, ono, (ushort)1, (ushort)1 };
            // Adding sends method 3.1 of the subscription manager with five parameters: the two
            // above, an empty blob, the byte 1 and another empty blob; removing sends 3.2 with
            // only the first two. Neither passes a callback, so a successful response is dropped
            // and a non-zero status is only logged.
            if (on != 0)
                Send(DxObjects.SubscriptionManager, 3, 1, 5, null, eventAndSubscriber.Concat(new object[] { new byte[0], (byte)1, new byte[0] }).ToArray());
            else
                Send(DxObjects.SubscriptionManager, 3, 2, 2, null, eventAndSubscriber);
        }

        void Set(string name, int k, object value)
        {
            // The setter's ID is the getter's with the index one higher: gain's getter 4.1 gives
            // setter 4.2, and a boolean actuator's 5.1 gives 5.2.
            var (level, index) = DxObjects.Getter(DxObjects.Entry(name).Class);
            // Unlike Read and Monitor this does not look in the map, so a setter goes out even for
            // an object that no Init call created.
            Send(DxObjects.Number(model, name, k), level, (ushort)(index + 1), 1, null, value);
        }

        protected override void Notified(uint emitter, ushort level, ushort index, OcaReader value)
        {
            // Runs on the link's reading task for each notification; a change to an object outside
            // the map, or to any property other than the one its getter reads, is ignored.
            if (objects.TryGetValue(emitter, out var o) && DxObjects.Getter(o.Class) == (level, index)) o.Deliver(value);
        }
    }
}
