/*
 * Public entry point for one controller on a serial port, holding its port name, baud rate and
 * address. Each call creates a fresh command object that opens and closes the port itself, so no
 * connection is kept between calls. Open sends an open instruction for one index. UpdateStatus
 * reads the 40-bit status word and copies its low 36 bits into eighteen lock flags and eighteen
 * door flags, which keep their last values until a later successful update.
 */
using PCL0N518.Command;
using System;

namespace PCL0N518
{
    public class SDK
    {
        public string Port { get; set; }
        public int BaudRate { get; set; }
        /// <summary>
        /// Widened to the 4-byte address field of each frame; Address 3 is sent as 00 00 00 03, and
        /// a reply must carry the same value.
        /// </summary>
        public byte Address { get; set; }
        /// <summary>
        /// Lock flags map to bits 0 to 17 of the status word: Lock01Status is bit 0 and
        /// Lock18Status bit 17. All stay false until the first successful UpdateStatus.
        /// </summary>
        public Boolean Lock01Status { get; private set; }
        public Boolean Lock02Status { get; private set; }
        public Boolean Lock03Status { get; private set; }
        public Boolean Lock04Status { get; private set; }
        public Boolean Lock05Status { get; private set; }
        public Boolean Lock06Status { get; private set; }
        public Boolean Lock07Status { get; private set; }
        public Boolean Lock08Status { get; private set; }
        public Boolean Lock09Status { get; private set; }
        public Boolean Lock10Status { get; private set; }
        public Boolean Lock11Status { get; private set; }
        public Boolean Lock12Status { get; private set; }
        public Boolean Lock13Status { get; private set; }
        public Boolean Lock14Status { get; private set; }
        public Boolean Lock15Status { get; private set; }
        public Boolean Lock16Status { get; private set; }
        public Boolean Lock17Status { get; private set; }
        public Boolean Lock18Status { get; private set; }
        /// <summary>
        /// Door flags map to bits 18 to 35: Door01Status is bit 18 and Door18Status bit 35.
        /// </summary>
        public Boolean Door01Status { get; private set; }
        public Boolean Door02Status { get; private set; }
        public Boolean Door03Status { get; private set; }
        public Boolean Door04Status { get; private set; }
        public Boolean Door05Status { get; private set; }
        public Boolean Door06Status { get; private set; }
        public Boolean Door07Status { get; private set; }
        public Boolean Door08Status { get; private set; }
        public Boolean Door09Status { get; private set; }
        public Boolean Door10Status { get; private set; }
        public Boolean Door11Status { get; private set; }
        public Boolean Door12Status { get; private set; }
        public Boolean Door13Status { get; private set; }
        public Boolean Door14Status { get; private set; }
        public Boolean Door15Status { get; private set; }
        public Boolean Door16Status { get; private set; }
        public Boolean Door17Status { get; private set; }
        public Boolean Door18Status { get; private set; }
        public SDK(string Port, int BaudRate, byte Address)
        {
            this.Port = Port;
            this.BaudRate = BaudRate;
            this.Address = Address;
        }
        /// <summary>
        /// Index and Time pass unchanged into the three parameter bytes of the open frame; this
        /// returns false on any port error or rejected reply.
        /// </summary>
        public Boolean Open(byte Index, ushort Time)
        {
            var Command = new Open(this.Address, Index, Time);
            return Command.Execute(this.Port, this.BaudRate);
        }
        /// <summary>
        /// Flags are written only when Execute succeeds, so a failed read leaves every flag at its
        /// previous value and returns false.
        /// </summary>
        public Boolean UpdateStatus()
        {
            var Command = new ReadStatus(Address);
            if (Command.Execute(this.Port, BaudRate))
            {
                // Each flag tests one bit; Value 0x040001 sets Lock01Status and Door01Status and
                // clears all the others.
                this.Lock01Status = (Command.Value & 0x000001) == 0x000001;
                this.Lock02Status = (Command.Value & 0x000002) == 0x000002;
                this.Lock03Status = (Command.Value & 0x000004) == 0x000004;
                this.Lock04Status = (Command.Value & 0x000008) == 0x000008;
                this.Lock05Status = (Command.Value & 0x000010) == 0x000010;
                this.Lock06Status = (Command.Value & 0x000020) == 0x000020;
                this.Lock07Status = (Command.Value & 0x000040) == 0x000040;
                this.Lock08Status = (Command.Value & 0x000080) == 0x000080;
                this.Lock09Status = (Command.Value & 0x000100) == 0x000100;
                this.Lock10Status = (Command.Value & 0x000200) == 0x000200;
                this.Lock11Status = (Command.Value & 0x000400) == 0x000400;
                this.Lock12Status = (Command.Value & 0x000800) == 0x000800;
                this.Lock13Status = (Command.Value & 0x001000) == 0x001000;
                this.Lock14Status = (Command.Value & 0x002000) == 0x002000;
                this.Lock15Status = (Command.Value & 0x004000) == 0x004000;
                this.Lock16Status = (Command.Value & 0x008000) == 0x008000;
                this.Lock17Status = (Command.Value & 0x010000) == 0x010000;
                this.Lock18Status = (Command.Value & 0x020000) == 0x020000;
                this.Door01Status = (Command.Value & 0x040000) == 0x040000;
                this.Door02Status = (Command.Value & 0x080000) == 0x080000;
                this.Door03Status = (Command.Value & 0x100000) == 0x100000;
                this.Door04Status = (Command.Value & 0x200000) == 0x200000;
                this.Door05Status = (Command.Value & 0x400000) == 0x400000;
                this.Door06Status = (Command.Value & 0x800000) == 0x800000;
                this.Door07Status = (Command.Value & 0x1000000) == 0x1000000;
                this.Door08Status = (Command.Value & 0x2000000) == 0x2000000;
                this.Door09Status = (Command.Value & 0x4000000) == 0x4000000;
                this.Door10Status = (Command.Value & 0x8000000) == 0x8000000;
                this.Door11Status = (Command.Value & 0x10000000) == 0x10000000;
                this.Door12Status = (Command.Value & 0x20000000) == 0x20000000;
                this.Door13Status = (Command.Value & 0x40000000) == 0x40000000;
                this.Door14Status = (Command.Value & 0x80000000) == 0x80000000;
                // Bits 36 to 39 of the 40-bit status value are not copied to any flag.
                this.Door15Status = (Command.Value & 0x100000000) == 0x100000000;
                this.Door16Status = (Command.Value & 0x200000000) == 0x200000000;
                this.Door17Status = (Command.Value & 0x400000000) == 0x400000000;
                this.Door18Status = (Command.Value & 0x800000000) == 0x800000000;
                return true;
            }
            return false;
        }
    }
}
