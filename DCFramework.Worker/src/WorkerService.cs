/*
 * Exposes the worker's domain and job operations as a remotable service by forwarding each call to
 * a DCAppDomainManager. The manager must be assigned through the setter before any call, because
 * every method uses it directly. CreateDCAppDomain generates the domain ID itself.
 */
using System;
using System.Collections.Generic;
using DCFramework.Protocol;

namespace DCFramework.Worker
{
    public class WorkerService:MarshalByRefObject,IWorkerService,IDCService
    {
        private DCAppDomainManager dCAppDomainManager = null;

        public DCAppDomainManager DCAppDomainManager
        {
            set
            {
                this.dCAppDomainManager = value;
            }
        }
        public object Compute(DCTask job,string targetAppDomainID)
        {
            return this.dCAppDomainManager.Compute(job,targetAppDomainID);
        }
        public void CreateAppDomain(string domainID, IList<byte[]> assemblyList)
        {
            this.dCAppDomainManager.CreateAppDomain(domainID, assemblyList);
        }

        public void TerminateAppDomain(string domainID)
        {
            this.dCAppDomainManager.TerminateAppDomain(domainID);
        }

        public string CreateDCAppDomain(IList<byte[]> assemblyList)
        {
            // A new GUID string practically never clashes with an existing ID in the manager's
            // duplicate check. It is returned so the caller can target or terminate the domain
            // later.
            string domainID = Guid.NewGuid().ToString();
            this.CreateAppDomain(domainID, assemblyList);
            return domainID;
        }

        public void TerminateDCAppDomain(string domainID)
        {
            this.TerminateAppDomain(domainID);
        }

        /// <summary>
        /// The service stays offered however long it is idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
