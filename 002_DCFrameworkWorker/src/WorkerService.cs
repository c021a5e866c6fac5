using System;
using System.Collections.Generic;
using DCFramework.Protocol;

namespace DCFramework.Worker
{
    public class WorkerService:MarshalByRefObject,IWorkerService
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
    }
}
