/*
 * Exercises the timing and concurrency helpers: the AsyncUpdater that spaces out calls to its
 * delegate, the WatchDog that fires when not triggered in time, TimedLock and BooleanLock,
 * cancellation of an enumeration, and the ETRStopWatch estimate of time remaining. Waits are
 * bounded by timeouts, so a hang shows up as a failed assert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Helper;
using Xunit;

namespace Tests
{
    public class TaskAndTimingTests
    {
        [Fact]
        public void AsyncUpdaterHandsDataToItsDelegate()
        {
            var received = new BlockingQueue<string>();
            var calledAt = new List<long>();
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // The delegate may be called with null data, which this one ignores; only real items
            // are timed and queued.
            var updater = new AsyncUpdater<string>(data =>
            {
                if (data != null)
                {
                    calledAt.Add(clock.ElapsedMilliseconds);
                    received.Enqueue(data);
                }
                return Environment.TickCount;
            }) { MinimumInterval = 300, MaxQueueLength = 2 };
            // Data added before Active is set is not delivered; 'first' is the first item to
            // arrive.
            updater.AddData("dropped while inactive");
            updater.Active = true;
            updater.AddData("first");
            updater.AddData("second");
            Assert.Equal("first", Dequeue(received));
            Assert.Equal("second", Dequeue(received));
            updater.Active = false;
            // The second item comes in the tick of the first update and still waits.
            Assert.True(calledAt[1] - calledAt[0] >= 250);
        }

        /// <summary>
        /// Runs the blocking Dequeue on a pool thread, so a missing item fails the test after 10 s
        /// instead of blocking forever.
        /// </summary>
        private static T Dequeue<T>(BlockingQueue<T> queue)
        {
            var taken = Task.Run(() => queue.Dequeue());
            Assert.True(taken.Wait(10000));
            return taken.Result;
        }

        [Fact]
        public void WatchDogFiresOnlyWithoutATrigger()
        {
            using (var fired = new ManualResetEventSlim())
            using (var dog = new WatchDog(fired.Set, 1000))
            {
                // Two triggers 50 ms apart restart the 1000 ms window, so nothing fires within the
                // next 200 ms, but it does fire later.
                dog.Trigger();
                Thread.Sleep(50);
                dog.Trigger();
                Assert.False(fired.Wait(200));
                Assert.True(fired.Wait(10000));

                fired.Reset();
                dog.Trigger();
                // Stop after a trigger keeps it from firing, checked for 1500 ms, well past the
                // 1000 ms window.
                dog.Stop();
                Assert.False(fired.Wait(1500));
            }
        }

        [Fact]
        public void LocksAndCancellation()
        {
            var target = new object();
            using (TimedLock.Lock(target))
            {
                Exception timeout = null;
                // Tried from another thread while this one holds the lock, the 50 ms attempt fails
                // with LockTimeoutException.
                var other = new Thread(() => { try { TimedLock.Lock(target, TimeSpan.FromMilliseconds(50)); } catch (Exception e) { timeout = e; } });
                other.Start();
                other.Join();
                Assert.IsType<LockTimeoutException>(timeout);
            }
            // After release, the same short timeout succeeds.
            using (TimedLock.Lock(target, TimeSpan.FromMilliseconds(50))) { }

            var flag = new BooleanLock();
            using (flag.Lock())
                Assert.True(flag.Locked);
            Assert.False(flag.Locked);

            using (var cts = new CancellationTokenSource())
            {
                var taken = new List<int>();
                Assert.Throws<OperationCanceledException>(() =>
                {
                    // Cancelling after item 2 makes the loop throw OperationCanceledException
                    // before item 3 is taken.
                    foreach (var i in Enumerable.Range(1, 5).WithCancellation(cts.Token))
                    {
                        taken.Add(i);
                        if (i == 2)
                            cts.Cancel();
                    }
                });
                Assert.Equal(new[] { 1, 2 }, taken);
            }
        }

        [Fact]
        public void EstimatedTimeRemainingScalesWithTheStepsLeft()
        {
            var watch = new ETRStopWatch();
            watch.Start();
            Thread.Sleep(100);
            watch.Stop();
            // At step 1 of 4 about 100 ms has passed for one step and three steps remain, so the
            // estimate is about three times the elapsed time, within 20%.
            var remaining = watch.CalcEstimatedTimeRemaining(1, 4, false);
            Assert.InRange(remaining.TotalMilliseconds, 3 * watch.ElapsedMilliseconds * 0.8, 3 * watch.ElapsedMilliseconds * 1.2);
            // When the current step equals the total, no time remains.
            Assert.Equal(TimeSpan.Zero, watch.CalcEstimatedTimeRemaining(4, 4));

            // The moving median keeps the last ten values: the first of six whole-step values drops
            // out, leaving five whole-step and five half-step values.
            watch.Reset();
            watch.Start();
            Thread.Sleep(100);
            watch.Stop();
            for (int i = 0; i < 11; i++)
                remaining = watch.CalcEstimatedTimeRemaining(i < 6 ? 1 : 2, 4);
            // Per-step values are E at step 1 and E/2 at step 2, where E is the elapsed time; the
            // median of five of each is 0.75 E, and with two of four steps left that gives 1.5 E.
            Assert.InRange(remaining.TotalMilliseconds, 1.5 * watch.ElapsedMilliseconds - 1, 1.5 * watch.ElapsedMilliseconds + 1);
        }
    }
}
