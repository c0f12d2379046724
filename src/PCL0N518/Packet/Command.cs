/*
 * Builds a command frame for the controller: header, address, identifier, length, instruction,
 * optional parameters and a 16-bit checksum, with multi-byte fields high byte first. It has no
 * parser; ToArray is its only conversion, and ToString prints the same bytes as comma-separated
 * decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PCL0N518.Packet
{
    class Command : Packet
    {
        public ushort Header { get; set; }
        public uint Address { get; set; }
        public byte Identifier { get; set; }
        public byte Instruction { get; set; }
        public byte[] Parameters { get; set; }
        public Command(ushort Header, uint Address, byte Identifier, byte Instruction, byte[] Parameters)
        {
            this.Header = Header;
            this.Address = Address;
            this.Identifier = Identifier;
            this.Instruction = Instruction;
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
            // Length covers the instruction, the parameters and the two checksum bytes, so a
            // command with no parameters gives 3.
            var Length = (ushort)((this.Parameters != null ? this.Parameters.Length : 0) + 3);
            Stream.Add((byte)(Length >> 8));
            Stream.Add((byte)Length);
            Stream.Add(this.Instruction);
            // For ReadStatus (identifier 0x01, instruction 0x02, no parameters) the sum is 1+0+3+2
            // = 6, sent as 0x00, 0x06 at the end of a 12-byte frame.
            ushort CheckSum = (ushort)(this.Identifier + (Length >> 8) + (byte)Length + this.Instruction);
            for (var a = 0; this.Parameters != null && a < this.Parameters.Length; a++)
            {
                Stream.Add(this.Parameters[a]);
                CheckSum = (ushort)(CheckSum + this.Parameters[a]);
            }
            Stream.Add((byte)(CheckSum >> 8));
            Stream.Add((byte)CheckSum);
            Buffer = Stream.ToArray();
        }
        public override string ToString()
        {
            byte[] Buffer;
            this.ToArray(out Buffer);
            return String.Join(",", Buffer);
        }
    }
}
