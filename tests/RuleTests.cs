// The rules that the jobs rest on: the module's gain granulation and text, and the library's OCP.1 receiver.
using System.Net;
using System.Net.Sockets;
using Oca_Dx_Control;
using Xunit;

public class RuleTests
{
    /// <summary>
    /// Runs offline, as the processor never connects; each case steps toward zero to a multiple of
    /// 5 tenths, so 33 gives 30, not the nearer 35, and the text carries a sign and one decimal.
    /// </summary>
    [Theory]
    [InlineData("-127", "-125", "-12.5 dB")]
    [InlineData("33", "30", "+3.0 dB")]
    [InlineData("-7", "-5", "-0.5 dB")]
    public void GainIsGranulatedToHalfDecibelsAndWritten(string gain, string granulated, string text)
    {
        var processor = new Processor(new[] { "IP_ADDRESS=127.0.0.1", "AMPLIFIER_MODEL=1" }, (name, value) => { });
        processor.Set("GAIN[2]", gain);
        Assert.Equal(granulated, processor.Get("GAIN_FB[2]"));
        Assert.Equal(text, processor.Get("GAINTEXT_FB[2]"));
    }

    [Fact]
    public void ConnectionTakesPdusApartHoweverTcpSplitsOrJoinsThem()
    {
        // The test acts as the amplifier on the library's port and stops listening once its one
        // connection is accepted.
        var listener = new TcpListener(IPAddress.Loopback, ocaDxConnection.Port);
        listener.Start();
        var connected = new ManualResetEventSlim();
        var mutes = new ushort[3];
        var device = new ocaDxDevice { IpAddress = "127.0.0.1", OnConnect = state => connected.Set() };
        device.OnChannelMuteA = state => mutes[1] = state;
        device.OnChannelMuteB = state => mutes[2] = state;
        device.SetDeviceGuid(1);
        device.initialize();
        device.InitChannelMutes();
        device.TcpConnect(1);
        using var amplifier = listener.AcceptTcpClient();
        listener.Stop();
        var stream = amplifier.GetStream();
        Assert.True(connected.Wait(5000));

        device.ReadChannelMute(1);
        var command = new byte[27];
        // ReadExactly blocks until 27 bytes have arrived, which must match the expected command
        // byte for byte.
        stream.ReadExactly(command);
        Assert.Equal("3B 0001 0000001A 01 0001 00000011 00000001 00010101 0004 0001 00".Replace(" ", ""), Convert.ToHexString(command));

        var response = Convert.FromHexString("3B 0001 00000014 03 0001 0000000B 00000001 00 01 01".Replace(" ", ""));
        // 6 bytes go first and the rest 100 ms later, so the receiver sees a partial PDU and must
        // keep it until the remainder arrives.
        stream.Write(response, 0, 6);
        Thread.Sleep(100);
        stream.Write(response, 6, response.Length - 6);
        JobTests.Await(() => mutes[1] == 1, "channel A muted by a response split over two reads");

        string notification = "0000001D 0001{0}01 00010001 02 0000 0001{0}01 00010001 00040001 {1} 01";
        // The template is filled twice with its placeholders swapped and both copies go out in one
        // write; the wait needs both effects, channel B at 1 and A back at 0.
        var joined = "3B 0001 00000043 02 0002 " + string.Format(notification, "02", "01") + string.Format(notification, "01", "02");
        stream.Write(Convert.FromHexString(joined.Replace(" ", "")));
        JobTests.Await(() => mutes[2] == 1 && mutes[1] == 0, "both notifications of one PDU");
        device.TcpConnect(0);
    }
}
