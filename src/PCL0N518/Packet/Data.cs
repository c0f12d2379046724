/*
 * Represents a data frame. Unlike the command and acknowledge frames, it has no instruction or
 * confirmation byte, so the values follow the length field directly. ToArray and Parse mirror each
 * other, and Parse accepts a buffer only if the frame rebuilt from the parsed fields matches it
 * byte for byte. Values is null rather than empty when the frame carries none.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PCL0N518.Packet
{
    class Data : Packet
    {
        public ushort Header { get; set; }
        public uint Address { get; set; }
        public byte Identifier { get; set; }
        public byte[] Values { get; set; }
        public Data(ushort Header, uint Address, byte Identifier, byte[] Values)
        {
            this.Header = Header;
            this.Address = Address;
            this.Identifier = Identifier;
            this.Values = Values;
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
            // Length counts the values plus the two checksum bytes; four values give Length 6.
            var Length = (ushort)((this.Values != null ? this.Values.Length : 0) + 2);
            Stream.Add((byte)(Length >> 8));
            Stream.Add((byte)Length);
            // The checksum starts from the identifier and both length bytes, then adds each value,
            // wrapping at 16 bits.
            ushort CheckSum = (ushort)(this.Identifier + (Length >> 8) + (byte)Length);
            for (var a = 0; this.Values != null && a < this.Values.Length; a++) 
            {
                Stream.Add(this.Values[a]);
                CheckSum = (ushort)(CheckSum + this.Values[a]);
            }
            Stream.Add((byte)(CheckSum >> 8));
            Stream.Add((byte)CheckSum);
            Buffer = Stream.ToArray();
        }
        public static Boolean Parse(byte[] Buffer, out Data Data)
        {
            try
            {
                var Header = BitConverter.ToUInt16(new byte[2] { Buffer[1], Buffer[0] }, 0);
                var Address = BitConverter.ToUInt32(new byte[4] { Buffer[5], Buffer[4], Buffer[3], Buffer[2] }, 0);
                var Identifier = Buffer[6];
                var Length = (UInt32)BitConverter.ToUInt16(new byte[2] { Buffer[8], Buffer[7] }, 0);
                byte[] Values = null;
                // Values start at index 9, and Length 2 leaves Values null. A Length below 2 wraps
                // the unsigned subtraction, so reading past the buffer throws and Parse returns
                // false.
                for (var a = 0; a < (Length - 2); a++)
                {
                    Values = Values == null ? new byte[] { } : Values;
                    Array.Resize(ref Values, Values.Length + 1);
                    Values[a] = Buffer[9 + a];
                }
                // The checksum sits at 9 + count and 10 + count, which equal 9 + Length - 2 and 9
                // + Length - 1.
                var CheckSum = BitConverter.ToUInt16(new byte[2] { Buffer[9 + Length - 1], Buffer[9 + Length - 2] }, 0);

                Data = new Data(Header, Address, Identifier, Values);

                byte[] Temp = null;
                Data.ToArray(out Temp);
                // Any difference, including extra trailing bytes in Buffer, falls through to the
                // failure result.
                if (System.Linq.Enumerable.SequenceEqual(Temp, Buffer))
                {
                    return true;
                }
            }
            catch (Exception fail) 
            { 
                Console.WriteLine(fail.Message);
            }
            Data = null;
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
