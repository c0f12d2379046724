/*
 * Checks that Acknowledge.Parse reads address, confirmation and parameters from a status answer,
 * and returns false once the checksum stops matching.
 */
using PCL0N518.Packet;
using Xunit;

namespace PCL0N518.Tests
{
    public class AcknowledgeTests
    {
        [Fact]
        public void ParseTakesAStatusAnswerAndRefusesABadChecksum()
        {
            // The checksum 0x0046 is the sum of the bytes from index 6 to the last parameter:
            // 2+8+10+11+12+13+14 = 70.
            var Buffer = new byte[] { 0xEF, 0x01, 0x00, 0x00, 0x00, 0x07, 0x02, 0x00, 0x08, 0x00, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x00, 0x46 };
            Acknowledge Acknowledge;
            Assert.True(Acknowledge.Parse(Buffer, out Acknowledge));
            Assert.Equal((uint)7, Acknowledge.Address);
            Assert.Equal((byte)0x00, Acknowledge.Confirmation);
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C, 0x0D, 0x0E }, Acknowledge.Parameters);

            // 0x47 gives 71, which no longer equals that sum of 70.
            Buffer[16] = 0x47;
            Assert.False(Acknowledge.Parse(Buffer, out Acknowledge));
        }
    }
}
