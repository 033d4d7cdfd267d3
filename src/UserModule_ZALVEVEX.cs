/*
 * Bridges a Crestron control program to a four-channel amplifier through an ocaDxDevice client
 * held in DXCLIENT. LogosSplusInitialize builds the numbered digital, analog and serial signals
 * and attaches the push and change handlers. LogosSimplSharpInitialize creates the client, and
 * FunctionMain then configures it from the parameters, assigns every SP_ callback and initialises
 * only the feature groups whose enable flags are set. Panel presses toggle the matching feedback
 * output and send the new value to the device. Device callbacks write their values straight onto
 * the feedback outputs, so the device's report replaces any earlier toggle. When a connection
 * comes up, the same flags decide which channel values are read and monitored. When it drops, a
 * reconnect is scheduled only while CONNECT_FB is still high.
 */
using System;
using Crestron;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using Oca_Dx_Control;

namespace UserModule_ZALVEVEX
{
    /// <summary>
    /// The runtime calls LogosSplusInitialize and LogosSimplSharpInitialize to build the signals
    /// and the client, and FunctionMain to wire and start the client. After that, all work happens
    /// in the input handlers, the SP_ callbacks raised by DXCLIENT, and two wait callbacks. These
    /// share the feedback outputs as their only record of current state.
    /// </summary>
    public class UserModuleClass_ZALVEVEX : SplusObject
    {
        /// <summary>
        /// Digital input indices. CONNECT and POWER take 0 and 1. Each four-element array takes
        /// four consecutive indices from its constant, so MUTE covers 2 to 5. Changing one base
        /// without moving the others makes two arrays collide, and the Add calls in
        /// LogosSplusInitialize use these indices as keys.
        /// </summary>
        private const uint CONNECT__DigitalInput__ = 0u;
        private const uint POWER__DigitalInput__ = 1u;
        private const uint MUTE__DigitalInput__ = 2u;
        /// <summary>
        /// INPUTMONANALOG covers 6 to 9, directly after MUTE's last index of 5.
        /// </summary>
        private const uint INPUTMONANALOG__DigitalInput__ = 6u;
        /// <summary>
        /// INPUTMONDANTE covers 10 to 13.
        /// </summary>
        private const uint INPUTMONDANTE__DigitalInput__ = 10u;
        /// <summary>
        /// LOADMON covers 14 to 17.
        /// </summary>
        private const uint LOADMON__DigitalInput__ = 14u;
        /// <summary>
        /// The four GAIN analog inputs take indices 0 to 3 in the analog input list.
        /// </summary>
        private const uint GAIN__AnalogSerialInput__ = 0u;
        /// <summary>
        /// Digital output indices. The seven single outputs take 0 to 6, then each array of four
        /// follows. MUTE_FB covers 7 to 10, CHANNELERROR_FB 11 to 14, INPUTMONANALOG_FB 15 to 18,
        /// INPUTMONDANTE_FB 19 to 22, INPUTMONITORINGANALOGERR_FB 23 to 26,
        /// INPUTMONITORINGDANTEERR_FB 27 to 30 and LOADMON_FB 31 to 34.
        /// </summary>
        private const uint CONNECT_FB__DigitalOutput__ = 0u;
        private const uint ISCONNECTED_FB__DigitalOutput__ = 1u;
        private const uint GENERALERROR_FB__DigitalOutput__ = 2u;
        private const uint DEVICEERROR_FB__DigitalOutput__ = 3u;
        private const uint KEEPALIVE_FB__DigitalOutput__ = 4u;
        private const uint POWER_FB__DigitalOutput__ = 5u;
        private const uint POWEROK_FB__DigitalOutput__ = 6u;
        private const uint MUTE_FB__DigitalOutput__ = 7u;
        private const uint CHANNELERROR_FB__DigitalOutput__ = 11u;
        private const uint INPUTMONANALOG_FB__DigitalOutput__ = 15u;
        private const uint INPUTMONDANTE_FB__DigitalOutput__ = 19u;
        private const uint INPUTMONITORINGANALOGERR_FB__DigitalOutput__ = 23u;
        private const uint INPUTMONITORINGDANTEERR_FB__DigitalOutput__ = 27u;
        private const uint LOADMON_FB__DigitalOutput__ = 31u;
        /// <summary>
        /// Analog and serial outputs share one numbering. The four single strings take 0 to 3.
        /// CHANNELERRORTEXT covers 4 to 7, CHANNELNAMETEXT 8 to 11, the analog GAIN_FB 12 to 15,
        /// GAINTEXT_FB 16 to 19 and the analog CHANNELTEMPERATUR_FB 20 to 23.
        /// </summary>
        private const uint DEVICENAME__DOLLAR___FB__AnalogSerialOutput__ = 0u;
        private const uint DEVICEERRORTEXT__DOLLAR___FB__AnalogSerialOutput__ = 1u;
        private const uint IP_TEXT__DOLLAR___FB__AnalogSerialOutput__ = 2u;
        private const uint DEBUG__DOLLAR___FB__AnalogSerialOutput__ = 3u;
        private const uint CHANNELERRORTEXT__DOLLAR___FB__AnalogSerialOutput__ = 4u;
        private const uint CHANNELNAMETEXT__DOLLAR___FB__AnalogSerialOutput__ = 8u;
        private const uint GAIN_FB__AnalogSerialOutput__ = 12u;
        private const uint GAINTEXT_FB__AnalogSerialOutput__ = 16u;
        private const uint CHANNELTEMPERATUR_FB__AnalogSerialOutput__ = 20u;
        /// <summary>
        /// Parameter indices start at 10 and run one per parameter through 17. They are the keys
        /// used when the parameters are added to m_ParameterList.
        /// </summary>
        private const uint ENABLE_CHANNELCONTROL__Parameter__ = 10u;
        private const uint ENABLE_LOAD_MONITORING__Parameter__ = 11u;
        private const uint ENABLE_INPUT_MONITORING__Parameter__ = 12u;
        private const uint ENABLE_KEEPALIVE__Parameter__ = 13u;
        private const uint ENABLE_LOGGING__Parameter__ = 14u;
        private const uint LOGGINGLEVEL__Parameter__ = 15u;
        private const uint IP_ADDRESS__Parameter__ = 16u;
        private const uint AMPLIFIER_MODEL__Parameter__ = 17u;

