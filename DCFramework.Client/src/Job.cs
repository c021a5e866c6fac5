/*
 * Groups Tasks that are dispatched together; JobMonitor walks TaskList in order and starts one
 * dispatcher per task. The list constructor keeps the given list object, while the params
 * constructor builds a new list from the array through CollectionConverter.
 */
using System.Collections.Generic;
using System.Collections;

namespace DCFramework.Client
{
    /// <summary>
    /// 一组相关任务，分配资源时应该一起考虑
    /// </summary>
    public class Job
    {
        private IList<Task> taskList = new List<Task>();

        public Job()
        {
        }

        public Job(IList<Task> list)
        {
            this.taskList = list;
        }

        public Job(params Task[] taskAry)
        {
            taskList = ESBasic.Collections.CollectionConverter.CopyAllToList(taskAry);
        }

        public IList<Task> TaskList
        {
            get { return taskList; }
            set { taskList = value; }
        }
    }
}
