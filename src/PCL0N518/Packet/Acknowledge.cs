/*
 * Represents a reply frame from the controller and converts between it and bytes. ToArray writes
 * header, address, identifier, length, confirmation, parameters and a 16-bit checksum, with all
 * multi-byte fields high byte first. Parse reads the same fields back out of a buffer, rebuilds
 * the frame with ToArray and accepts the buffer only if the two byte sequences are identical. As a
 * result, a wrong checksum, a wrong length field or extra trailing bytes all make Parse return
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PCL0N518.Packet
{
    class Acknowledge : Packet
    {
        public ushort Header { get; set; }
        public uint Address { get; set; }
        public byte Identifier { get; set; }
        public byte Confirmation { get; set; }
        public byte[] Parameters { get; set; }
        public Acknowledge(ushort Header, uint Address, byte Identifier, byte Confirmation, byte[] Parameters)
        {
            this.Header = Header;
            this.Address = Address;
            this.Identifier = Identifier;
            this.Confirmation = Confirmation;
            this.Parameters = Parameters;
        }
        public void ToArray(out byte[] Buffer)
        {
            var Stream = new List<byte>();
            Stream.Add((byte)(this.Header >> 8));
            Stream.Add((byte)this.Header);
            Stream.Add((byte)(this.Address >> 24));
            Stream.Add((byte)(this.Address >> 16));
            Stream.Add((byte)(this.Address >> 8));
            Stream.Add((byte)this.Address);
            Stream.Add(this.Identifier);
            // Length counts every byte after the length field: confirmation, parameters and the
            // two checksum bytes; five parameters give Length 8.
            var Length = (ushort)((this.Parameters != null ? this.Parameters.Length : 0) + 3);
            Stream.Add((byte)(Length >> 8));
            Stream.Add((byte)Length);
            Stream.Add(this.Confirmation);
            // Sums identifier, both length bytes, confirmation and each parameter, wrapping at 16
            // bits; header and address are not included. Identifier 0x02, confirmation 0x00 and no
            // parameters give 2+0+3+0 = 5.
            ushort CheckSum = (ushort)(this.Identifier + (Length >> 8) + (byte)Length + this.Confirmation);
            for (var a = 0; this.Parameters != null && a < this.Parameters.Length; a++)
            {
                Stream.Add(this.Parameters[a]);
                CheckSum = (ushort)(CheckSum + this.Parameters[a]);
            }
            Stream.Add((byte)(CheckSum >> 8));
            Stream.Add((byte)CheckSum);
            Buffer = Stream.ToArray();
        }
        public static Boolean Parse(byte[] Buffer, out Acknowledge Acknowledge)
        {
            try
            {
                // Multi-byte fields are read high byte first by reversing them for BitConverter,
                // which matches a little-endian machine.
                var Header = BitConverter.ToUInt16(new byte[2] { Buffer[1], Buffer[0] }, 0);
                var Address = BitConverter.ToUInt32(new byte[4] { Buffer[5], Buffer[4], Buffer[3], Buffer[2] }, 0);
                var Identifier = Buffer[6];
                var Length = (UInt32)BitConverter.ToUInt16(new byte[2] { Buffer[8], Buffer[7] }, 0);
                var Confirmation = Buffer[9];
                byte[] Parameters = null;
                // Length minus 3 is the parameter count; with Length 3 the loop does not run and
                // Parameters stays null. A Length below 3 wraps the unsigned subtraction, so the
                // loop reads past the buffer and the caught exception makes Parse return false.
                for (var a = 0; a < (Length - 3); a++)
                {
                    Parameters = Parameters == null ? new byte[] { } : Parameters;
                    Array.Resize(ref Parameters, Parameters.Length + 1);
                    Parameters[a] = Buffer[10 + a];
                }
                // The checksum bytes sit at 10 + count and 11 + count; the value is not compared
                // here because the byte comparison below covers it.
                var CheckSum = BitConverter.ToUInt16(new byte[2] { Buffer[10 + Length - 2], Buffer[10 + Length - 3] }, 0);

                Acknowledge = new Acknowledge(Header, Address, Identifier, Confirmation, Parameters);

                byte[] Temp = null;
                Acknowledge.ToArray(out Temp);
                // A mismatch with the rebuilt frame falls through, setting Acknowledge to null and
                // returning false.
                if (System.Linq.Enumerable.SequenceEqual(Temp, Buffer)) return true;
            }
            catch (Exception fail)
            {
                Console.WriteLine(fail.Message);
            }
            Acknowledge = null;
            return false;
        }
        public override string ToString()
        {
            byte[] Buffer;
            this.ToArray(out Buffer);
            return String.Join(",", Buffer);
        }
    }
}
