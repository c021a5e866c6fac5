/*
 * Tests DCJobDispatcher against the one worker that TestWorker starts: a single dispatch returns
 * the value or rethrows the remote failure, a created AppDomain keeps SumTask's static counter
 * until it is terminated, and a job's monitor holds each task's result or error under its task ID.
 * Further cases cover an empty job, unknown task IDs, a second Start and a task with no target.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DCFramework.Client;
using Xunit;

namespace DCFramework.Tests
{
    public class DCJobDispatcherTests
    {
        /// <summary>
        /// Every test gets its own dispatcher, but all share one worker process, so a test that
        /// creates an AppDomain terminates it.
        /// </summary>
        private readonly DCJobDispatcher dispatcher = new DCJobDispatcher { DCService = TestWorker.Service };
        private readonly SumTask target = new SumTask { From = 1, To = 10 };

        /// <summary>
        /// Waits at most 3000 times 10 ms, about 30 seconds, then asserts, so a job that hangs
        /// fails the test instead of blocking it.
        /// </summary>
        private static void WaitUntilFinished(JobMonitor jobMonitor)
        {
            for (int i = 0; i < 3000 && !jobMonitor.IsFinished(); i++)
            {
                Thread.Sleep(10);
            }
            Assert.True(jobMonitor.IsFinished());
        }

        [Fact]
        public void DispatchReturnsTheValueAndRethrowsARemoteFailure()
        {
            Assert.Equal(55, dispatcher.Dispatch(target, "Sum"));
            Exception exception = Assert.ThrowsAny<Exception>(() => dispatcher.Dispatch(target, "Fail"));
            // The remote failure arrives wrapped; SumTask.Fail's own exception is its
            // InnerException.
            Assert.Equal("Fail was called", exception.InnerException.Message);
        }

        [Fact]
        public void DispatchIntoACreatedDomainUntilItIsTerminated()
        {
            // Count's static counter lives per AppDomain: the kept domain answers 1 and then 2,
            // and once terminated its ID no longer names a kept domain, so the next call counts
            // from 1 again.
            string domainID = dispatcher.CreateDCAppDomain(typeof(SumTask).Assembly.Location);
            Assert.Equal(1, dispatcher.Dispatch(target, "Count", domainID));
            Assert.Equal(2, dispatcher.Dispatch(target, "Count", domainID));
            dispatcher.TerminateDCAppDomain(domainID);
            Assert.Equal(1, dispatcher.Dispatch(target, "Count", domainID));
        }

        [Fact]
        public void DispatchedJobKeepsEveryTasksResult()
        {
            // Sums 1 to 10 and 11 to 20 give 55 and 155; the Fail task is recorded as an error
            // rather than thrown.
            Job job = new Job(new Task("1 to 10", target, "Sum"), new Task("11 to 20", new SumTask { From = 11, To = 20 }, "Sum"), new Task("fail", target, "Fail"));
            JobMonitor jobMonitor = dispatcher.Dispatch(job);
            WaitUntilFinished(jobMonitor);
            Assert.Equal(55, jobMonitor.GetResult("1 to 10").Result);

            IDictionary<string, TaskResult> results = jobMonitor.GetResult();
            Assert.Equal(3, results.Count);
            Assert.Equal(155, results["11 to 20"].Result);
            Assert.False(results["11 to 20"].ErrorOccurred);
            Assert.True(results["fail"].ErrorOccurred);
            Assert.Equal("Fail was called", results["fail"].Exception.InnerException.Message);
        }

        [Fact]
        public void EmptyJobIsFinishedAtOnceAndUnknownTaskIDsThrow()
        {
            // A job with no tasks is finished at once; asking for an unknown or null task ID
            // throws a plain Exception.
            JobMonitor jobMonitor = dispatcher.Dispatch(new Job());
            Assert.True(jobMonitor.IsFinished());
            Assert.Empty(jobMonitor.GetResult());
            Assert.Throws<Exception>(() => jobMonitor.GetResult("unknown"));
            Assert.Throws<Exception>(() => jobMonitor.GetResult(null));
        }

        [Fact]
        public void SecondStartDispatchesNothingAgain()
        {
            string domainID = dispatcher.CreateDCAppDomain(typeof(SumTask).Assembly.Location);
            // Dispatch already runs the task once (count 1); if the extra Start ran it again, the
            // check below would see 3 instead of 2.
            JobMonitor jobMonitor = dispatcher.Dispatch(new Job(new Task("count", target, "Count", domainID)));
            jobMonitor.Start();
            WaitUntilFinished(jobMonitor);
            Assert.Equal(2, dispatcher.Dispatch(target, "Count", domainID));
            dispatcher.TerminateDCAppDomain(domainID);
        }

        [Fact]
        public void TaskWithNoTargetObjectEndsInError()
        {
            // With a null target the recorded error is the NullReferenceException itself, not one
            // wrapping an inner exception as remote failures are.
            JobMonitor jobMonitor = dispatcher.Dispatch(new Job(new Task("no target", null, "Sum")));
            WaitUntilFinished(jobMonitor);
            TaskResult result = jobMonitor.GetResult("no target");
            Assert.True(result.ErrorOccurred);
            Assert.IsType<NullReferenceException>(result.Exception);
        }
    }
}
