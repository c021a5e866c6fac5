/*
 * Tracks one Job. Start creates a TaskDispatcher for each task, and each dispatcher runs in the
 * background; the dispatchers are stored by task ID. IsFinished and both GetResult overloads only
 * read dispatcher state and never block, so callers poll them. Each result is a new TaskResult
 * built from a dispatcher's Result and Exception, with the error flag set when its state is Error.
 */
using System;
using System.Collections.Generic;
using ESBasic;
using System.Collections;
using DCFramework.Protocol;

namespace DCFramework.Client
{
    /// <summary>
    /// 保存和跟踪一个Job的执行状态，且返回Job执行的结果。
    /// </summary>
    public class JobMonitor
    {
        /// <summary>
        /// key是Task的ID
        /// </summary>
        private IDictionary<string, TaskDispatcher> dispatcherDic = new Dictionary<string, TaskDispatcher>();
        private IDCService dCService = null;
        private Job targetJob = null;

        public JobMonitor(IDCService _dCService, Job job)
        {  
            dCService = _dCService;
            targetJob = job;        
        }

        //开始执行
        public void Start()
        {
            // Once any dispatcher exists, a repeated Start returns without doing anything.
            if (dispatcherDic.Count > 0)
            {
                return;
            }

            foreach (Task task in targetJob.TaskList)
            {
                TaskDispatcher dispatcher = new TaskDispatcher(this.dCService, task);
                dispatcher.Dispatch();
                // Dispatch runs before Add, so when two tasks share an ID, Add throws after the
                // second one has already been started, and the tasks after it in the list are
                // never dispatched.
                dispatcherDic.Add(task.ID, dispatcher);
            }        
        }

        /// <summary>
        /// 进程是否结束
        /// </summary>
        /// <returns></returns>
        public bool IsFinished()
        {
            // True when no dispatcher is still Excuting; an empty dictionary, before Start or for
            // a job with no tasks, counts as finished.
            foreach (TaskDispatcher tDispatcher in dispatcherDic.Values)
            {
                if (tDispatcher.State == TaskState.Excuting)
                {
                    return false;
                }
            }
            return true;            
        }

        /// <summary>
        /// 返回一个Task的执行结果
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns>当没有结束时为null</returns>
        public TaskResult GetResult(string taskID)
        {
            // A null or unknown ID throws, while a known task that is still running gives null.
            if (taskID == null || !dispatcherDic.ContainsKey(taskID))
            {
                throw new Exception(string.Format("Target Task named {0} is not existed !", taskID == null ? "" : taskID));
            }

            TaskDispatcher dispatcher = dispatcherDic[taskID];
            if (dispatcher.State == TaskState.Excuting)
            {
                return null;
            }
            else
            {
                return new TaskResult(taskID, dispatcher.Result, dispatcher.Exception, dispatcher.State == TaskState.Error);
            }
        }

        /// <summary>
        /// 返回整个Job的执行结果，返回整个job执行的结果。
        /// </summary>
        /// <returns>当整个job没有结束时返回null</returns>
        /// key: 是Task的ID, value是Task的执行结果
        public IDictionary<string, TaskResult> GetResult()
        {
            // Returns null until every task is done, so this overload never gives partial results.
            if (!this.IsFinished())
            {
                return null;
            }

            IDictionary<string, TaskResult> retDic = new Dictionary<string, TaskResult>();
            foreach (string taskID in dispatcherDic.Keys)
            {
                TaskDispatcher dispatcher = dispatcherDic[taskID];
                retDic.Add(taskID, new TaskResult(taskID, dispatcher.Result, dispatcher.Exception, dispatcher.State == TaskState.Error));
            }
            return retDic;
        }
    }
}
