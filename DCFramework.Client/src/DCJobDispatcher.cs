/*
 * Gives client code one entry point to an IDCService. It reads dependency DLLs into byte arrays to
 * create remote AppDomains, and it unloads them by ID. It runs work either as a whole Job, handing
 * back a JobMonitor at once, or as a single blocking call that polls that monitor until the task
 * ends. The DCService setter must be called before any other member, because every method goes
 * through the stored service.
 */
using System;
using System.Collections.Generic;
using DCFramework.Protocol;
using ESBasic.Helpers;

namespace DCFramework.Client
{
    public class DCJobDispatcher  
    {
        /// <summary>
        /// Null until the write-only DCService property assigns it.
        /// </summary>
        private IDCService dCService = null;

        public IDCService DCService
        {
            set { dCService = value; }
        }

        /// <summary>
        /// 创建AppDomain
        /// </summary>
        /// <param name="dependencyAssemblyPathAry">依赖的DLL</param>
        /// <returns></returns>
        public string CreateDCAppDomain( params string[] dependencyAssemblyPathAry)
        {
            // Each path is read whole, in argument order, into one byte array; with no arguments
            // an empty list is sent. The returned domain ID is what TerminateDCAppDomain and the
            // three-argument Dispatch expect.
            IList<byte[]> bytesList = new List<byte[]>();
            foreach (string file in dependencyAssemblyPathAry)
            {
                bytesList.Add(FileHelper.ReadFileReturnBytes(file)); 
            }
            return dCService.CreateDCAppDomain(bytesList);            
        }

        /// <summary>
        /// 卸载AppDomain
        /// </summary>
        /// <param name="domainID"></param>
        public void TerminateDCAppDomain(string domainID)
        {
            dCService.TerminateDCAppDomain(domainID);
        }

        /// <summary>
        /// 分配执行一个Task(非异步方式)
        /// </summary>
        /// <param name="target"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public object Dispatch(object target, string methodName)
        {
            // A null domain ID makes TaskDispatcher ship the target's referenced assemblies and
            // run the call in a new AppDomain.
            return Dispatch(target, methodName, null);
        }

        /// <summary>
        /// 分配执行一个Task(非异步方式)
        /// </summary>
        /// <param name="target"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        public object Dispatch(object target, string methodName, string targetAppDomainID)
        {
            // The job holds only this task, so a fixed ID is enough to look its result up in the
            // monitor.
            string taskID = "NoID";
            Task task = new Task(taskID, target, methodName, targetAppDomainID);
            Job job = new Job(task);
            JobMonitor jobMonitor = new JobMonitor(dCService, job);
            jobMonitor.Start();//开始执行
            //同步等待返回
            while (true)
            {
                // Polls every 10 ms and blocks the calling thread until the task leaves the
                // Excuting state.
                if (jobMonitor.IsFinished())
                {
                    TaskResult result = jobMonitor.GetResult(taskID);
                    // On failure the exception caught in TaskDispatcher is rethrown here;
                    // otherwise the remote method's return value comes back.
                    if (result.ErrorOccurred)
                    {
                        throw result.Exception;
                    }
                    else
                    {
                        return result.Result;
                    }
                }
                else
                {
                    System.Threading.Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// 分配一个Job
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        public JobMonitor Dispatch(Job job)
        {
            // Returns as soon as the tasks are started, and the caller polls IsFinished or
            // GetResult on the monitor.
            JobMonitor jobMonitor = new JobMonitor(dCService, job);
            jobMonitor.Start();
            return jobMonitor;
        }
    }
}
