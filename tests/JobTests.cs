// One test a job of the module, run as the processor runs it (example/Processor.cs) against the stand-in amplifier.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates an instance per test, so each test gets a fresh amplifier, started here and
/// disposed in Dispose; the assembly attribute runs tests one at a time.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// Connect appends a test's parameters after these, so a repeated key such as
    /// ENABLE_KEEPALIVE=1 relies on the later entry taking effect.
    /// </summary>
    const string Parameters = "IP_ADDRESS=127.0.0.1 AMPLIFIER_MODEL=1 ENABLE_CHANNELCONTROL=1 ENABLE_LOAD_MONITORING=1 " +
                              "ENABLE_INPUT_MONITORING=1 ENABLE_KEEPALIVE=0 ENABLE_LOGGING=0 LOGGINGLEVEL=0";

    readonly DxAmplifier amplifier = new(1);
    /// <summary>
    /// Null until Connect, hence the ?. in Dispose for a test that fails before connecting.
    /// </summary>
    Processor processor;

    public JobTests() => amplifier.Start();

    public void Dispose()
    {
        // CONNECT is released first because the processor reconnects while it stays 1, as the
        // first test shows.
        processor?.Set("CONNECT", "0");
        amplifier.Dispose();
    }

    /// <summary>
    /// Polls every 20 ms and fails with the description once the deadline passes; a condition
    /// already true returns at once. RuleTests shares it.
    /// </summary>
    internal static void Await(Func<bool> condition, string what, int seconds = 10)
    {
        for (var end = DateTime.UtcNow.AddSeconds(seconds); !condition(); Thread.Sleep(20))
            Assert.True(DateTime.UtcNow < end, "waited in vain for " + what);
    }

    /// <summary>
    /// The failure text is built at the call, so its value in brackets is the one from the start of
    /// the wait, not from the timeout.
    /// </summary>
    void Await(string output, string value, int seconds = 10) =>
        Await(() => processor.Get(output) == value, output + " = " + value + " (is " + processor.Get(output) + ")", seconds);

    /// <summary>
    /// Equals on a boxed value also compares types, so the expected value must have the amplifier's
    /// type: a plain int 1 never equals a byte 1, hence the casts.
    /// </summary>
    void AwaitAmplifier(string name, int k, object value) =>
        Await(() => amplifier.Value(name, k).Equals(value), name + " " + k + " = " + value);

    /// <summary>
    /// A 1 followed by a 0 makes one press, so two calls toggle twice, as with MUTE[2] below.
    /// </summary>
    void Press(string input)
    {
        processor.Set(input, "1");
        processor.Set(input, "0");
    }

    /// <summary>Connects with the parameters given over the defaults; with channel control on, waits until channel D's
    /// name was read, so that the device's and channels A-C's subscriptions stand.</summary>
    void Connect(string parameters = "")
    {
        // Empty entries are dropped, so the default empty argument adds nothing; output callbacks
        // are ignored and feedback is read through Get.
        processor = new Processor((Parameters + " " + parameters).Split(' ', StringSplitOptions.RemoveEmptyEntries), (name, value) => { });
        processor.Set("CONNECT", "1");
        Await("ISCONNECTED_FB", "1");
        // Any AMPLIFIER_MODEL argument, even model 1, skips this wait, as does channel control
        // off; the tests that pass these expect channel names to stay empty.
        if (!parameters.Contains("ENABLE_CHANNELCONTROL=0") && !parameters.Contains("AMPLIFIER_MODEL")) Await("CHANNELNAMETEXT$_FB[4]", "Channel D");
    }

    [Fact]
    public void ConnectsDisconnectsAndReconnectsWhileConnectIsHeld()
    {
        Connect();
        Assert.Equal("1", processor.Get("CONNECT_FB"));
        Assert.Equal("127.0.0.1", processor.Get("IP_TEXT$_FB"));
        // The link falls and, with CONNECT still 1, returns without another press.
        amplifier.Command("drop");
        Await("ISCONNECTED_FB", "0");
        Await("ISCONNECTED_FB", "1");
        processor.Set("CONNECT", "0");
        // Releasing CONNECT clears both feedbacks at once, so no wait is needed.
        Assert.Equal("0", processor.Get("CONNECT_FB"));
        Assert.Equal("0", processor.Get("ISCONNECTED_FB"));
    }

    [Fact]
    public void DeviceStatusIsReadAtConnectAndFollowed()
    {
        // Set before connecting, so it must come from the initial read; later changes must arrive
        // on their own.
        amplifier.Command("deverrortext Fan");
        Connect();
        Assert.Equal("DX Amplifier", processor.Get("DEVICENAME$_FB"));
        Assert.Equal("1", processor.Get("POWER_FB"));
        Assert.Equal("1", processor.Get("POWEROK_FB"));
        Assert.Equal("Fan", processor.Get("DEVICEERRORTEXT$_FB"));
        amplifier.Command("generror 1");
        amplifier.Command("deverror 1");
        amplifier.Command("powerok 0");
        amplifier.Command("devicename Stage left");
        Await("GENERALERROR_FB", "1");
        Await("DEVICEERROR_FB", "1");
        Await("POWEROK_FB", "0");
        Await("DEVICENAME$_FB", "Stage left");
    }

    [Fact]
    public void PowerToggles()
    {
        Connect();
        Press("POWER");
        // Feedback follows the press at once, before the amplifier's value, which is awaited only
        // afterwards.
        Assert.Equal("0", processor.Get("POWER_FB"));
        AwaitAmplifier("power", 1, (ushort)0);
        amplifier.Command("power 1");
        Await("POWER_FB", "1");
    }

    [Fact]
    public void ChannelMuteToggles()
    {
        Connect();
        Press("MUTE[2]");
        Assert.Equal("1", processor.Get("MUTE_FB[2]"));
        AwaitAmplifier("mute", 2, (byte)1);
        Press("MUTE[2]");
        AwaitAmplifier("mute", 2, (byte)2);
        amplifier.Command("mute 3 1");
        Await("MUTE_FB[3]", "1");
    }

    [Fact]
    public void ChannelGainInTenthsOfADecibel()
    {
        Connect();
        // Tenths of a decibel: -125 reaches the amplifier as -12.5f, and its -3.5 returns as -35.
        processor.Set("GAIN[1]", "-125");
        Assert.Equal("-125", processor.Get("GAIN_FB[1]"));
        Assert.Equal("-12.5 dB", processor.Get("GAINTEXT_FB[1]"));
        AwaitAmplifier("gain", 1, -12.5f);
        amplifier.Command("gain 2 -3.5");
        Await("GAIN_FB[2]", "-35");
        Await("GAINTEXT_FB[2]", "-3.5 dB");
    }

    [Fact]
    public void ChannelNameErrorAndTemperature()
    {
        amplifier.Command("errortext 1 Load");
        Connect();
        Assert.Equal("Channel A", processor.Get("CHANNELNAMETEXT$_FB[1]"));
        Assert.Equal("35", processor.Get("CHANNELTEMPERATUR_FB[1]"));
        Assert.Equal("Load", processor.Get("CHANNELERRORTEXT$_FB[1]"));
        amplifier.Command("error 2 1");
        amplifier.Command("errortext 2 Overload");
        amplifier.Command("temperature 1 61");
        amplifier.Command("name 3 Sub left");
        Await("CHANNELERROR_FB[2]", "1");
        Await("CHANNELERRORTEXT$_FB[2]", "Overload");
        Await("CHANNELTEMPERATUR_FB[1]", "61");
        Await("CHANNELNAMETEXT$_FB[3]", "Sub left");
    }

    [Fact]
    public void LoadMonitoringToggles()
    {
        Connect();
        Press("LOADMON[3]");
        Assert.Equal("1", processor.Get("LOADMON_FB[3]"));
        AwaitAmplifier("loadmon", 3, (byte)1);
        amplifier.Command("loadmon 1 1");
        Await("LOADMON_FB[1]", "1");
    }

    [Fact]
    public void InputMonitoringTogglesAndErrors()
    {
        // Awaited rather than asserted, since Connect only waits for channel D's name.
        amplifier.Command("danteerr 4 1");
        Connect();
        Await("INPUTMONITORINGDANTEERR_FB[4]", "1");
        Press("INPUTMONDANTE[4]");
        Press("INPUTMONANALOG[2]");
        Assert.Equal("1", processor.Get("INPUTMONDANTE_FB[4]"));
        Assert.Equal("1", processor.Get("INPUTMONANALOG_FB[2]"));
        AwaitAmplifier("dante", 4, (byte)1);
        AwaitAmplifier("analog", 2, (byte)1);
        amplifier.Command("analogerr 2 1");
        amplifier.Command("danteerr 1 1");
        Await("INPUTMONITORINGANALOGERR_FB[2]", "1");
        Await("INPUTMONITORINGDANTEERR_FB[1]", "1");
    }

    [Fact]
    public void KeepAlivePulsesAndDropsTheLinkWhenUnanswered()
    {
        Connect("ENABLE_KEEPALIVE=1");
        Await("KEEPALIVE_FB", "1");
        amplifier.Command("mute-keepalive");
        // The drop after unanswered keep-alives must come within 6 seconds rather than 10.
        Await("ISCONNECTED_FB", "0", 6);
    }

    [Fact]
    public void LogsTheLibrarysWorkAtItsLevel()
    {
        var console = new StringWriter();
        var before = Console.Out;
        // Output is captured only around Connect and restored in finally, even if Connect fails.
        Console.SetOut(console);
        try
        {
            Connect("ENABLE_LOGGING=1 LOGGINGLEVEL=1");
        }
        finally { Console.SetOut(before); }
        Assert.Contains("Oca_Dx_Control: connected to 127.0.0.1:30013", console.ToString());
        Assert.DoesNotContain("Oca_Dx_Control: ->", console.ToString());
    }

    [Fact]
    public void AnotherAmplifierModelGetsNoFeedback()
    {
        Connect("AMPLIFIER_MODEL=2");
        Await("DEVICENAME$_FB", "DX Amplifier");
        Press("MUTE[1]");
        // Absence of feedback can't be awaited, so a fixed 500 ms passes before checking that
        // nothing arrived and the amplifier's mute for channel 1 stayed 2.
        Thread.Sleep(500);
        Assert.Equal("0", processor.Get("POWEROK_FB"));
        Assert.Equal("", processor.Get("CHANNELNAMETEXT$_FB[1]"));
        Assert.Equal((byte)2, amplifier.Value("mute", 1));
    }

    [Fact]
    public void DisabledFeaturesAreNeitherReadNorFollowed()
    {
        // Set before connecting, so a 1 in feedback would mean a disabled feature was read.
        amplifier.Command("loadmon 1 1");
        amplifier.Command("analog 1 1");
        amplifier.Command("danteerr 1 1");
        Connect("ENABLE_CHANNELCONTROL=0 ENABLE_LOAD_MONITORING=0 ENABLE_INPUT_MONITORING=0");
        Await("POWEROK_FB", "1");
        amplifier.Command("name 1 Front");
        Thread.Sleep(500);
        Assert.Equal("", processor.Get("CHANNELNAMETEXT$_FB[1]"));
        Assert.Equal("0", processor.Get("LOADMON_FB[1]"));
        Assert.Equal("0", processor.Get("INPUTMONANALOG_FB[1]"));
        Assert.Equal("0", processor.Get("INPUTMONITORINGDANTEERR_FB[1]"));
    }
}