        /// <summary>
        /// Signal objects built in LogosSplusInitialize. Any use before that method has run would
        /// dereference null.
        /// </summary>
        private DigitalInput CONNECT;
        private DigitalInput POWER;
        /// <summary>
        /// The arrays are indexed 1 to 4. LogosSplusInitialize fills slot i + 1 for each loop index
        /// i from 0 to 3, and GetLastModifiedArrayIndex in the handlers returns that same one-based
        /// index.
        /// </summary>
        private InOutArray<DigitalInput> MUTE;
        private InOutArray<DigitalInput> INPUTMONANALOG;
        private InOutArray<DigitalInput> INPUTMONDANTE;
        private InOutArray<DigitalInput> LOADMON;
        /// <summary>
        /// Signed gain requests, read through ShortValue in GAIN_OnChange_4. Each change is rounded
        /// to a multiple of 5 before it is sent.
        /// </summary>
        private InOutArray<AnalogInput> GAIN;
        private DigitalOutput CONNECT_FB;
        private DigitalOutput ISCONNECTED_FB;
        private DigitalOutput GENERALERROR_FB;
        private DigitalOutput DEVICEERROR_FB;
        private DigitalOutput KEEPALIVE_FB;
        private DigitalOutput POWER_FB;
        private DigitalOutput POWEROK_FB;
        /// <summary>
        /// MUTE_FB is both the panel feedback and the only stored mute state. MUTE_OnPush_3 toggles
        /// it, and SP_ONCHANNELMUTEA to D overwrite it with what the device reports.
        /// </summary>
        private InOutArray<DigitalOutput> MUTE_FB;
        private InOutArray<DigitalOutput> CHANNELERROR_FB;
        private InOutArray<DigitalOutput> INPUTMONANALOG_FB;
        private InOutArray<DigitalOutput> INPUTMONDANTE_FB;
        private InOutArray<DigitalOutput> INPUTMONITORINGANALOGERR_FB;
        private InOutArray<DigitalOutput> INPUTMONITORINGDANTEERR_FB;
        private InOutArray<DigitalOutput> LOADMON_FB;
        private StringOutput DEVICENAME__DOLLAR___FB;
        private StringOutput DEVICEERRORTEXT__DOLLAR___FB;
        private StringOutput IP_TEXT__DOLLAR___FB;
        private StringOutput DEBUG__DOLLAR___FB;
        private InOutArray<StringOutput> CHANNELERRORTEXT__DOLLAR___FB;
        private InOutArray<StringOutput> CHANNELNAMETEXT__DOLLAR___FB;
        /// <summary>
        /// Holds the last gain as an unsigned word. A negative gain is stored in two's complement,
        /// so -20 appears as 65516.
        /// </summary>
        private InOutArray<AnalogOutput> GAIN_FB;
        private InOutArray<StringOutput> GAINTEXT_FB;
        private InOutArray<AnalogOutput> CHANNELTEMPERATUR_FB;
        /// <summary>
        /// These enable flags are tested in two places. FunctionMain uses them to decide which Init
        /// calls run, and PROCESS_ON_CONNECT_FB uses them to decide which Read and Monitor calls
        /// run on connect. Any nonzero value counts as enabled.
        /// </summary>
        private UShortParameter ENABLE_CHANNELCONTROL;
        private UShortParameter ENABLE_LOAD_MONITORING;
        private UShortParameter ENABLE_INPUT_MONITORING;
        private UShortParameter ENABLE_KEEPALIVE;
        private UShortParameter ENABLE_LOGGING;
        private UShortParameter LOGGINGLEVEL;
        /// <summary>
        /// IP address handed to DXCLIENT.IpAddress and echoed on IP_TEXT__DOLLAR___FB in
        /// FunctionMain.
        /// </summary>
        private StringParameter IP_ADDRESS;
        /// <summary>
        /// Passed unchanged to DXCLIENT.SetDeviceGuid in FunctionMain.
        /// </summary>
        private UIntParameter AMPLIFIER_MODEL;
        /// <summary>
        /// Upper bound of the per-channel loop in PROCESS_ON_CONNECT_FB. It is zero until
        /// FunctionMain sets it to 4, so a connect callback that ran before then would skip every
        /// channel.
        /// </summary>
        private ushort ENABLE_CHANNEL_NUMBER;
        /// <summary>
        /// Device client created in LogosSimplSharpInitialize. Every handler and FunctionMain
        /// dereference it without a null check.
        /// </summary>
        private ocaDxDevice DXCLIENT;
        /// <summary>
        /// Delegates built in LogosSplusInitialize and passed to CreateWait. Slot 0 drives the
        /// delayed reconnect and slot 1 clears the keepalive pulse.
        /// </summary>
        private SplusObject.WaitFunction __SPLS_TMPVAR__WAITLABEL_0___Callback;
        private SplusObject.WaitFunction __SPLS_TMPVAR__WAITLABEL_1___Callback;
        /// <summary>
        /// Holds no fields. It is only handed to the base class as NVRAM.
        /// </summary>
        private SplusNVRAM _SplusNVRAM;

        /// <summary>
        /// Rounds a gain toward zero to a multiple of 5 by integer division and re-multiplication.
        /// For example, 123 gives 24 steps and so 120, and -123 gives -24 steps and so -120,
        /// because C# division truncates toward zero.
        /// </summary>
        private short GRANULATE(SplusExecutionContext __context__, short VAL)
        {
            short STEPS = 0;

            __context__.SourceCodeLine = 196;
            // The remainder is dropped here. Values from -4 to 4 all become 0 steps.
            STEPS = (short)(VAL / 5);
            __context__.SourceCodeLine = 197;
            return (short)(STEPS * 5);
        }

        /// <summary>
        /// Shows a signed gain on channel CHAN, which runs from 1 to 4. FUNC chooses whether
        /// GAIN_FB is also written. Device callbacks pass 1, and GAIN_OnChange_4 passes 0 because
        /// it has already written GAIN_FB itself. GAINTEXT_FB always gets text with one decimal
        /// place, treating the value as tenths.
        /// </summary>
        private void PROCESS_GAIN_FB(SplusExecutionContext __context__, ushort CHAN, short GAIN_UNSCALED, ushort FUNC)
        {
            __context__.SourceCodeLine = 203;
            // Skipped when FUNC is 0, so a panel-driven change does not write GAIN_FB a second
            // time.
            if (Functions.TestForTrue(FUNC))
            {
                __context__.SourceCodeLine = 205;
                // The cast keeps the raw bit pattern of negative values rather than clamping them.
                GAIN_FB[CHAN].Value = (ushort)GAIN_UNSCALED;
            }

            __context__.SourceCodeLine = 208;
            // Negative values are made positive first so that both the integer part and the
            // remainder come out non-negative. The sign is added back as a literal "-".
            if (Functions.TestForTrue(Functions.BoolToInt(GAIN_UNSCALED < 0)))
            {
                __context__.SourceCodeLine = 210;
                // Multiplying by -1 flips the sign. For example, -125 becomes 125, which is then
                // shown as "-12.5 dB".
                GAIN_UNSCALED = (short)(GAIN_UNSCALED * Functions.ToSignedLongInteger(-1));
                __context__.SourceCodeLine = 211;
                // Integer part from Divide and tenths from Mod. For example, 7 after negation
                // gives 0 and 7, so the text is "-0.7 dB". The return stops the positive branch
                // below from also running.
                GAINTEXT_FB[CHAN].UpdateValue("-" + Functions.ItoA(Divide(GAIN_UNSCALED, 10)) + "." + Functions.ItoA(Mod(GAIN_UNSCALED, 10)) + " dB");
                return;
            }

            __context__.SourceCodeLine = 215;
            // Zero and positive values always get a "+". For example, 0 gives "+0.0 dB" and 35
            // gives "+3.5 dB".
            GAINTEXT_FB[CHAN].UpdateValue("+" + Functions.ItoA(Divide(GAIN_UNSCALED, 10)) + "." + Functions.ItoA(Mod(GAIN_UNSCALED, 10)) + " dB");
        }

