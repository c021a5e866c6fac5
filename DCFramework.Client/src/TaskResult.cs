/*
 * Carries one task's outcome as JobMonitor reports it: the task ID, the return value, the captured
 * exception and an error flag. The class is marked Serializable, and the parameterless constructor
 * keeps the defaults of an empty ID, null values and no error.
 */
using System;

namespace DCFramework.Client
{
    [Serializable]
    public class TaskResult
    {
        private string taskID = "";
        /// <summary>
        /// 目标对象方法的返回值
        /// </summary>
        private object result = null;
        private Exception exception = null;
        /// <summary>
        /// True when the dispatcher ended in Error; Exception then holds the failure and Result
        /// stays null.
        /// </summary>
        private bool errorOccurred = false;

        public TaskResult()
        {
        }

        public TaskResult(string _taskID, object _result, Exception _exception, bool _errorOccurred)
        {
            this.taskID = _taskID;
            this.result = _result;
            this.exception = _exception;
            this.errorOccurred = _errorOccurred;
        }

        public string TaskID
        {
            get { return taskID; }
            set { taskID = value; }
        }

        public object Result
        {
            get { return result; }
            set { result = value; }
        }

        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        public bool ErrorOccurred
        {
            get { return errorOccurred; }
            set { errorOccurred = value; }
        }
    }
}
