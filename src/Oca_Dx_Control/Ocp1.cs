// OCP.1, the TCP protocol of OCA (AES70), as Oca_Dx_Control uses it: big-endian values, messages and PDUs.
using System.Buffers.Binary;
using System.Text;

namespace Oca_Dx_Control
{
    public static class Ocp1
    {
        public const byte Sync = 0x3B;
        public const byte CommandResponseRequired = 1, Notification = 2, Response = 3, KeepAlive = 4;

        /// <summary>Encodes each value by its type: byte, ushort, uint, float, string (OcaString), byte[] (OcaBlob).</summary>
        public static byte[] Encode(params object[] values)
        {
            var bytes = new List<byte>();
            void BigEndian(uint value, int count)
            {
                for (int shift = 8 * (count - 1); shift >= 0; shift -= 8) bytes.Add((byte)(value >> shift));
            }
            foreach (var value in values)
                switch (value)
                {
                    case byte v: bytes.Add(v); break;
                    case ushort v: BigEndian(v, 2); break;
                    case uint v: BigEndian(v, 4); break;
                    case float v: BigEndian(BitConverter.SingleToUInt32Bits(v), 4); break;
                    case string v: BigEndian((uint)v.EnumerateRunes().Count(), 2); bytes.AddRange(Encoding.UTF8.GetBytes(v)); break;
                    case byte[] v: BigEndian((uint)v.Length, 2); bytes.AddRange(v); break;
                    default: throw new ArgumentException("no OCP.1 type for " + value);
                }
            return bytes.ToArray();
        }

        /// <summary>A command, response or notification: its size (this field included), then its fields.</summary>
        public static byte[] Message(params object[] fields)
        {
            var body = Encode(fields);
            return Encode((uint)(body.Length + 4)).Concat(body).ToArray();
        }

        /// <summary>A PDU: the sync byte, the header (its size leaves the sync byte out), then the messages.</summary>
        public static byte[] Pdu(byte type, params byte[][] messages)
        {
            var body = messages.SelectMany(m => m).ToArray();
            return Encode(Sync, (ushort)1, (uint)(9 + body.Length), type, (ushort)messages.Length).Concat(body).ToArray();
        }

        /// <summary>The messages of a whole PDU, each as a reader at its first byte.</summary>
        public static List<OcaReader> Messages(byte[] pdu, out byte type)
        {
            var header = new OcaReader(pdu, 7);
            type = header.U8();
            int count = header.U16();
            var messages = new List<OcaReader>();
            for (int k = 0, position = 10; k < count; k++)
            {
                messages.Add(new OcaReader(pdu, position));
                position += type == KeepAlive ? 2 : (int)new OcaReader(pdu, position).U32();
            }
            return messages;
        }
    }

    /// <summary>Reads OCP.1 values one after another.</summary>
    public class OcaReader
    {
        readonly byte[] data;
        int position;

        public OcaReader(byte[] data, int position) { this.data = data; this.position = position; }

        public byte U8() => data[position++];
        public ushort U16() { position += 2; return BinaryPrimitives.ReadUInt16BigEndian(data.AsSpan(position - 2)); }
        public uint U32() { position += 4; return BinaryPrimitives.ReadUInt32BigEndian(data.AsSpan(position - 4)); }
        public float F32() => BitConverter.UInt32BitsToSingle(U32());

        public byte[] Blob()
        {
            int length = U16();
            position += length;
            return data[(position - length)..position];
        }

        /// <summary>An OcaString: its count is of code points, so the UTF-8 lead bytes give its length.</summary>
        public string Str()
        {
            int count = U16(), length = 0;
            for (int k = 0; k < count; k++)
            {
                byte lead = data[position + length];
                length += lead < 0xC0 ? 1 : lead < 0xE0 ? 2 : lead < 0xF0 ? 3 : 4;
            }
            position += length;
            return Encoding.UTF8.GetString(data, position - length, length);
        }
    }

    /// <summary>Gathers received bytes and takes whole PDUs from them, however TCP split or joined them.</summary>
    public class OcaPduBuffer
    {
        readonly List<byte> bytes = new();

        /// <summary>Hands each whole PDU read from the stream, sync byte included, to handle, until the stream ends.</summary>
        public static void Read(Stream stream, Action<byte[]> handle)
        {
            var buffer = new OcaPduBuffer();
            var data = new byte[4096];
            for (int n; (n = stream.Read(data, 0, data.Length)) > 0;)
            {
                buffer.bytes.AddRange(data.Take(n));
                for (byte[] pdu; (pdu = buffer.Next()) != null;) handle(pdu);
            }
        }

        /// <summary>The next whole PDU, sync byte included, or null until one has come in full.</summary>
        byte[] Next()
        {
            int sync = bytes.IndexOf(Ocp1.Sync);
            bytes.RemoveRange(0, sync < 0 ? bytes.Count : sync);
            if (bytes.Count < 10) return null;
            int length = 1 + (int)new OcaReader(bytes.GetRange(3, 4).ToArray(), 0).U32();
            if (bytes.Count < length) return null;
            var pdu = bytes.GetRange(0, length).ToArray();
            bytes.RemoveRange(0, length);
            return pdu;
        }
    }
}
