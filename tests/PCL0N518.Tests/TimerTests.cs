/*
 * Checks that a Threading.Timer built with either constructor raises Finished within 15 seconds
 * when given 10000.
 */
using System.Threading;
using Xunit;

namespace PCL0N518.Tests
{
    public class TimerTests
    {
        [Fact]
        public void TimerFinishesAfterADelayOrAnIntervalOfTenSeconds()
        {
            var Delayed = new Threading.Timer(10000, 0, 1L);
            var Spaced = new Threading.Timer(10000, 1L);
            var Finished = new CountdownEvent(2);
            Delayed.Finished += (Sender, Args) => Finished.Signal();
            Spaced.Finished += (Sender, Args) => Finished.Signal();
            Delayed.Start();
            Spaced.Start();
            // Wait returns false if either Finished is still missing after 15000 ms, and both
            // timers are stopped before the assert.
            var Done = Finished.Wait(15000);
            Delayed.Stop();
            Spaced.Stop();
            Assert.True(Done);
        }
    }
}
