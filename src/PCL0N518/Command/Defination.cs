/*
 * Byte values for the fields of the frames built by the packet classes: the frame header,
 * packet-type identifiers, confirmation codes carried in replies, parameter codes and instruction
 * codes.
 */
namespace PCL0N518.Command
{
    abstract class Defination
    {
        /// <summary>
        /// Written high byte first as the first two bytes of every frame; Open and ReadStatus
        /// reject any reply whose parsed header differs from it.
        /// </summary>
        public static ushort Header = 0xEF01;
    }
    abstract class Identifier
    {
        public static byte Command = 0x01;
        public static byte Acknowledge = 0x02;
        public static byte Data = 0x03;
        public static byte EndOfDate = 0x04;
    }
    abstract class Confirmation
    {
        public static byte CommadExecutionComplete = 0x00;
        public static byte CorrectPacket = 0x01;
        public static byte WrongPacket = 0x02;
    }
    abstract class Parameter 
    {
        public static byte BaudRate = 0x01;
        public static byte ExpireTime = 0x02;
        public static byte DataLength = 0x03;
    }
    abstract class Instruction 
    {
        public static byte Open = 0x01;
        public static byte ReadStatus = 0x02;
    }
}
