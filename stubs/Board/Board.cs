// Stands in for a PCL0N518 lock control board, which can't be had here: a pseudo-terminal whose
// slave is the board's serial port (Port), answering the SDK's frames on a background thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace Stubs
{
    public class Board
    {
        [DllImport("libc", SetLastError = true)]
        private static extern int posix_openpt(int Flags);
        [DllImport("libc", SetLastError = true)]
        private static extern int grantpt(int Descriptor);
        [DllImport("libc", SetLastError = true)]
        private static extern int unlockpt(int Descriptor);
        [DllImport("libc")]
        private static extern IntPtr ptsname(int Descriptor);
        [DllImport("libc", SetLastError = true)]
        private static extern int open(string Path, int Flags);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int Descriptor, byte[] Buffer, IntPtr Count);
        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int Descriptor, byte[] Buffer, IntPtr Count);

        private const int ReadWriteNoControllingTerminal = 0x102;
        public string Port { get; private set; }
        private uint Address { get; set; }
        private ulong Doors { get; set; }
        private long[] LockClosing { get; set; }
        private int Master { get; set; }
        private int Slave { get; set; }
        public ulong Status
        {
            get
            {
                var Status = this.Doors;
                for (var a = 0; a < 18; a++) if (Environment.TickCount64 < this.LockClosing[a]) Status |= 1UL << a;
                return Status;
            }
        }
        public Board(uint Address, params int[] Doors)
        {
            this.Address = Address;
            foreach (var Door in Doors) this.Doors |= 1UL << (17 + Door);
            this.LockClosing = new long[18];
            this.Master = posix_openpt(ReadWriteNoControllingTerminal);
            if (this.Master < 0 || grantpt(this.Master) != 0 || unlockpt(this.Master) != 0) throw new InvalidOperationException("No pseudo-terminal, error " + Marshal.GetLastWin32Error());
            this.Port = Marshal.PtrToStringAnsi(ptsname(this.Master));
            // Held open, else reads on the master fail with EIO between the SDK's commands.
            this.Slave = open(this.Port, ReadWriteNoControllingTerminal);
            var Thread = new Thread(this.Run);
            Thread.IsBackground = true;
            Thread.Start();
        }
        private void Run()
        {
            var Buffer = new byte[256];
            var Frame = new List<byte>();
            while (true)
            {
                var Count = (int)read(this.Master, Buffer, (IntPtr)Buffer.Length);
                if (Count <= 0)
                {
                    Thread.Sleep(10);
                    continue;
                }
                Frame.AddRange(Buffer.Take(Count));
                while (Frame.Count >= 2)
                {
                    if (Frame[0] != 0xEF || Frame[1] != 0x01)
                    {
                        Frame.RemoveAt(0);
                        continue;
                    }
                    if (Frame.Count < 9) break;
                    var Length = 9 + (Frame[7] << 8 | Frame[8]);
                    if (Frame.Count < Length) break;
                    this.Answer(Frame.GetRange(0, Length).ToArray());
                    Frame.RemoveRange(0, Length);
                }
            }
        }
        private static int Sum(IEnumerable<byte> Bytes)
        {
            return Bytes.Sum(Byte => (int)Byte) & 0xFFFF;
        }
        private void Answer(byte[] Frame)
        {
            if ((uint)(Frame[2] << 24 | Frame[3] << 16 | Frame[4] << 8 | Frame[5]) != this.Address) return;
            byte Confirmation = 0x02;
            var Parameters = new byte[0];
            var Valid = Frame[6] == 0x01 && Frame.Length >= 12 && Sum(Frame.Skip(6).Take(Frame.Length - 8)) == (Frame[Frame.Length - 2] << 8 | Frame[Frame.Length - 1]);
            if (Valid && Frame[9] == 0x01 && Frame.Length == 15 && Frame[10] >= 1 && Frame[10] <= 18)
            {
                this.LockClosing[Frame[10] - 1] = Environment.TickCount64 + (Frame[11] << 8 | Frame[12]);
                Confirmation = 0x00;
            }
            else if (Valid && Frame[9] == 0x02)
            {
                var Status = this.Status;
                Parameters = new byte[] { (byte)(Status >> 32), (byte)(Status >> 24), (byte)(Status >> 16), (byte)(Status >> 8), (byte)Status };
                Confirmation = 0x00;
            }
            var Length = 3 + Parameters.Length;
            var Answer = new List<byte> { 0xEF, 0x01, (byte)(this.Address >> 24), (byte)(this.Address >> 16), (byte)(this.Address >> 8), (byte)this.Address, 0x02, (byte)(Length >> 8), (byte)Length, Confirmation };
            Answer.AddRange(Parameters);
            var CheckSum = Sum(Answer.Skip(6));
            Answer.Add((byte)(CheckSum >> 8));
            Answer.Add((byte)CheckSum);
            Thread.Sleep(20);
            write(this.Master, Answer.ToArray(), (IntPtr)Answer.Count);
        }
        public static void Main(string[] Arguments)
        {
            var Board = new Board(uint.Parse(Arguments[0]), Arguments.Skip(1).Select(int.Parse).ToArray());
            Console.WriteLine(Board.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