        /// <summary>
        /// Handles a connection change reported by DXCLIENT. On connect it reads and starts
        /// monitoring the device objects and each enabled channel feature, then turns keepalive on.
        /// On disconnect it turns keepalive off and, while the user's connect request stands,
        /// schedules a reconnect.
        /// </summary>
        private void PROCESS_ON_CONNECT_FB(SplusExecutionContext __context__, ushort VAL)
        {
            __context__.SourceCodeLine = 224;
            // ISCONNECTED_FB is written first and then read back as the branch test, so the output
            // always matches the path taken.
            ISCONNECTED_FB.Value = VAL;

            __context__.SourceCodeLine = 226;
            if (Functions.TestForTrue(ISCONNECTED_FB.Value))
            {
                __context__.SourceCodeLine = 229;
                // Pauses before the first reads after the connection comes up.
                Functions.Delay(200);
                __context__.SourceCodeLine = 231;
                // Device-level objects are read and set to monitored before any channel-level
                // requests are sent.
                DXCLIENT.ReadDeviceObjects();
                __context__.SourceCodeLine = 232;
                DXCLIENT.MonitorDeviceObjects(1);

                __context__.SourceCodeLine = 235;
                // Channels run from 1 to ENABLE_CHANNEL_NUMBER inclusive, and each channel sends a
                // Read then a Monitor(…, 1) for every enabled group. The groups here must match
                // the Init calls in FunctionMain, which are gated by the same flags.
                for (ushort channel = 1; channel <= ENABLE_CHANNEL_NUMBER; channel++)
                {
                    __context__.SourceCodeLine = 237;
                    Print("Monitoring Enable   {0:d}\r\n", channel);

                    __context__.SourceCodeLine = 239;
                    // Channel control covers mute, gain, name, error, error text and amplifier
                    // temperature. Their answers arrive through the SP_ONCHANNEL… callbacks.
                    if (Functions.TestForTrue(ENABLE_CHANNELCONTROL.Value))
                    {
                        __context__.SourceCodeLine = 241;
                        DXCLIENT.ReadChannelMute(channel);
                        __context__.SourceCodeLine = 242;
                        DXCLIENT.MonitorChannelMute(channel, 1);
                        __context__.SourceCodeLine = 243;
                        DXCLIENT.ReadChannelGain(channel);
                        __context__.SourceCodeLine = 244;
                        DXCLIENT.MonitorChannelGain(channel, 1);
                        __context__.SourceCodeLine = 245;
                        DXCLIENT.ReadChannelName(channel);
                        __context__.SourceCodeLine = 246;
                        DXCLIENT.MonitorChannelName(channel, 1);
                        __context__.SourceCodeLine = 247;
                        DXCLIENT.ReadChannelError(channel);
                        __context__.SourceCodeLine = 248;
                        DXCLIENT.MonitorChannelError(channel, 1);
                        __context__.SourceCodeLine = 249;
                        DXCLIENT.ReadChannelErrorText(channel);
                        __context__.SourceCodeLine = 250;
                        DXCLIENT.MonitorChannelErrorText(channel, 1);
                        __context__.SourceCodeLine = 251;
                        DXCLIENT.ReadChannelAmpTemperatur(channel);
                        __context__.SourceCodeLine = 252;
                        DXCLIENT.MonitorChannelAmpTemperature(channel, 1);
                    }

                    __context__.SourceCodeLine = 254;
                    // Load monitoring state comes back through SP_ONENABLELOADMONA to D.
                    if (Functions.TestForTrue(ENABLE_LOAD_MONITORING.Value))
                    {
                        __context__.SourceCodeLine = 256;
                        DXCLIENT.ReadLoadMonitoring(channel);
                        __context__.SourceCodeLine = 257;
                        DXCLIENT.MonitorLoadMonitoring(channel, 1);
                    }

                    __context__.SourceCodeLine = 259;
                    // Input monitoring covers four objects per channel: the analog and
                    // INPUTMONDANTE enable states and their two error states. Each is read, then
                    // monitored.
                    if (Functions.TestForTrue(ENABLE_INPUT_MONITORING.Value))
                    {
                        __context__.SourceCodeLine = 262;
                        DXCLIENT.ReadInputMonitoringAnalog(channel);
                        __context__.SourceCodeLine = 263;
                        DXCLIENT.MonitorInputMonitoringAnalog(channel, 1);
                        __context__.SourceCodeLine = 265;
                        DXCLIENT.ReadInputMonitoringDante(channel);
                        __context__.SourceCodeLine = 266;
                        DXCLIENT.MonitorInputMonitoringDante(channel, 1);
                        __context__.SourceCodeLine = 269;
                        DXCLIENT.ReadInputMonitoringAnalogErr(channel);
                        __context__.SourceCodeLine = 270;
                        DXCLIENT.MonitorInputMonitoringAnalogErr(channel, 1);
                        __context__.SourceCodeLine = 272;
                        DXCLIENT.ReadInputMonitoringDanteErr(channel);
                        __context__.SourceCodeLine = 273;
                        DXCLIENT.MonitorInputMonitoringDanteErr(channel, 1);
                    }

                    __context__.SourceCodeLine = 235;
                }

                __context__.SourceCodeLine = 278;
                // Keepalive is started only after all monitoring requests for this connect have
                // been sent.
                if (Functions.TestForTrue(ENABLE_KEEPALIVE.Value))
                {
                    __context__.SourceCodeLine = 280;
                    DXCLIENT.KeepAlive(1);
                }

                __context__.SourceCodeLine = 282;
                Print("Monitoring on  \r\n");
                return;
            }

            __context__.SourceCodeLine = 288;
            // Disconnect path. Keepalive is stopped only if it was enabled.
            if (Functions.TestForTrue(ENABLE_KEEPALIVE.Value))
            {
                __context__.SourceCodeLine = 290;
                DXCLIENT.KeepAlive(0);
            }

            __context__.SourceCodeLine = 293;
            // CONNECT_FB stays high from a CONNECT push until its release, so a drop while the
            // user still wants a connection triggers a retry after the 500 wait. After a release,
            // CONNECT_FB is 0 and no retry is made.
            if (Functions.TestForTrue(CONNECT_FB.Value))
            {
                __context__.SourceCodeLine = 295;
                CreateWait("__SPLS_TMPVAR__WAITLABEL_0__", 500, __SPLS_TMPVAR__WAITLABEL_0___Callback);
            }
        }

