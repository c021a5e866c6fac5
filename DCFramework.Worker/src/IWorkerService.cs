/*
 * Worker operations: run a task in an AppDomain picked by ID, and create or end named AppDomains.
 */
using System.Collections.Generic;
using DCFramework.Protocol;

namespace DCFramework.Worker
{
    public interface IWorkerService
    {
        object Compute(DCTask job, string targetAppDomainID);

        void CreateAppDomain(string domainID, IList<byte[]> assemblyList);

        void TerminateAppDomain(string domainID);
    }
}
