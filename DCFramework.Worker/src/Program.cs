using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace DCFramework.Worker
{
    /// <summary>
    /// Starts the worker: offers WorkerService over .NET Remoting until a line is entered.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Clients reach the service at tcp://127.0.0.1:port/WorkerService.
        /// </summary>
        public const string ServiceUri = "WorkerService";

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9500;
            DCAppDomainManager dCAppDomainManager = Start(port);
            Console.WriteLine("WorkerService listens on tcp://127.0.0.1:{0}/{1}; enter a line to stop.", port, ServiceUri);
            Console.ReadLine();
            while (!dCAppDomainManager.CanDispose())
            {
                Thread.Sleep(100);
            }
            dCAppDomainManager.Dispose();
        }

        /// <summary>
        /// Joins a new DCAppDomainManager to a new WorkerService and offers that service on the port
        /// of this machine's loopback address.
        /// </summary>
        public static DCAppDomainManager Start(int port)
        {
            DCAppDomainManager dCAppDomainManager = new DCAppDomainManager();
            WorkerService workerService = new WorkerService();
            workerService.DCAppDomainManager = dCAppDomainManager;

            IDictionary properties = new Hashtable();
            properties["port"] = port;
            properties["bindTo"] = "127.0.0.1";
            ChannelServices.RegisterChannel(new TcpChannel(properties, null, null), false);
            RemotingServices.Marshal(workerService, ServiceUri);
            return dCAppDomainManager;
        }
    }
}
