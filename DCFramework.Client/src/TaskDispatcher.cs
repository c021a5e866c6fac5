/*
 * Runs one Task remotely. Dispatch starts DispatchThread through an asynchronous delegate call and
 * returns at once. When no target domain is given, the worker collects assembly bytes; in every
 * case it serializes the target object to XML, calls IDCService.Compute, and records the result or
 * the exception. State stays Excuting until the worker finishes, and that is the value JobMonitor
 * polls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ESBasic;
using DCFramework.Protocol;

namespace DCFramework.Client
{
    public enum TaskState
    {
 	   /// <summary>
 	   /// Excuting is the starting state; Finished and Error are set once each, at the end of the
 	   /// worker.
 	   /// </summary>
 	   Excuting, Finished, Error
    }    

    /// <summary>
    /// 派发一个Task到网格中的一台计算机执行，并封装执行结果
    /// </summary>
    public class TaskDispatcher
    {        
        private IDCService dCService = null;
        private Task task = null;
        private Exception exception = null;
        private object result = null;
        private TaskState state = TaskState.Excuting;
        
        public TaskDispatcher(IDCService _dCService, Task _task)
        {
            dCService = _dCService;
            task = _task;
        }

        public Exception Exception
        {
            get { return exception; }
        }

        public object Result
        {
            get { return result; }
        }

        public TaskState State
        {
            get { return state; }
        }

        public void Dispatch()
        {
            CbSimple cbSimple = new CbSimple(DispatchThread);
            // No callback is passed, and every exception is caught inside DispatchThread, so
            // failures surface only through the Exception property.
            cbSimple.BeginInvoke(null, null);            
        }

        private void DispatchThread()
        {
            try
            {
                Assembly targetAss = task.TargetObject.GetType().Assembly;
                IList<byte[]> assBytesList = new List<byte[]>();
                // Assemblies are shipped only when a new AppDomain will be created; with an
                // existing domain ID the list goes out empty.
                if (task.TargetAppDomainID == null)
                {
                    AssemblyName[] assAry = targetAss.GetReferencedAssemblies();
                    foreach (AssemblyName ass in assAry)
                    {
                        if (assemblyIsFromNetFramework(ass.FullName))
                        {
                            continue;
                        }
                        if (ass.CodeBase != null)
                        {
                            assBytesList.Add(ESBasic.Helpers.FileHelper.ReadFileReturnBytes(ass.CodeBase));
                        }
                        else
                        {
                            string f = AppDomain.CurrentDomain.BaseDirectory + "\\" + ass.FullName.Split(',')[0] + ".dll";
                            if (System.IO.File.Exists(f))
                            {
                                assBytesList.Add(ESBasic.Helpers.FileHelper.ReadFileReturnBytes(f));
                            }
                        }
                    }
                    // The target's own assembly is added after its references, read from its
                    // Location.
                    if (!assemblyIsFromNetFramework(targetAss.FullName))
                    {
                        assBytesList.Add(ESBasic.Helpers.FileHelper.ReadFileReturnBytes(targetAss.Location));
                    }
                }

                // The object travels as XML text together with its regular type name, not as a
                // reference.
                string targetObjXml = ESBasic.Helpers.SerializeHelper.XmlObject(task.TargetObject);
                string targetObjTypeRegular = ESBasic.Helpers.TypeHelper.GetTypeRegularName(task.TargetObject.GetType());
                this.result = dCService.Compute(new DCTask(targetObjXml, task.TargetMethodName, targetObjTypeRegular, assBytesList), task.TargetAppDomainID);
                // Set only after result is assigned, so a Finished state always follows a stored
                // return value.
                this.state = TaskState.Finished;
            }
            catch (Exception ee)
            {
                // Catches any failure along the way, including file reads and serialization, not
                // only errors from Compute.
                this.exception = ee;
                this.state = TaskState.Error;
            }
        }

        //忽略.NetFramework中的程序集
        private bool assemblyIsFromNetFramework(string assemblyFullName)
        {
            // Matches on the prefix of the full name, so "System.Xml, ..." and "mscorlib, ..." are
            // skipped, as is any other assembly whose name starts with these letters.
            return assemblyFullName.StartsWith("System") || assemblyFullName.StartsWith("ms");
        }
    }
}
