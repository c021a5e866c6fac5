/*
 * Describes one unit of work: an object, the name of a public method to call on it, an ID, and
 * optionally the ID of an existing remote AppDomain. TaskDispatcher serializes the target object
 * to XML and sends it with the method name. Whether a new domain is used depends only on the
 * domain ID being null.
 */
namespace DCFramework.Client
{
    /// <summary>
    /// 一个任务，用户独立性质的计算任务在计算网格中调度的基本单位
    /// </summary>
    public class Task
    {
        /// <summary>
        /// JobMonitor uses this as a dictionary key, so it must be non-null and unique within a
        /// Job.
        /// </summary>
        private string iD = "";
        /// <summary>
        /// 任务的目标对象
        /// </summary>
        private object targetObject = null;
        /// <summary>
        /// 任务的目标对象的方法的名称（方法必须是public）
        /// </summary>
        private string targetMethodName = "";
        /// <summary>
        /// 如果等于null，则标示创建一个新的AppDomain，否则在指定的AppDomain中执行任务
        /// </summary>
        private string targetAppDomainID = null;

        public Task()
        {
        }

        /// <summary>
        /// Leaves the domain ID null, so the task runs in a newly created AppDomain.
        /// </summary>
        public Task(string id, object target, string methodName): this(id, target, methodName, null)
        {
        }

        public Task(string id, object target, string methodName, string appDomainID)
        {
            this.iD = id;
            this.targetObject = target;
            this.targetMethodName = methodName;
            this.targetAppDomainID = appDomainID;
        }

        public string ID
        {
            get { return iD; }
            set { iD = value; }
        }

        public object TargetObject
        {
            get { return targetObject; }
            set { targetObject = value; }
        }

        public string TargetMethodName
        {
            get { return targetMethodName; }
            set { targetMethodName = value; }
        }

        public string TargetAppDomainID
        {
            get { return targetAppDomainID; }
            set { targetAppDomainID = value; }
        }
    }
}
