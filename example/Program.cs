/*
 * Drives a running worker over .NET Remoting with RangeSum tasks: one dispatch in a temporary
 * AppDomain, then one in an AppDomain it creates and ends, then a three-task job whose monitor it
 * polls before printing each task's value or error, and finally a failing dispatch whose rethrown
 * exception it catches.
 */
using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using DCFramework.Client;
using DCFramework.Protocol;

namespace DCFramework.Example
{
    /// <summary>
    /// A task: the sum of the whole numbers From to To, computed by the worker.
    /// </summary>
    public class RangeSum
    {
        public int From { get; set; }

        public int To { get; set; }

        public long Sum()
        {
            // A long total keeps large ranges exact: 1 to 100000 gives 5000050000, past
            // int.MaxValue.
            long sum = 0;
            for (int i = From; i <= To; i++)
            {
                sum += i;
            }
            return sum;
        }

        public long Fail()
        {
            throw new InvalidOperationException(string.Format("no sum wanted for {0} to {1}", From, To));
        }
    }

    /// <summary>
    /// Runs each job of DCJobDispatcher against a running worker.
    /// Arguments: host (localhost), port (9500), the end of the ranges to sum (100).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string host = args.Length > 0 ? args[0] : "localhost";
            string port = args.Length > 1 ? args[1] : "9500";
            int n = args.Length > 2 ? int.Parse(args[2]) : 100;

            ChannelServices.RegisterChannel(new TcpClientChannel(), false);
            DCJobDispatcher dispatcher = new DCJobDispatcher();
            dispatcher.DCService = (IDCService)Activator.GetObject(typeof(IDCService), string.Format("tcp://{0}:{1}/WorkerService", host, port));
            RangeSum target = new RangeSum { From = 1, To = n };

            Console.WriteLine("1. Dispatch(sum of 1 to {0}) in a temporary AppDomain: {1}", n, dispatcher.Dispatch(target, "Sum"));

            // The returned ID names the new AppDomain for the next dispatch and for its
            // termination.
            string domainID = dispatcher.CreateDCAppDomain(typeof(RangeSum).Assembly.Location);
            Console.WriteLine("2. CreateDCAppDomain: {0}", domainID);
            Console.WriteLine("2. Dispatch(sum of 1 to {0}) in that AppDomain: {1}", n, dispatcher.Dispatch(target, "Sum", domainID));
            dispatcher.TerminateDCAppDomain(domainID);
            Console.WriteLine("2. TerminateDCAppDomain: {0} ended", domainID);

            // With n = 100 the first two tasks give 5050 and 15050; the third calls Fail on the
            // same target, so the job holds a failed result beside two good ones.
            Job job = new Job(
                new Task("sum of 1 to " + n, target, "Sum"),
                new Task("sum of " + (n + 1) + " to " + (2 * n), new RangeSum { From = n + 1, To = 2 * n }, "Sum"),
                new Task("fail", target, "Fail"));
            JobMonitor jobMonitor = dispatcher.Dispatch(job);
            // Polls every 10 ms with no time limit, so a job that never finishes keeps this loop
            // running.
            while (!jobMonitor.IsFinished())
            {
                Thread.Sleep(10);
            }
            foreach (TaskResult result in jobMonitor.GetResult().Values)
            {
                // A failure that came from the worker is printed by its inner exception's message,
                // where the original error sits; other errors print their own message.
                Console.WriteLine("3. Dispatch(job), task \"{0}\": {1}", result.TaskID,
                    result.ErrorOccurred ? "error: " + (result.Exception.InnerException ?? result.Exception).Message : result.Result);
            }

            // Unlike a job, which records a failure in its TaskResult, a single Dispatch rethrows
            // it here.
            try
            {
                dispatcher.Dispatch(target, "Fail");
            }
            catch (Exception ee)
            {
                Console.WriteLine("4. Dispatch(Fail) rethrew: {0}", (ee.InnerException ?? ee).Message);
            }
        }
    }
}
