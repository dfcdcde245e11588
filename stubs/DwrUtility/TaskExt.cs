// Stand-in for the maker's DwrUtility library (not served): running list items as tasks with a limit on how many run at once.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DwrUtility.TaskExt;

namespace DwrUtility.TaskExt
{
    /// <summary>Progress callbacks of a limited task run.</summary>
    public class TaskMessage<T>
    {
        /// <summary>Called once before the first item starts.</summary>
        public Action Start { get; set; }

        /// <summary>
        /// Called after each item: its index in the list, the item, how many items have finished
        /// so far and how many there are in all.
        /// </summary>
        public Action<int, T, int, int> Processed { get; set; }
    }
}

namespace DwrUtility
{
    public static class TaskRunner
    {
        /// <summary>How long a batch waits for its items when a step may time out.</summary>
        private static readonly TimeSpan StepTimeout = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Runs action(index, item) for every item with at most limit running at once and returns
        /// when all are done. Failures are thrown together as an AggregateException at the end.
        /// </summary>
        public static void RunTaskLimited<T>(this List<T> items, int limit, Action<int, T> action, TaskMessage<T> message)
        {
            message?.Start?.Invoke();
            var done = new int[1];
            var run = new LimitedRun<T>(items, 0, items.Count, limit, action, message, done);
            run.Wait(null);
            run.ThrowFailures();
        }

        /// <summary>
        /// Runs action for every item, batchSize items at a time with at most limit running at once,
        /// and hands each finished batch to batchDone. With allowStepTimeout, a batch waits at most
        /// StepTimeout, and an item whose step failed or was still running is left out of what
        /// batchDone gets; without it, the run waits for every item and throws their failures.
        /// </summary>
        public static void RunTaskLimitedBatchProcessing<T>(this List<T> items, int limit, int batchSize, bool allowStepTimeout,
            Action<T> action, Action<List<T>> batchDone, TaskMessage<T> message)
        {
            message?.Start?.Invoke();
            var done = new int[1];
            batchSize = Math.Max(1, batchSize);
            for (var start = 0; start < items.Count; start += batchSize)
            {
                var count = Math.Min(batchSize, items.Count - start);
                var run = new LimitedRun<T>(items, start, count, limit, (i, item) => action(item), message, done);
                run.Wait(allowStepTimeout ? StepTimeout : (TimeSpan?)null);
                if (!allowStepTimeout)
                {
                    run.ThrowFailures();
                }
                batchDone?.Invoke(run.Finished());
            }
        }

        /// <summary>A fixed number of workers taking the items of one range in turn.</summary>
        private class LimitedRun<T>
        {
            private readonly List<T> _items;
            private readonly int _start;
            private readonly int _end;
            private readonly Action<int, T> _action;
            private readonly TaskMessage<T> _message;
            private readonly int[] _done;
            private readonly bool[] _ok;
            private readonly ConcurrentQueue<Exception> _failures = new ConcurrentQueue<Exception>();
            private readonly Task[] _workers;
            private int _next;
            private volatile bool _stopped;

            internal LimitedRun(List<T> items, int start, int count, int limit, Action<int, T> action, TaskMessage<T> message, int[] done)
            {
                _items = items;
                _start = start;
                _end = start + count;
                _action = action;
                _message = message;
                _done = done;
                _ok = new bool[count];
                _next = start;
                _workers = Enumerable.Range(0, Math.Max(1, Math.Min(limit, count))).Select(n => Task.Run((Action)Work)).ToArray();
            }

            private void Work()
            {
                while (!_stopped)
                {
                    var i = Interlocked.Increment(ref _next) - 1;
                    if (i >= _end) return;
                    var item = _items[i];
                    try
                    {
                        _action(i, item);
                        _ok[i - _start] = true;
                    }
                    catch (Exception ex)
                    {
                        _failures.Enqueue(ex);
                    }
                    _message?.Processed?.Invoke(i, item, Interlocked.Increment(ref _done[0]), _items.Count);
                }
            }

            /// <summary>Waits for the workers, at most timeout when one is given; then no new item starts.</summary>
            internal void Wait(TimeSpan? timeout)
            {
                if (timeout.HasValue)
                {
                    Task.WaitAny(new[] { Task.WhenAll(_workers) }, timeout.Value);
                }
                else
                {
                    Task.WaitAny(Task.WhenAll(_workers));
                }
                _stopped = true;
            }

            internal void ThrowFailures()
            {
                var failures = _failures.Concat(_workers.Where(t => t.IsFaulted).SelectMany(t => t.Exception.InnerExceptions)).ToList();
                if (failures.Count > 0)
                {
                    throw new AggregateException(failures);
                }
            }

            /// <summary>The items whose step ran to the end without failing.</summary>
            internal List<T> Finished()
            {
                return Enumerable.Range(_start, _end - _start).Where(i => _ok[i - _start]).Select(i => _items[i]).ToList();
            }
        }
    }
}