        /// <summary>
        /// Runs when the 500 wait started by PROCESS_ON_CONNECT_FB expires. It asks DXCLIENT to
        /// connect again, so each failed attempt that reports a disconnect schedules the next one.
        /// </summary>
        public void __SPLS_TMPVAR__WAITLABEL_0___CallbackFn(object stateInfo)
        {
            try
            {
                Wait __LocalWait__ = (Wait)stateInfo;
                SplusExecutionContext __context__ = SplusThreadStartCode(__LocalWait__);
                // Removes this wait from the object's wait list before the work below runs.
                __LocalWait__.RemoveFromList();

                __context__.SourceCodeLine = 297;
                // Uses the same request a CONNECT push sends.
                DXCLIENT.TcpConnect(1);
                __context__.SourceCodeLine = 298;
                Print("Reconnecting on  \r\n");
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Mirrors a keepalive event onto KEEPALIVE_FB, then starts the 250 wait that drives it
        /// back to 0. Each event therefore shows as a pulse on the output rather than a steady
        /// level.
        /// </summary>
        private void PROCESS_KEEPALIVE(SplusExecutionContext __context__, ushort VAL)
        {
            __context__.SourceCodeLine = 308;
            KEEPALIVE_FB.Value = VAL;
            __context__.SourceCodeLine = 310;
            // The callback for this wait clears the output unconditionally, whatever VAL was.
            CreateWait("__SPLS_TMPVAR__WAITLABEL_1__", 250, __SPLS_TMPVAR__WAITLABEL_1___Callback);
        }

        /// <summary>
        /// Ends the keepalive pulse started in PROCESS_KEEPALIVE.
        /// </summary>
        public void __SPLS_TMPVAR__WAITLABEL_1___CallbackFn(object stateInfo)
        {
            try
            {
                Wait __LocalWait__ = (Wait)stateInfo;
                SplusExecutionContext __context__ = SplusThreadStartCode(__LocalWait__);
                __LocalWait__.RemoveFromList();

                __context__.SourceCodeLine = 312;
                KEEPALIVE_FB.Value = 0;
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Assigned to DXCLIENT.OnConnect in FunctionMain. There is no catch block, so an exception
        /// from PROCESS_ON_CONNECT_FB is not handled here.
        /// </summary>
        public void SP_ONCONNECT(ushort VAL)
        {
            try
            {
                // SP_ callbacks get their execution context from this call rather than from
                // SplusThreadStartCode, which the signal and wait handlers use.
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 320;
                PROCESS_ON_CONNECT_FB(__context__, VAL);
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Writes the device's power state over any value the POWER toggle left on POWER_FB.
        /// </summary>
        public void SP_ONPOWER(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 321;
                POWER_FB.Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// The device's general error flag and device error flag are copied unchanged to their
        /// outputs.
        /// </summary>
        public void SP_ONGENERROR(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 322;
                GENERALERROR_FB.Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONDEVERROR(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 323;
                DEVICEERROR_FB.Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Text callbacks receive a SimplSharpString and convert it with ToString before updating
        /// the serial output.
        /// </summary>
        public void SP_ONDEVERRORTEXT(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 324;
                DEVICEERRORTEXT__DOLLAR___FB.UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONAMPNAME(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 325;
                DEVICENAME__DOLLAR___FB.UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Gain callbacks A to D map to channels 1 to 4. They pass FUNC 1 so that both GAIN_FB and
        /// GAINTEXT_FB follow the device.
        /// </summary>
        public void SP_ONCHANNELGAINA(short VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 326;
                PROCESS_GAIN_FB(__context__, 1, VAL, 1);
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELGAINB(short VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 327;
                PROCESS_GAIN_FB(__context__, 2, VAL, 1);
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELGAINC(short VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 328;
                PROCESS_GAIN_FB(__context__, 3, VAL, 1);
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELGAIND(short VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 329;
                PROCESS_GAIN_FB(__context__, 4, VAL, 1);
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Mute callbacks A to D map to MUTE_FB slots 1 to 4 and replace whatever MUTE_OnPush_3 set
        /// optimistically.
        /// </summary>
        public void SP_ONCHANNELMUTEA(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 330;
                MUTE_FB[1].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELMUTEB(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 331;
                MUTE_FB[2].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELMUTEC(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 332;
                MUTE_FB[3].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELMUTED(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 333;
                MUTE_FB[4].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Channel name callbacks A to D fill CHANNELNAMETEXT slots 1 to 4.
        /// </summary>
        public void SP_ONCHANNELNAMEA(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 334;
                CHANNELNAMETEXT__DOLLAR___FB[1].UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELNAMEB(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 335;
                CHANNELNAMETEXT__DOLLAR___FB[2].UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELNAMEC(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 336;
                CHANNELNAMETEXT__DOLLAR___FB[3].UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELNAMED(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 337;
                CHANNELNAMETEXT__DOLLAR___FB[4].UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Channel error callbacks A to D set CHANNELERROR_FB slots 1 to 4.
        /// </summary>
        public void SP_ONCHANNELERRORA(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 338;
                CHANNELERROR_FB[1].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELERRORB(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 339;
                CHANNELERROR_FB[2].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELERRORC(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 340;
                CHANNELERROR_FB[3].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELERRORD(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 341;
                CHANNELERROR_FB[4].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Channel error text callbacks A to D fill CHANNELERRORTEXT slots 1 to 4.
        /// </summary>
        public void SP_ONCHANNELERRORTEXTA(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 342;
                CHANNELERRORTEXT__DOLLAR___FB[1].UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELERRORTEXTB(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 343;
                CHANNELERRORTEXT__DOLLAR___FB[2].UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELERRORTEXTC(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 344;
                CHANNELERRORTEXT__DOLLAR___FB[3].UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELERRORTEXTD(SimplSharpString DX_TEXT)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 345;
                CHANNELERRORTEXT__DOLLAR___FB[4].UpdateValue(DX_TEXT.ToString());
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Load monitoring callbacks A to D overwrite the LOADMON_FB state toggled by
        /// LOADMON_OnPush_7.
        /// </summary>
        public void SP_ONENABLELOADMONA(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 346;
                LOADMON_FB[1].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONENABLELOADMONB(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 347;
                LOADMON_FB[2].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONENABLELOADMONC(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 348;
                LOADMON_FB[3].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONENABLELOADMOND(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 349;
                LOADMON_FB[4].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Callbacks numbered 1 to 4 overwrite the INPUTMONANALOG_FB state toggled by
        /// INPUTMONANALOG_OnPush_5.
        /// </summary>
        public void SP_ONINPUTMONITORINGA1(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 351;
                INPUTMONANALOG_FB[1].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORINGA2(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 352;
                INPUTMONANALOG_FB[2].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORINGA3(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 353;
                INPUTMONANALOG_FB[3].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORINGA4(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 354;
                INPUTMONANALOG_FB[4].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Callbacks numbered 1 to 4 overwrite the INPUTMONDANTE_FB state toggled by
        /// INPUTMONDANTE_OnPush_6.
        /// </summary>
        public void SP_ONINPUTMONITORINGDANTE1(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 355;
                INPUTMONDANTE_FB[1].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORINGDANTE2(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 356;
                INPUTMONDANTE_FB[2].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORINGDANTE3(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 357;
                INPUTMONDANTE_FB[3].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORINGDANTE4(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 358;
                INPUTMONDANTE_FB[4].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONPOWEROK(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 361;
                POWEROK_FB.Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Analog input monitoring error callbacks 1 to 4 drive INPUTMONITORINGANALOGERR_FB. No
        /// input sets these outputs.
        /// </summary>
        public void SP_ONINPUTMONITORING_ANALOG_ERR_A1(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 363;
                INPUTMONITORINGANALOGERR_FB[1].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORING_ANALOG_ERR_A2(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 364;
                INPUTMONITORINGANALOGERR_FB[2].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORING_ANALOG_ERR_A3(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 365;
                INPUTMONITORINGANALOGERR_FB[3].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORING_ANALOG_ERR_A4(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 366;
                INPUTMONITORINGANALOGERR_FB[4].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// The INPUTMONDANTE error callbacks 1 to 4 drive INPUTMONITORINGDANTEERR_FB.
        /// </summary>
        public void SP_ONINPUTMONITORING_DANTE_ERR_DANTE1(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 367;
                INPUTMONITORINGDANTEERR_FB[1].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORING_DANTE_ERR_DANTE2(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 368;
                INPUTMONITORINGDANTEERR_FB[2].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORING_DANTE_ERR_DANTE3(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 369;
                INPUTMONITORINGDANTEERR_FB[3].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONINPUTMONITORING_DANTE_ERR_DANTE4(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 370;
                INPUTMONITORINGDANTEERR_FB[4].Value = VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Keepalive events from the connection go through PROCESS_KEEPALIVE, which turns each one
        /// into a timed pulse.
        /// </summary>
        public void SP_ONKEEPALIVE(ushort VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 374;
                PROCESS_KEEPALIVE(__context__, VAL);
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Temperatures arrive signed and are stored as the same 16 bits unsigned, so a negative
        /// reading such as -1 appears as 65535.
        /// </summary>
        public void SP_ONCHANNELTEMPERATURA(short VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 376;
                CHANNELTEMPERATUR_FB[1].Value = (ushort)VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELTEMPERATURB(short VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 377;
                CHANNELTEMPERATUR_FB[2].Value = (ushort)VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELTEMPERATURC(short VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 378;
                CHANNELTEMPERATUR_FB[3].Value = (ushort)VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        public void SP_ONCHANNELTEMPERATURD(short VAL)
        {
            try
            {
                SplusExecutionContext __context__ = SplusSimplSharpDelegateThreadStartCode();
                __context__.SourceCodeLine = 379;
                CHANNELTEMPERATUR_FB[4].Value = (ushort)VAL;
            }
            finally { ObjectFinallyHandler(); }
        }

        /// <summary>
        /// Records the user's request to stay connected in CONNECT_FB before asking DXCLIENT to
        /// connect. PROCESS_ON_CONNECT_FB reads that flag to decide whether to retry after a drop.
        /// </summary>
        private object CONNECT_OnPush_0(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);

                __context__.SourceCodeLine = 390;
                CONNECT_FB.Value = 1;
                __context__.SourceCodeLine = 391;
                DXCLIENT.TcpConnect(1);
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            // Signal handlers return this object, and any exception has already been passed to
            // ObjectCatchHandler.
            return this;
        }

        /// <summary>
        /// Clears CONNECT_FB before disconnecting. The disconnect callback that follows then finds
        /// it low and schedules no reconnect.
        /// </summary>
        private object CONNECT_OnRelease_1(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);

                __context__.SourceCodeLine = 396;
                CONNECT_FB.Value = 0;
                __context__.SourceCodeLine = 397;
                DXCLIENT.TcpConnect(0);
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }

        /// <summary>
        /// Each push flips POWER_FB and sends the flipped value. From 0, a push sends Power(1), and
        /// the next push sends Power(0). SP_ONPOWER later writes the device's actual state.
        /// </summary>
        private object POWER_OnPush_2(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);

                __context__.SourceCodeLine = 403;
                // XOR with 1 toggles between 0 and 1.
                POWER_FB.Value = (ushort)(POWER_FB.Value ^ 1);
                __context__.SourceCodeLine = 404;
                DXCLIENT.Power(POWER_FB.Value);
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }

        /// <summary>
        /// One handler serves all four MUTE inputs and finds the pressed channel by its array
        /// index.
        /// </summary>
        private object MUTE_OnPush_3(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                ushort CHAN = 0;

                __context__.SourceCodeLine = 411;
                // Returns 1 to 4 for MUTE[1] to MUTE[4], matching the MUTE_FB slots and the
                // channel numbers passed to DXCLIENT.
                CHAN = Functions.GetLastModifiedArrayIndex(__SignalEventArg__);
                __context__.SourceCodeLine = 413;
                // Toggles the stored feedback for this channel. The device's answer arrives later
                // through SP_ONCHANNELMUTEA to D.
                MUTE_FB[CHAN].Value = (ushort)(MUTE_FB[CHAN].Value ^ 1);
                __context__.SourceCodeLine = 414;
                DXCLIENT.SetChannelMute(CHAN, MUTE_FB[CHAN].Value);
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }

        /// <summary>
        /// Rounds the requested gain for one channel to a multiple of 5, shows it immediately on
        /// GAIN_FB and GAINTEXT_FB, and sends it to the device.
        /// </summary>
        private object GAIN_OnChange_4(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                ushort CHAN = 0;
                ushort GRANULATED_GAIN = 0;

                __context__.SourceCodeLine = 421;
                // One-based channel index of the GAIN input that changed.
                CHAN = Functions.GetLastModifiedArrayIndex(__SignalEventArg__);
                __context__.SourceCodeLine = 423;
                // The signed request is rounded and then held as unsigned. For example, a request
                // of -37 becomes -35, stored as 65501.
                GRANULATED_GAIN = (ushort)GRANULATE(__context__, GAIN[CHAN].ShortValue);
                __context__.SourceCodeLine = 425;
                // Written here, so the following call passes FUNC 0 and only refreshes the text.
                GAIN_FB[CHAN].Value = GRANULATED_GAIN;
                __context__.SourceCodeLine = 427;
                // Casting back to short restores the sign, so -35 is shown as "-3.5 dB".
                PROCESS_GAIN_FB(__context__, CHAN, (short)GRANULATED_GAIN, 0);
                __context__.SourceCodeLine = 429;
                // The device receives the rounded value, not the raw input.
                DXCLIENT.SetChannelGain(CHAN, (short)GRANULATED_GAIN);
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }

        /// <summary>
        /// Toggles analog input monitoring for the pressed channel and sends the new state.
        /// SP_ONINPUTMONITORINGA1 to A4 overwrite it with the device's answer.
        /// </summary>
        private object INPUTMONANALOG_OnPush_5(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                ushort CHAN = 0;

                __context__.SourceCodeLine = 436;
                CHAN = Functions.GetLastModifiedArrayIndex(__SignalEventArg__);
                __context__.SourceCodeLine = 438;
                INPUTMONANALOG_FB[CHAN].Value = (ushort)(INPUTMONANALOG_FB[CHAN].Value ^ 1);
                __context__.SourceCodeLine = 439;
                DXCLIENT.EnableInputMonitoringA(CHAN, INPUTMONANALOG_FB[CHAN].Value);
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }

        /// <summary>
        /// Toggles INPUTMONDANTE monitoring for the pressed channel in the same way as the analog
        /// handler.
        /// </summary>
        private object INPUTMONDANTE_OnPush_6(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                ushort CHAN = 0;

                __context__.SourceCodeLine = 445;
                CHAN = Functions.GetLastModifiedArrayIndex(__SignalEventArg__);
                __context__.SourceCodeLine = 447;
                INPUTMONDANTE_FB[CHAN].Value = (ushort)(INPUTMONDANTE_FB[CHAN].Value ^ 1);
                __context__.SourceCodeLine = 448;
                DXCLIENT.EnableInputMonitoringDante(CHAN, INPUTMONDANTE_FB[CHAN].Value);
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }

        /// <summary>
        /// Toggles load monitoring for the pressed channel and sends the new state with
        /// EnableLoadMon.
        /// </summary>
        private object LOADMON_OnPush_7(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                ushort CHAN = 0;

                __context__.SourceCodeLine = 455;
                CHAN = Functions.GetLastModifiedArrayIndex(__SignalEventArg__);
                __context__.SourceCodeLine = 457;
                LOADMON_FB[CHAN].Value = (ushort)(LOADMON_FB[CHAN].Value ^ 1);
                __context__.SourceCodeLine = 458;
                DXCLIENT.EnableLoadMon(CHAN, LOADMON_FB[CHAN].Value);
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(__SignalEventArg__); }
            return this;
        }

        /// <summary>
        /// Runs once at startup. It fixes the channel count, configures DXCLIENT from the
        /// parameters, assigns every SP_ callback, initialises the client and then initialises only
        /// the enabled object groups. It does not connect: a connection starts only when CONNECT is
        /// pushed.
        /// </summary>
        public override object FunctionMain(object __obj__)
        {
            try
            {
                SplusExecutionContext __context__ = SplusFunctionMainStartCode();

                __context__.SourceCodeLine = 465;
                // Parameters and signals are used below, so this waits until initialisation has
                // completed.
                WaitForInitializationComplete();
                __context__.SourceCodeLine = 467;
                // Four matches the size of every signal array and the A to D and 1 to 4 callback
                // sets.
                ENABLE_CHANNEL_NUMBER = 4;
                __context__.SourceCodeLine = 469;
                DXCLIENT.SetDeviceGuid(AMPLIFIER_MODEL.Value);
                __context__.SourceCodeLine = 471;
                DXCLIENT.IpAddress = IP_ADDRESS.ToString();
                __context__.SourceCodeLine = 472;
                // Echoes the configured IP parameter to the panel unchanged.
                IP_TEXT__DOLLAR___FB.UpdateValue(IP_ADDRESS);

                __context__.SourceCodeLine = 474;
                // The log level is applied only when logging is enabled.
                if (Functions.TestForTrue(ENABLE_LOGGING.Value))
                {
                    __context__.SourceCodeLine = 476;
                    DXCLIENT.LoggerEnable();
                    __context__.SourceCodeLine = 477;
                    DXCLIENT.LoggerSetLogLevel(LOGGINGLEVEL.Value);
                }

                __context__.SourceCodeLine = 481;
                // Each DXCLIENT event is bound to the SP_ method for its channel: suffix A to D or
                // 1 to 4 selects slot 1 to 4. The whole set is assigned before initialize() and
                // the Init calls below.
                DXCLIENT.OnConnect = new ocaDxConnection.signature_OnConnect(SP_ONCONNECT);
                __context__.SourceCodeLine = 482;
                DXCLIENT.OnPower = new ocaDxDevice.signature_OnPower(SP_ONPOWER);
                __context__.SourceCodeLine = 483;
                DXCLIENT.OnGenError = new ocaDxDevice.signature_OnGenError(SP_ONGENERROR);
                __context__.SourceCodeLine = 484;
                DXCLIENT.OnDevError = new ocaDxDevice.signature_OnDevError(SP_ONDEVERROR);
                __context__.SourceCodeLine = 485;
                DXCLIENT.OnDevErrorText = new ocaDxDevice.signature_OnDevErrorText(SP_ONDEVERRORTEXT);
                __context__.SourceCodeLine = 486;
                DXCLIENT.OnAmpName = new ocaDxDevice.signature_OnAmpName(SP_ONAMPNAME);
                __context__.SourceCodeLine = 487;
                DXCLIENT.OnChannelGainA = new ocaDxDevice.signature_OnChannelGain(SP_ONCHANNELGAINA);
                __context__.SourceCodeLine = 488;
                DXCLIENT.OnChannelGainB = new ocaDxDevice.signature_OnChannelGain(SP_ONCHANNELGAINB);
                __context__.SourceCodeLine = 489;
                DXCLIENT.OnChannelGainC = new ocaDxDevice.signature_OnChannelGain(SP_ONCHANNELGAINC);
                __context__.SourceCodeLine = 490;
                DXCLIENT.OnChannelGainD = new ocaDxDevice.signature_OnChannelGain(SP_ONCHANNELGAIND);
                __context__.SourceCodeLine = 491;
                DXCLIENT.OnChannelMuteA = new ocaDxDevice.signature_OnChannelMute(SP_ONCHANNELMUTEA);
                __context__.SourceCodeLine = 492;
                DXCLIENT.OnChannelMuteB = new ocaDxDevice.signature_OnChannelMute(SP_ONCHANNELMUTEB);
                __context__.SourceCodeLine = 493;
                DXCLIENT.OnChannelMuteC = new ocaDxDevice.signature_OnChannelMute(SP_ONCHANNELMUTEC);
                __context__.SourceCodeLine = 494;
                DXCLIENT.OnChannelMuteD = new ocaDxDevice.signature_OnChannelMute(SP_ONCHANNELMUTED);
                __context__.SourceCodeLine = 495;
                DXCLIENT.OnChannelNameA = new ocaDxDevice.signature_OnChannelName(SP_ONCHANNELNAMEA);
                __context__.SourceCodeLine = 496;
                DXCLIENT.OnChannelNameB = new ocaDxDevice.signature_OnChannelName(SP_ONCHANNELNAMEB);
                __context__.SourceCodeLine = 497;
                DXCLIENT.OnChannelNameC = new ocaDxDevice.signature_OnChannelName(SP_ONCHANNELNAMEC);
                __context__.SourceCodeLine = 498;
                DXCLIENT.OnChannelNameD = new ocaDxDevice.signature_OnChannelName(SP_ONCHANNELNAMED);
                __context__.SourceCodeLine = 499;
                DXCLIENT.OnChannelErrorA = new ocaDxDevice.signature_OnChannelError(SP_ONCHANNELERRORA);
                __context__.SourceCodeLine = 500;
                DXCLIENT.OnChannelErrorB = new ocaDxDevice.signature_OnChannelError(SP_ONCHANNELERRORB);
                __context__.SourceCodeLine = 501;
                DXCLIENT.OnChannelErrorC = new ocaDxDevice.signature_OnChannelError(SP_ONCHANNELERRORC);
                __context__.SourceCodeLine = 502;
                DXCLIENT.OnChannelErrorD = new ocaDxDevice.signature_OnChannelError(SP_ONCHANNELERRORD);
                __context__.SourceCodeLine = 503;
                DXCLIENT.OnChannelErrorTextA = new ocaDxDevice.signature_OnChannelErrorText(SP_ONCHANNELERRORTEXTA);
                __context__.SourceCodeLine = 504;
                DXCLIENT.OnChannelErrorTextB = new ocaDxDevice.signature_OnChannelErrorText(SP_ONCHANNELERRORTEXTB);
                __context__.SourceCodeLine = 505;
                DXCLIENT.OnChannelErrorTextC = new ocaDxDevice.signature_OnChannelErrorText(SP_ONCHANNELERRORTEXTC);
                __context__.SourceCodeLine = 506;
                DXCLIENT.OnChannelErrorTextD = new ocaDxDevice.signature_OnChannelErrorText(SP_ONCHANNELERRORTEXTD);
                __context__.SourceCodeLine = 507;
                DXCLIENT.OnEnableLoadMonA = new ocaDxDevice.signature_OnEnableLoadMon(SP_ONENABLELOADMONA);
                __context__.SourceCodeLine = 508;
                DXCLIENT.OnEnableLoadMonB = new ocaDxDevice.signature_OnEnableLoadMon(SP_ONENABLELOADMONB);
                __context__.SourceCodeLine = 509;
                DXCLIENT.OnEnableLoadMonC = new ocaDxDevice.signature_OnEnableLoadMon(SP_ONENABLELOADMONC);
                __context__.SourceCodeLine = 510;
                DXCLIENT.OnEnableLoadMonD = new ocaDxDevice.signature_OnEnableLoadMon(SP_ONENABLELOADMOND);
                __context__.SourceCodeLine = 511;
                DXCLIENT.OnInputMonitoringA1 = new ocaDxDevice.signature_OnInputMonitoringA(SP_ONINPUTMONITORINGA1);
                __context__.SourceCodeLine = 512;
                DXCLIENT.OnInputMonitoringA2 = new ocaDxDevice.signature_OnInputMonitoringA(SP_ONINPUTMONITORINGA2);
                __context__.SourceCodeLine = 513;
                DXCLIENT.OnInputMonitoringA3 = new ocaDxDevice.signature_OnInputMonitoringA(SP_ONINPUTMONITORINGA3);
                __context__.SourceCodeLine = 514;
                DXCLIENT.OnInputMonitoringA4 = new ocaDxDevice.signature_OnInputMonitoringA(SP_ONINPUTMONITORINGA4);
                __context__.SourceCodeLine = 515;
                DXCLIENT.OnInputMonitoringDante1 = new ocaDxDevice.signature_OnInputMonitoringDante(SP_ONINPUTMONITORINGDANTE1);
                __context__.SourceCodeLine = 516;
                DXCLIENT.OnInputMonitoringDante2 = new ocaDxDevice.signature_OnInputMonitoringDante(SP_ONINPUTMONITORINGDANTE2);
                __context__.SourceCodeLine = 517;
                DXCLIENT.OnInputMonitoringDante3 = new ocaDxDevice.signature_OnInputMonitoringDante(SP_ONINPUTMONITORINGDANTE3);
                __context__.SourceCodeLine = 518;
                DXCLIENT.OnInputMonitoringDante4 = new ocaDxDevice.signature_OnInputMonitoringDante(SP_ONINPUTMONITORINGDANTE4);
                __context__.SourceCodeLine = 521;
                DXCLIENT.OnPowerOk = new ocaDxDevice.signature_OnPowerOk(SP_ONPOWEROK);
                __context__.SourceCodeLine = 522;
                DXCLIENT.OnInputMonitoring_Analog_Err_A1 = new ocaDxDevice.signatur_OnInputMonitoring_Analog_Err(SP_ONINPUTMONITORING_ANALOG_ERR_A1);
                __context__.SourceCodeLine = 523;
                DXCLIENT.OnInputMonitoring_Analog_Err_A2 = new ocaDxDevice.signatur_OnInputMonitoring_Analog_Err(SP_ONINPUTMONITORING_ANALOG_ERR_A2);
                __context__.SourceCodeLine = 524;
                DXCLIENT.OnInputMonitoring_Analog_Err_A3 = new ocaDxDevice.signatur_OnInputMonitoring_Analog_Err(SP_ONINPUTMONITORING_ANALOG_ERR_A3);
                __context__.SourceCodeLine = 525;
                DXCLIENT.OnInputMonitoring_Analog_Err_A4 = new ocaDxDevice.signatur_OnInputMonitoring_Analog_Err(SP_ONINPUTMONITORING_ANALOG_ERR_A4);
                __context__.SourceCodeLine = 526;
                DXCLIENT.OnInputMonitoring_Dante_Err_Dante1 = new ocaDxDevice.signatur_OnInputMonitoring_Dante_Err(SP_ONINPUTMONITORING_DANTE_ERR_DANTE1);
                __context__.SourceCodeLine = 527;
                DXCLIENT.OnInputMonitoring_Dante_Err_Dante2 = new ocaDxDevice.signatur_OnInputMonitoring_Dante_Err(SP_ONINPUTMONITORING_DANTE_ERR_DANTE2);
                __context__.SourceCodeLine = 528;
                DXCLIENT.OnInputMonitoring_Dante_Err_Dante3 = new ocaDxDevice.signatur_OnInputMonitoring_Dante_Err(SP_ONINPUTMONITORING_DANTE_ERR_DANTE3);
                __context__.SourceCodeLine = 529;
                DXCLIENT.OnInputMonitoring_Dante_Err_Dante4 = new ocaDxDevice.signatur_OnInputMonitoring_Dante_Err(SP_ONINPUTMONITORING_DANTE_ERR_DANTE4);
                __context__.SourceCodeLine = 531;
                // Keepalive events are the only ones routed through a helper with a timed wait,
                // via SP_ONKEEPALIVE.
                DXCLIENT.OnKeepAllive = new ocaDxConnection.signatur_OnKeepAllive(SP_ONKEEPALIVE);
                __context__.SourceCodeLine = 532;
                DXCLIENT.OnChannelTemperaturA = new ocaDxDevice.signatur_OnChannelTemperatur(SP_ONCHANNELTEMPERATURA);
                __context__.SourceCodeLine = 533;
                DXCLIENT.OnChannelTemperaturB = new ocaDxDevice.signatur_OnChannelTemperatur(SP_ONCHANNELTEMPERATURB);
                __context__.SourceCodeLine = 534;
                DXCLIENT.OnChannelTemperaturC = new ocaDxDevice.signatur_OnChannelTemperatur(SP_ONCHANNELTEMPERATURC);
                __context__.SourceCodeLine = 535;
                DXCLIENT.OnChannelTemperaturD = new ocaDxDevice.signatur_OnChannelTemperatur(SP_ONCHANNELTEMPERATURD);

                __context__.SourceCodeLine = 537;
                // initialize() runs before InitDeviceObjects and before every group-specific Init
                // call.
                DXCLIENT.initialize();
                __context__.SourceCodeLine = 539;
                // Device-level objects are set up whatever the flags are. PROCESS_ON_CONNECT_FB
                // likewise always reads and monitors them.
                DXCLIENT.InitDeviceObjects();

                __context__.SourceCodeLine = 543;
                // Six channel groups are initialised here, and the connect path reads and monitors
                // the same six when this flag is set.
                if (Functions.TestForTrue(ENABLE_CHANNELCONTROL.Value))
                {
                    __context__.SourceCodeLine = 545;
                    DXCLIENT.InitChannelMutes();
                    __context__.SourceCodeLine = 546;
                    DXCLIENT.InitChannelGains();
                    __context__.SourceCodeLine = 547;
                    DXCLIENT.InitChannelNames();
                    __context__.SourceCodeLine = 548;
                    DXCLIENT.InitChannelErrors();
                    __context__.SourceCodeLine = 549;
                    DXCLIENT.InitChannelErrorTexts();
                    __context__.SourceCodeLine = 550;
                    DXCLIENT.InitChannelAmpTemperatures();
                }

                __context__.SourceCodeLine = 553;
                // Paired with the ReadLoadMonitoring and MonitorLoadMonitoring calls made on
                // connect.
                if (Functions.TestForTrue(ENABLE_LOAD_MONITORING.Value))
                {
                    __context__.SourceCodeLine = 555;
                    DXCLIENT.InitLoadMonitoring();
                }

                __context__.SourceCodeLine = 558;
                // Initialises both input monitoring kinds. The connect path additionally reads and
                // monitors their error states.
                if (Functions.TestForTrue(ENABLE_INPUT_MONITORING.Value))
                {
                    __context__.SourceCodeLine = 560;
                    DXCLIENT.InitInputMonitoringAnalogs();
                    __context__.SourceCodeLine = 561;
                    DXCLIENT.InitInputMonitoringDantes();
                }
            }
            catch (Exception e) { ObjectCatchHandler(e); }
            finally { ObjectFinallyHandler(); }
            return __obj__;
        }

        /// <summary>
        /// Creates every signal and parameter object, registers each in its base-class list under
        /// the index constants, creates the two wait delegates and attaches the signal handlers.
        /// The handlers dereference these objects, so the objects must exist before any event
        /// arrives.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            // Socket helper for this instance, whose ResolveHostName is installed as the host name
            // resolver for the initial parameters.
            SocketInfo __socketinfo__ = new SocketInfo(1, this);
            InitialParametersClass.ResolveHostName = new InitialParametersClass.ResolveHostNameFunctionDelegate(__socketinfo__.ResolveHostName);
            _SplusNVRAM = new SplusNVRAM(this);

            CONNECT = new DigitalInput(CONNECT__DigitalInput__, this);
            m_DigitalInputList.Add(CONNECT__DigitalInput__, CONNECT);

            POWER = new DigitalInput(POWER__DigitalInput__, this);
            m_DigitalInputList.Add(POWER__DigitalInput__, POWER);

            // Each input array is sized 4, and loop index i fills slot i + 1 with signal number
            // base + i. The second constructor argument passes the array's base index.
            MUTE = new InOutArray<DigitalInput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                MUTE[i + 1] = new DigitalInput(MUTE__DigitalInput__ + i, MUTE__DigitalInput__, this);
                m_DigitalInputList.Add(MUTE__DigitalInput__ + i, MUTE[i + 1]);
            }

            INPUTMONANALOG = new InOutArray<DigitalInput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                INPUTMONANALOG[i + 1] = new DigitalInput(INPUTMONANALOG__DigitalInput__ + i, INPUTMONANALOG__DigitalInput__, this);
                m_DigitalInputList.Add(INPUTMONANALOG__DigitalInput__ + i, INPUTMONANALOG[i + 1]);
            }

            INPUTMONDANTE = new InOutArray<DigitalInput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                INPUTMONDANTE[i + 1] = new DigitalInput(INPUTMONDANTE__DigitalInput__ + i, INPUTMONDANTE__DigitalInput__, this);
                m_DigitalInputList.Add(INPUTMONDANTE__DigitalInput__ + i, INPUTMONDANTE[i + 1]);
            }

            LOADMON = new InOutArray<DigitalInput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                LOADMON[i + 1] = new DigitalInput(LOADMON__DigitalInput__ + i, LOADMON__DigitalInput__, this);
                m_DigitalInputList.Add(LOADMON__DigitalInput__ + i, LOADMON[i + 1]);
            }

            CONNECT_FB = new DigitalOutput(CONNECT_FB__DigitalOutput__, this);
            m_DigitalOutputList.Add(CONNECT_FB__DigitalOutput__, CONNECT_FB);

            ISCONNECTED_FB = new DigitalOutput(ISCONNECTED_FB__DigitalOutput__, this);
            m_DigitalOutputList.Add(ISCONNECTED_FB__DigitalOutput__, ISCONNECTED_FB);

            GENERALERROR_FB = new DigitalOutput(GENERALERROR_FB__DigitalOutput__, this);
            m_DigitalOutputList.Add(GENERALERROR_FB__DigitalOutput__, GENERALERROR_FB);

            DEVICEERROR_FB = new DigitalOutput(DEVICEERROR_FB__DigitalOutput__, this);
            m_DigitalOutputList.Add(DEVICEERROR_FB__DigitalOutput__, DEVICEERROR_FB);

            KEEPALIVE_FB = new DigitalOutput(KEEPALIVE_FB__DigitalOutput__, this);
            m_DigitalOutputList.Add(KEEPALIVE_FB__DigitalOutput__, KEEPALIVE_FB);

            POWER_FB = new DigitalOutput(POWER_FB__DigitalOutput__, this);
            m_DigitalOutputList.Add(POWER_FB__DigitalOutput__, POWER_FB);

            POWEROK_FB = new DigitalOutput(POWEROK_FB__DigitalOutput__, this);
            m_DigitalOutputList.Add(POWEROK_FB__DigitalOutput__, POWEROK_FB);

            MUTE_FB = new InOutArray<DigitalOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                // Output array elements are constructed with only their own index, unlike input
                // array elements, which also receive the base.
                MUTE_FB[i + 1] = new DigitalOutput(MUTE_FB__DigitalOutput__ + i, this);
                m_DigitalOutputList.Add(MUTE_FB__DigitalOutput__ + i, MUTE_FB[i + 1]);
            }

            CHANNELERROR_FB = new InOutArray<DigitalOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                CHANNELERROR_FB[i + 1] = new DigitalOutput(CHANNELERROR_FB__DigitalOutput__ + i, this);
                m_DigitalOutputList.Add(CHANNELERROR_FB__DigitalOutput__ + i, CHANNELERROR_FB[i + 1]);
            }

            INPUTMONANALOG_FB = new InOutArray<DigitalOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                INPUTMONANALOG_FB[i + 1] = new DigitalOutput(INPUTMONANALOG_FB__DigitalOutput__ + i, this);
                m_DigitalOutputList.Add(INPUTMONANALOG_FB__DigitalOutput__ + i, INPUTMONANALOG_FB[i + 1]);
            }

            INPUTMONDANTE_FB = new InOutArray<DigitalOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                INPUTMONDANTE_FB[i + 1] = new DigitalOutput(INPUTMONDANTE_FB__DigitalOutput__ + i, this);
                m_DigitalOutputList.Add(INPUTMONDANTE_FB__DigitalOutput__ + i, INPUTMONDANTE_FB[i + 1]);
            }

            INPUTMONITORINGANALOGERR_FB = new InOutArray<DigitalOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                INPUTMONITORINGANALOGERR_FB[i + 1] = new DigitalOutput(INPUTMONITORINGANALOGERR_FB__DigitalOutput__ + i, this);
                m_DigitalOutputList.Add(INPUTMONITORINGANALOGERR_FB__DigitalOutput__ + i, INPUTMONITORINGANALOGERR_FB[i + 1]);
            }

            INPUTMONITORINGDANTEERR_FB = new InOutArray<DigitalOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                INPUTMONITORINGDANTEERR_FB[i + 1] = new DigitalOutput(INPUTMONITORINGDANTEERR_FB__DigitalOutput__ + i, this);
                m_DigitalOutputList.Add(INPUTMONITORINGDANTEERR_FB__DigitalOutput__ + i, INPUTMONITORINGDANTEERR_FB[i + 1]);
            }

            LOADMON_FB = new InOutArray<DigitalOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                LOADMON_FB[i + 1] = new DigitalOutput(LOADMON_FB__DigitalOutput__ + i, this);
                m_DigitalOutputList.Add(LOADMON_FB__DigitalOutput__ + i, LOADMON_FB[i + 1]);
            }

            // The analog inputs use the GAIN base 0, so their indices 0 to 3 sit in the analog
            // input list, which is separate from the output numbering.
            GAIN = new InOutArray<AnalogInput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                GAIN[i + 1] = new AnalogInput(GAIN__AnalogSerialInput__ + i, GAIN__AnalogSerialInput__, this);
                m_AnalogInputList.Add(GAIN__AnalogSerialInput__ + i, GAIN[i + 1]);
            }

            // GAIN_FB and CHANNELTEMPERATUR_FB go into m_AnalogOutputList, yet their indices 12 to
            // 15 and 20 to 23 fall between the string outputs' indices.
            GAIN_FB = new InOutArray<AnalogOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                GAIN_FB[i + 1] = new AnalogOutput(GAIN_FB__AnalogSerialOutput__ + i, this);
                m_AnalogOutputList.Add(GAIN_FB__AnalogSerialOutput__ + i, GAIN_FB[i + 1]);
            }

            CHANNELTEMPERATUR_FB = new InOutArray<AnalogOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                CHANNELTEMPERATUR_FB[i + 1] = new AnalogOutput(CHANNELTEMPERATUR_FB__AnalogSerialOutput__ + i, this);
                m_AnalogOutputList.Add(CHANNELTEMPERATUR_FB__AnalogSerialOutput__ + i, CHANNELTEMPERATUR_FB[i + 1]);
            }

            DEVICENAME__DOLLAR___FB = new StringOutput(DEVICENAME__DOLLAR___FB__AnalogSerialOutput__, this);
            m_StringOutputList.Add(DEVICENAME__DOLLAR___FB__AnalogSerialOutput__, DEVICENAME__DOLLAR___FB);

            DEVICEERRORTEXT__DOLLAR___FB = new StringOutput(DEVICEERRORTEXT__DOLLAR___FB__AnalogSerialOutput__, this);
            m_StringOutputList.Add(DEVICEERRORTEXT__DOLLAR___FB__AnalogSerialOutput__, DEVICEERRORTEXT__DOLLAR___FB);

            IP_TEXT__DOLLAR___FB = new StringOutput(IP_TEXT__DOLLAR___FB__AnalogSerialOutput__, this);
            m_StringOutputList.Add(IP_TEXT__DOLLAR___FB__AnalogSerialOutput__, IP_TEXT__DOLLAR___FB);

            DEBUG__DOLLAR___FB = new StringOutput(DEBUG__DOLLAR___FB__AnalogSerialOutput__, this);
            m_StringOutputList.Add(DEBUG__DOLLAR___FB__AnalogSerialOutput__, DEBUG__DOLLAR___FB);

            CHANNELERRORTEXT__DOLLAR___FB = new InOutArray<StringOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                CHANNELERRORTEXT__DOLLAR___FB[i + 1] = new StringOutput(CHANNELERRORTEXT__DOLLAR___FB__AnalogSerialOutput__ + i, this);
                m_StringOutputList.Add(CHANNELERRORTEXT__DOLLAR___FB__AnalogSerialOutput__ + i, CHANNELERRORTEXT__DOLLAR___FB[i + 1]);
            }

            CHANNELNAMETEXT__DOLLAR___FB = new InOutArray<StringOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                CHANNELNAMETEXT__DOLLAR___FB[i + 1] = new StringOutput(CHANNELNAMETEXT__DOLLAR___FB__AnalogSerialOutput__ + i, this);
                m_StringOutputList.Add(CHANNELNAMETEXT__DOLLAR___FB__AnalogSerialOutput__ + i, CHANNELNAMETEXT__DOLLAR___FB[i + 1]);
            }

            GAINTEXT_FB = new InOutArray<StringOutput>(4, this);
            for (uint i = 0; i < 4; i++)
            {
                GAINTEXT_FB[i + 1] = new StringOutput(GAINTEXT_FB__AnalogSerialOutput__ + i, this);
                m_StringOutputList.Add(GAINTEXT_FB__AnalogSerialOutput__ + i, GAINTEXT_FB[i + 1]);
            }

            // Parameters are registered under indices 10 to 17. AMPLIFIER_MODEL is an unsigned int
            // and IP_ADDRESS a string. The rest are unsigned short flags or levels.
            ENABLE_CHANNELCONTROL = new UShortParameter(ENABLE_CHANNELCONTROL__Parameter__, this);
            m_ParameterList.Add(ENABLE_CHANNELCONTROL__Parameter__, ENABLE_CHANNELCONTROL);

            ENABLE_LOAD_MONITORING = new UShortParameter(ENABLE_LOAD_MONITORING__Parameter__, this);
            m_ParameterList.Add(ENABLE_LOAD_MONITORING__Parameter__, ENABLE_LOAD_MONITORING);

            ENABLE_INPUT_MONITORING = new UShortParameter(ENABLE_INPUT_MONITORING__Parameter__, this);
            m_ParameterList.Add(ENABLE_INPUT_MONITORING__Parameter__, ENABLE_INPUT_MONITORING);

            ENABLE_KEEPALIVE = new UShortParameter(ENABLE_KEEPALIVE__Parameter__, this);
            m_ParameterList.Add(ENABLE_KEEPALIVE__Parameter__, ENABLE_KEEPALIVE);

            ENABLE_LOGGING = new UShortParameter(ENABLE_LOGGING__Parameter__, this);
            m_ParameterList.Add(ENABLE_LOGGING__Parameter__, ENABLE_LOGGING);

            LOGGINGLEVEL = new UShortParameter(LOGGINGLEVEL__Parameter__, this);
            m_ParameterList.Add(LOGGINGLEVEL__Parameter__, LOGGINGLEVEL);

            AMPLIFIER_MODEL = new UIntParameter(AMPLIFIER_MODEL__Parameter__, this);
            m_ParameterList.Add(AMPLIFIER_MODEL__Parameter__, AMPLIFIER_MODEL);

            IP_ADDRESS = new StringParameter(IP_ADDRESS__Parameter__, this);
            m_ParameterList.Add(IP_ADDRESS__Parameter__, IP_ADDRESS);

            // These delegates must exist before PROCESS_ON_CONNECT_FB or PROCESS_KEEPALIVE call
            // CreateWait with them.
            __SPLS_TMPVAR__WAITLABEL_0___Callback = new WaitFunction(__SPLS_TMPVAR__WAITLABEL_0___CallbackFn);
            __SPLS_TMPVAR__WAITLABEL_1___Callback = new WaitFunction(__SPLS_TMPVAR__WAITLABEL_1___CallbackFn);

            // CONNECT has separate push and release handlers, and the release clears the reconnect
            // flag. POWER reacts only to push, so each press toggles.
            CONNECT.OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(CONNECT_OnPush_0), false));
            CONNECT.OnDigitalRelease.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(CONNECT_OnRelease_1), false));
            POWER.OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(POWER_OnPush_2), false));

            // The same handler is added to all four elements of an array. The handler tells
            // channels apart with GetLastModifiedArrayIndex.
            for (uint i = 0; i < 4; i++)
            {
                MUTE[i + 1].OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(MUTE_OnPush_3), false));
            }

            for (uint i = 0; i < 4; i++)
            {
                // Gain reacts to any analog change, whereas the other arrays react only to a
                // digital push.
                GAIN[i + 1].OnAnalogChange.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(GAIN_OnChange_4), false));
            }

            for (uint i = 0; i < 4; i++)
            {
                INPUTMONANALOG[i + 1].OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(INPUTMONANALOG_OnPush_5), false));
            }

            for (uint i = 0; i < 4; i++)
            {
                INPUTMONDANTE[i + 1].OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(INPUTMONDANTE_OnPush_6), false));
            }

            for (uint i = 0; i < 4; i++)
            {
                LOADMON[i + 1].OnDigitalPush.Add(new InputChangeHandlerWrapper(new Amib.Threading.Internal.SmartThreadSPLUSGLobalEventHandler(LOADMON_OnPush_7), false));
            }

            // Populates the attribute list of the empty NVRAM structure and then installs it as
            // the module's NVRAM.
            _SplusNVRAM.PopulateCustomAttributeList(true);

            NVRAM = _SplusNVRAM;
        }

        /// <summary>
        /// The only place DXCLIENT is created. FunctionMain and all handlers rely on it being
        /// non-null.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            DXCLIENT = new ocaDxDevice();
        }

        /// <summary>
        /// Passes the instance name, reference ID and string encoding straight to SplusObject. All
        /// setup happens in the initialise methods.
        /// </summary>
        public UserModuleClass_ZALVEVEX(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
            : base(InstanceName, ReferenceID, nEncodingType)
        {
        }

        /// <summary>
        /// Returns 1 for null and 0 otherwise, giving an integer result rather than a bool.
        /// </summary>
        public int IsNull(object obj)
        {
            return (obj == null) ? 1 : 0;
        }

        /// <summary>
        /// Static, so one critical section is shared by every instance of this module class.
        /// </summary>
        private static CCriticalSection g_criticalSection = new CCriticalSection();

        /// <summary>
        /// Empty structure: the attribute marks it as a structure, but it declares no members to
        /// keep.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
            public SplusNVRAM(SplusObject __caller__) : base(__caller__) { }
        }

        /// <summary>
        /// Wraps CEvent so that Reset, Set and Wait return 1 for true and 0 for false. Wait passes
        /// its timeout in milliseconds straight through.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__() { }
            public void Close() { base.Close(); }
            public int Reset() { return base.Reset() ? 1 : 0; }
            public int Set() { return base.Set() ? 1 : 0; }
            public int Wait(int timeOutInMs) { return base.Wait(timeOutInMs) ? 1 : 0; }
        }

        /// <summary>
        /// Wraps CMutex in the same way. WaitForMutex returns 1 when the base call returns true and
        /// 0 otherwise.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__() { }
            public void Close() { base.Close(); }
            public void ReleaseMutex() { base.ReleaseMutex(); }
            public int WaitForMutex() { return base.WaitForMutex() ? 1 : 0; }
        }
    }
}
