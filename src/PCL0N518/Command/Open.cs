/*
 * Sends one open instruction to the controller at Address and checks its reply. Execute opens its
 * own serial port and builds a Packet.Command frame carrying the lock index and a 16-bit time. It
 * writes the frame through Port.Helper, reads a fixed 12-byte reply and parses it as a
 * Packet.Acknowledge. It succeeds only if the reply's header, address, identifier and confirmation
 * all match. The finally block closes the port on every path, including each early return.
 */
using System;
using System.Linq;

namespace PCL0N518.Command
{
    class Open : ICommand
    {
        public CommandStatus Status { get; set; }
        /// <summary>
        /// Execute leaves Status unchanged, so this stays false unless Status is set through its
        /// setter.
        /// </summary>
        public Boolean Executed
        {
            get
            {
                return this.Status == CommandStatus.ExecutedSuccessfully || this.Status == CommandStatus.FailToExecute;
            }
        }
        public uint Address { get; set; }
        public byte Index { get; set; }
        public ushort Time { get; set; }
        public Open(uint Address, byte Index, ushort Time)
        {
            this.Address = Address;
            this.Index = Index;
            this.Time = Time;
            this.Status = CommandStatus.None;
        }
        public Boolean Execute(string Port, int BaudRate)
        {
            System.IO.Ports.SerialPort SerialPort = null;
            try
            {
                SerialPort = new System.IO.Ports.SerialPort(Port, BaudRate, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One);
                SerialPort.Open();
                SerialPort.DtrEnable = true;
                SerialPort.RtsEnable = true;
                // The three 100 ms pauses here plus the 50 ms waits inside Helper.Write and
                // Helper.Read add up to at least 400 ms per call before any reply time.
                System.Threading.Thread.Sleep(100);

                // Parameters are the index followed by Time high byte first; Time 500 (0x01F4)
                // sends 0x01, 0xF4, giving a 15-byte frame with Length 6.
                var Command = new Packet.Command(Defination.Header, this.Address, Identifier.Command, Instruction.Open, new byte[] { Index, (byte)(Time >> 8), (byte)Time });
                Byte[] CommandBuffer;
                Command.ToArray(out CommandBuffer);
                System.Threading.Thread.Sleep(100);
                if (!PCL0N518.Port.Helper.Write(SerialPort, 1000, CommandBuffer)) return false;

                System.Threading.Thread.Sleep(100);
                byte[] DataBuffer;
                // 12 bytes is an acknowledge with no parameters: header 2, address 4, identifier
                // 1, length 2, confirmation 1, checksum 2. A reply with parameters is cut at 12
                // bytes and then fails to parse.
                if (!PCL0N518.Port.Helper.Read(SerialPort, 1000, 12, out DataBuffer)) return false;
                Packet.Acknowledge Acknowledge;
                if (!Packet.Acknowledge.Parse(DataBuffer, out Acknowledge)) return false;
                if (Acknowledge == null) return false;
                if (Acknowledge.Header != Defination.Header) return false;
                if (Acknowledge.Address != this.Address) return false;
                if (Acknowledge.Identifier != Identifier.Acknowledge) return false;
                if (Acknowledge.Confirmation != Confirmation.CommadExecutionComplete) return false;

                return true;
            }
            catch (Exception fail) { Console.WriteLine(fail.Message); }
            finally { if (SerialPort != null && SerialPort.IsOpen) SerialPort.Close(); SerialPort = null; }
            return false;
        }
    }
}
