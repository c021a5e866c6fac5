using System.Collections.Generic;

namespace DCFramework.Protocol
{
    /// <summary>
    /// The compute service that DCJobDispatcher sends its tasks to.
    /// </summary>
    public interface IDCService
    {
        /// <summary>
        /// Creates an AppDomain holding the given assemblies and returns its ID.
        /// </summary>
        string CreateDCAppDomain(IList<byte[]> assemblyList);

        void TerminateDCAppDomain(string domainID);

        /// <summary>
        /// Runs the task in the AppDomain with that ID, or in a temporary one when it is null.
        /// </summary>
        object Compute(DCTask task, string targetAppDomainID);
    }
}
