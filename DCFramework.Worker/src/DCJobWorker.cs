/*
 * Runs one DCTask, either in a given DCAppDomain or, when none is given, in a temporary domain.
 * The temporary domain is built from the task's dependency assemblies and unloaded afterwards.
 */
using DCFramework.Protocol;

namespace DCFramework.Worker
{
    public class DCJobWorker
    {
        public DCJobWorker(DCTask job)
            : this(job, null)
        { 
        }

        private DCTask dCTask = null;
        private DCAppDomain targetAppDomain = null;

        public DCJobWorker(DCTask job,DCAppDomain domain)
        {
            this.dCTask = job;
            this.targetAppDomain = domain;
        }


        public object Excute()
        {
            if (this.targetAppDomain != null)
            {
                return this.targetAppDomain.Call(dCTask.TargetTypeFullName,dCTask.XmlTargetObject,dCTask.TargetMethodName);
            }
            else
            {
                // A fresh domain is created for each such call and unloaded in the finally block,
                // so its assemblies do not outlive the job, even when the call throws.
                DCAppDomain appDomain = new DCAppDomain("Temporary", this.dCTask.DependencyAsmList);
                try
                {
                    return appDomain.Call(dCTask.TargetTypeFullName, dCTask.XmlTargetObject, dCTask.TargetMethodName);
                }
                finally
                {
                    appDomain.Terminate();
                }
            }
        }
    }
}
