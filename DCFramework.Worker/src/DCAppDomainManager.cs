/*
 * Keeps named DCAppDomain instances, runs jobs in them and counts the jobs in flight. Compute uses
 * the registered domain for an ID when there is one. Otherwise it passes null, which makes
 * DCJobWorker use a temporary domain. Domains are unloaded one at a time, or all at once in
 * Dispose, and CanDispose reports whether no job is running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DCFramework.Protocol;
using ESBasic.ObjectManagement.Managers;


namespace DCFramework.Worker
{
    /// <summary>
    /// 执行并发。
    /// </summary>
    public class DCAppDomainManager : ObjectManager<string, DCAppDomain>, IDisposable
    {
        private int currentJobCount = 0;

        public int CurrentJobCount
        {
            get { return this.currentJobCount; }
        }

        public object Compute(DCTask job,string targetAppDomainID)
        {
            try
            {
                // Interlocked keeps the count correct when jobs run concurrently. The finally
                // block decrements it even when the job throws, so CanDispose sees the count
                // return to zero.
                Interlocked.Increment(ref this.currentJobCount);
                DCAppDomain appDomain = null;
                // A null or unregistered ID leaves appDomain null. For example, Compute(job, "x")
                // with no domain "x" registered runs the job in a temporary domain.
                if (targetAppDomainID != null && this.Contains(targetAppDomainID))
                {
                    appDomain = this.Get(targetAppDomainID);
                }

                DCJobWorker worker = new DCJobWorker(job,appDomain);
                return worker.Excute();
            }
            finally
            {
                Interlocked.Decrement(ref this.currentJobCount);
            }
        }

        public void CreateAppDomain(string domainID, IList<byte[]> assemblyList)
        {
            if( this.Contains(domainID) )
            {
                throw new Exception("DCAppDomain with the same id has already existed !");
            }
            DCAppDomain appDomain = new DCAppDomain(domainID, assemblyList);

            this.Add(domainID,appDomain);
        }

        public void TerminateAppDomain(string domainID)
        {
            // A null ID is ignored and is never passed to Get.
            if (domainID == null)
            {
                 //do nothing
            }
            else
            {
                DCAppDomain appDomain = this.Get(domainID);
                if (appDomain == null)
                {
                    return;
                }
                appDomain.Terminate();
                this.Remove(domainID);
            }
        }

        public bool CanDispose()
        {
            return this.currentJobCount == 0;
        }

        public void Dispose()
        {
            // Each domain is unloaded before the registry is cleared.
            foreach (DCAppDomain domain in this.GetAll())
            {
                domain.Terminate();
            }
            this.Clear();
        }
    }
}
