/*
 * Asks the controller at Address for its status word and stores it in Value. Execute follows the
 * same open, write, read, parse and validate sequence as Open, but sends no parameters and expects
 * a 17-byte reply whose five parameter bytes hold the status. Value changes only when every check
 * passes; on any failure it keeps its previous value and Execute returns false.
 */
using System;
using System.Linq;

namespace PCL0N518.Command
{
    class ReadStatus : ICommand
    {
        public CommandStatus Status { get; set; }
        public Boolean Executed
        {
            get
            {
                return this.Status == CommandStatus.ExecutedSuccessfully || this.Status == CommandStatus.FailToExecute;
            }
        }
        public uint Address { get; set; }
        public UInt64 Value { get; private set; }
        public ReadStatus(uint Address)
        {
            this.Address = Address;
            this.Status = CommandStatus.None;
        }
        public Boolean Execute(string Port, int BaudRate)
        {
            System.IO.Ports.SerialPort SerialPort = null;
            try
            {
                // Unlike Open, parity, data bits and stop bits are left at the SerialPort defaults
                // and RTS is not raised.
                SerialPort = new System.IO.Ports.SerialPort(Port, BaudRate);
                SerialPort.Open();
                SerialPort.DtrEnable = true;
                System.Threading.Thread.Sleep(100);

                var Command = new Packet.Command(Defination.Header, this.Address, Identifier.Command, Instruction.ReadStatus, null);
                Byte[] CommandBuffer;
                Command.ToArray(out CommandBuffer);
                if (!PCL0N518.Port.Helper.Write(SerialPort, 1000, CommandBuffer)) return false;

                byte[] DataBuffer;
                // 17 bytes is the 12-byte acknowledge frame plus exactly five parameter bytes.
                if (PCL0N518.Port.Helper.Read(SerialPort, 1000, 17, out DataBuffer))
                {
                    if (DataBuffer == null) return false;
                    Packet.Acknowledge Acknowledge;
                    if (!Packet.Acknowledge.Parse(DataBuffer, out Acknowledge)) return false;
                    if (Acknowledge == null) return false;
                    if (Acknowledge.Header != Defination.Header) return false;
                    if (Acknowledge.Address != this.Address) return false;
                    if (Acknowledge.Identifier != Identifier.Acknowledge) return false;
                    if (Acknowledge.Confirmation != Confirmation.CommadExecutionComplete) return false;
                    // Exactly five bytes are required because indexes 0 to 4 are read below.
                    if ((Acknowledge.Parameters == null) ||
                        (Acknowledge.Parameters != null && Acknowledge.Parameters.Length != 5)
                       ) return false;

                    // The five bytes arrive most significant first. Reversing them and padding
                    // three zero high bytes lets BitConverter read a 40-bit value on a
                    // little-endian machine; bytes 00 00 00 01 02 give Value 0x0102 = 258.
                    this.Value = BitConverter.ToUInt64(new byte[] { 
                        Acknowledge.Parameters[4], 
                        Acknowledge.Parameters[3], 
                        Acknowledge.Parameters[2], 
                        Acknowledge.Parameters[1], 
                        Acknowledge.Parameters[0], 
                        0x00, 
                        0x00, 
                        0x00 }, 0);
                    
                    return true;
                }
                return false;
            }
            catch (Exception fail) { Console.WriteLine(fail.Message); }
            finally { if (SerialPort != null && SerialPort.IsOpen) SerialPort.Close(); SerialPort = null; }
            return false;
        }
    }
}
