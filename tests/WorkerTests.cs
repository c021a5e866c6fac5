/*
 * Tests the worker side twice: DCAppDomainManager called directly, and the worker service reached
 * over Remoting through TestWorker, which starts it as its program does on a free loopback port.
 * The helpers build a DCTask from a SumTask as XML, its regular type name and, when needed, the
 * test assembly's bytes. SumTask.Count's per-domain counter shows whether a call ran in a kept
 * AppDomain or a new temporary one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DCFramework.Protocol;
using DCFramework.Worker;
using ESBasic.Helpers;
using Xunit;

namespace DCFramework.Tests
{
    public class DCAppDomainManagerTests
    {
        /// <summary>
        /// The test assembly's file bytes, so a worker AppDomain can load SumTask.
        /// </summary>
        internal static IList<byte[]> TestAssembly()
        {
            return new List<byte[]> { File.ReadAllBytes(typeof(SumTask).Assembly.Location) };
        }

        /// <summary>
        /// Targets the range 1 to 10; a null assembly list suits a named domain that already holds
        /// the assembly.
        /// </summary>
        internal static DCTask SumTaskCall(string methodName, IList<byte[]> assemblyList)
        {
            SumTask target = new SumTask { From = 1, To = 10 };
            return new DCTask(SerializeHelper.XmlObject(target), methodName, TypeHelper.GetTypeRegularName(typeof(SumTask)), assemblyList);
        }

        [Fact]
        public void ComputeWithNoOrUnknownDomainRunsInANewTemporaryDomain()
        {
            DCAppDomainManager manager = new DCAppDomainManager();
            // A null ID runs the task in a temporary domain, and so does an unknown ID, which is
            // why Count gives 1 both times; afterwards no job is left running, so the count is 0
            // and the manager may be disposed.
            Assert.Equal(55, manager.Compute(SumTaskCall("Sum", TestAssembly()), null));
            Assert.Equal(1, manager.Compute(SumTaskCall("Count", TestAssembly()), "unknown"));
            Assert.Equal(1, manager.Compute(SumTaskCall("Count", TestAssembly()), null));
            Assert.Equal(0, manager.CurrentJobCount);
            Assert.True(manager.CanDispose());
        }

        [Fact]
        public void NamedDomainIsKeptUntilTerminated()
        {
            DCAppDomainManager manager = new DCAppDomainManager();
            // Creating a domain with the same ID again throws, and later calls need no assembly
            // bytes, since the domain already lists the assembly.
            manager.CreateAppDomain("named", TestAssembly());
            Assert.Contains(typeof(SumTask).Assembly.FullName, manager.Get("named").GetAssemblies());
            Assert.Throws<Exception>(() => manager.CreateAppDomain("named", null));
            Assert.Equal(1, manager.Compute(SumTaskCall("Count", null), "named"));
            Assert.Equal(2, manager.Compute(SumTaskCall("Count", null), "named"));

            // Terminating a null or unknown ID is no error.
            manager.TerminateAppDomain(null);
            manager.TerminateAppDomain("unknown");
            manager.TerminateAppDomain("named");
            Assert.False(manager.Contains("named"));
            // A domain may be created with no assemblies; Dispose removes every domain still kept.
            manager.CreateAppDomain("other", null);
            manager.Dispose();
            Assert.Empty(manager.GetAll());
        }
    }

    /// <summary>
    /// One worker for the whole test run, started as its program starts it, on a free loopback port.
    /// </summary>
    internal static class TestWorker
    {
        /// <summary>
        /// Initialized once on first use, so both test classes and the dispatcher tests share one
        /// worker and one registered channel.
        /// </summary>
        public static readonly IDCService Service = Start();

        private static IDCService Start()
        {
            // Port 0 lets the system pick a free port; the listener is stopped to release it
            // before Program.Start binds it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Program.Start(port);
            return (IDCService)Activator.GetObject(typeof(IDCService), "tcp://127.0.0.1:" + port + "/" + Program.ServiceUri);
        }
    }

    public class WorkerServiceTests
    {
        [Fact]
        public void NamedDomainComputesOverRemotingUntilTerminated()
        {
            // Over Remoting the service chooses the domain ID and returns it.
            string domainID = TestWorker.Service.CreateDCAppDomain(DCAppDomainManagerTests.TestAssembly());
            Assert.Equal(55, TestWorker.Service.Compute(DCAppDomainManagerTests.SumTaskCall("Sum", null), domainID));
            Assert.Equal(1, TestWorker.Service.Compute(DCAppDomainManagerTests.SumTaskCall("Count", null), domainID));
            Assert.Equal(2, TestWorker.Service.Compute(DCAppDomainManagerTests.SumTaskCall("Count", null), domainID));
            TestWorker.Service.TerminateDCAppDomain(domainID);
            // After termination the ID is unknown, so the task must carry the assembly bytes and
            // runs in a new temporary domain, counting from 1.
            Assert.Equal(1, TestWorker.Service.Compute(DCAppDomainManagerTests.SumTaskCall("Count", DCAppDomainManagerTests.TestAssembly()), domainID));
        }

        [Fact]
        public void FailingMethodReachesTheCallerAsAnException()
        {
            // The failure crosses Remoting with Fail's exception as the InnerException.
            Exception exception = Assert.ThrowsAny<Exception>(() => TestWorker.Service.Compute(DCAppDomainManagerTests.SumTaskCall("Fail", DCAppDomainManagerTests.TestAssembly()), null));
            Assert.Equal("Fail was called", exception.InnerException.Message);
        }
    }
}
