/*
 * Command-line example: builds an SDK from port, baud rate and board address, then either calls
 * Open with two further numbers and prints its result, or reads the board's status and, if that
 * worked, prints each lock and door flag.
 */
using PCL0N518;
using System;

namespace Example
{
    class Program
    {
        static void Main(string[] Arguments)
        {
            var SDK = new SDK(Arguments[0], int.Parse(Arguments[1]), byte.Parse(Arguments[2]));
            if (Arguments[3] == "open")
            {
                Console.WriteLine(SDK.Open(byte.Parse(Arguments[4]), ushort.Parse(Arguments[5])));
                return;
            }
            var Updated = SDK.UpdateStatus();
            Console.WriteLine(Updated);
            if (!Updated) return;
            foreach (var Kind in new string[] { "Lock", "Door" })
            {
                for (var a = 1; a <= 18; a++)
                {
                    // The "00" format makes a=1 give "Lock01Status", the two-digit form the
                    // property names use.
                    var Name = Kind + a.ToString("00") + "Status";
                    Console.WriteLine(Name + " " + typeof(SDK).GetProperty(Name).GetValue(SDK));
                }
            }
        }
    }
}
