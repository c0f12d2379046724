/*
 * Runs the SDK against the stub Board on a pseudo-terminal, covering three cases: an opened lock
 * shows up in the board's status bits, status bits map onto the Lock and Door properties, and Open
 * returns false when refused, unanswered or without a port.
 */
using Stubs;
using Xunit;

namespace PCL0N518.Tests
{
    public class SDKTests
    {
        [Fact]
        public void OpenHoldsTheLockOpen()
        {
            var Board = new Board(1);
            Assert.True(new SDK(Board.Port, 9600, 1).Open(3, 30000));
            // While the open time runs, the stub sets bit (lock - 1), so lock 3 is 0x4.
            Assert.Equal((ulong)0x4, Board.Status & 0x4);
        }

        [Fact]
        public void UpdateStatusReadsLocksAndDoors()
        {
            // In the stub, doors 1 and 18 set status bits 18 and 35, above the lock bits 0 to 17.
            var Board = new Board(1, 1, 18);
            var SDK = new SDK(Board.Port, 9600, 1);
            Assert.True(SDK.Open(1, 30000));
            Assert.True(SDK.Open(18, 30000));
            Assert.True(SDK.UpdateStatus());
            Assert.True(SDK.Lock01Status);
            Assert.True(SDK.Lock18Status);
            Assert.True(SDK.Door01Status);
            Assert.True(SDK.Door18Status);
            Assert.False(SDK.Lock02Status);
            Assert.False(SDK.Door02Status);
        }

        [Fact]
        public void OpenFailsWhenRefusedUnansweredOrWithoutAPort()
        {
            var Board = new Board(1);
            // Lock 19 is outside the stub's 1 to 18 range, so it answers with confirmation 0x02,
            // and it ignores address 2 entirely.
            Assert.False(new SDK(Board.Port, 9600, 1).Open(19, 30000));
            Assert.False(new SDK(Board.Port, 9600, 2).Open(3, 30000));
            Assert.False(new SDK("/dev/ttyNONE", 9600, 1).Open(3, 30000));
        }
    }
}
