/*
 * Serial I/O helpers used by the commands. Write clears pending input, sends a buffer and waits
 * for it to drain. One Read overload polls the port byte by byte until a given count arrives or
 * the time runs out; the other collects whatever arrives during the window. Every method catches
 * exceptions, prints the message to the console and reports failure through its return value.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;

namespace PCL0N518.Port
{
    abstract class Helper
    {
        public static Boolean Write(SerialPort SerialPort, int TimeOut, byte[] Buffer)
        {
            try
            {
                SerialPort.WriteTimeout = TimeOut;
                // Input is discarded both before and after sending, so any bytes received up to
                // the end of the write are dropped and a following Read sees only later data.
                SerialPort.DiscardInBuffer();
                Thread.Sleep(50);

                SerialPort.Write(Buffer, 0, Buffer.Length);
                // Busy-waits until the driver's output buffer is empty before returning.
                while (SerialPort.BytesToWrite > 0) { }

                SerialPort.DiscardInBuffer();

                return true;
            }
            catch (Exception fail)
            {
                Console.WriteLine(fail.Message);
                try
                {
                    SerialPort.RtsEnable = true;
                }
                catch (Exception error)
                {
                    Console.WriteLine(error.Message);
                }
                return false;
            }
        }
        public static Boolean Read(SerialPort SerialPort, int TimeOut, int Length, out byte[] Buffer)
        {
            try
            {
                var Stopwatch = new Stopwatch();
                Stopwatch.Start();
                // This 10 ms timeout applies to each ReadByte. Bytes are read only while
                // BytesToRead is positive, so the timeout bounds a single read, not the whole
                // wait.
                SerialPort.ReadTimeout = 10;
                Thread.Sleep(50);

                Buffer = null;

                // The window is measured modulo 10 seconds; with TimeOut 1000 the loop runs for
                // about the first second and ends once elapsed time reaches 1000 ms.
                while ((Stopwatch.Elapsed.TotalMilliseconds % 10000) < TimeOut)
                {
                    while (SerialPort.BytesToRead > 0)
                    {
                        Buffer = Buffer == null ? new byte[] { } : Buffer;
                        Array.Resize(ref Buffer, Buffer.Length + 1);
                        Buffer[Buffer.Length - 1] = (byte)SerialPort.ReadByte();
                        // Bytes beyond the requested count stay in the port buffer until the next
                        // Write discards them.
                        Length--;
                        if (Length == 0) break;
                    }
                    if (Length == 0) break;
                    Thread.Sleep(1);
                }

                Stopwatch.Stop();

                // If fewer bytes than requested arrive within the window, this returns false with
                // a null Buffer; partial data is not returned.
                if (Length > 0)
                {
                    Buffer = null;
                    return false;
                }
                else return true;
            }
            catch (Exception fail)
            {
                Console.WriteLine(fail.Message);
            }
            Buffer = null;
            return false;
        }
        public static Boolean Read(SerialPort SerialPort, int TimeOut, out byte[] Buffer)
        {
            try
            {
                var Stopwatch = new Stopwatch();
                Stopwatch.Start();
                SerialPort.ReadTimeout = 10;
                // Unlike the counted overload, this one lowers RTS and always waits the full
                // window. It returns true even when nothing arrived and Buffer is still null.
                SerialPort.RtsEnable = false;
                Thread.Sleep(50);

                Buffer = null;

                while ((Stopwatch.Elapsed.TotalMilliseconds % 10000) < TimeOut)
                {
                    while (SerialPort.BytesToRead > 0)
                    {
                        Buffer = Buffer == null ? new byte[] { } : Buffer;
                        Array.Resize(ref Buffer, Buffer.Length + 1);
                        Buffer[Buffer.Length - 1] = (byte)SerialPort.ReadByte();
                    }
                    Thread.Sleep(1);
                }

                Stopwatch.Stop();

                return true;
            }
            catch (Exception fail)
            {
                Console.WriteLine(fail.Message);
            }
            Buffer = null;
            return false;
        }
    }
}
