/*
 * Wraps one application domain, named by an ID, together with the AppDomainCoagent proxy created
 * inside it. The constructor creates the domain and loads the given assemblies through the proxy.
 * If any load fails, it unloads the domain again. Call and GetAssemblies forward to the proxy
 * until Terminate unloads the domain.
 */
using System;
using System.Collections.Generic;
using ESBasic;
using ESBasic.Helpers;
using ESBasic.Collections;


namespace DCFramework.Worker
{
    public class DCAppDomain
    {
        private AppDomain appDomain = null;
        private AppDomainCoagent appDomainCoagentTP = null;
        private string iD = "";

        public DCAppDomain(string _id, IList<byte[]> assemblyList)
        {
            this.iD = _id;
            this.appDomain = AppDomain.CreateDomain(_id);
            // AppDomainCoagent derives from MarshalByRefObject, so this returns a proxy whose
            // calls execute in the new domain.
            this.appDomainCoagentTP = (AppDomainCoagent)this.appDomain.CreateInstanceAndUnwrap("DCFramework.Worker", "DCFramework.Worker.AppDomainCoagent");
            if ( assemblyList != null)
            {
                try
                {
                    foreach (byte[] buff in assemblyList)
                    {
                        this.appDomainCoagentTP.LoadAssemblyFrom(buff);
                    }
                }
                catch
                {
                    // The partly loaded domain is unloaded before the exception is rethrown, so a
                    // failed assembly load does not leave the domain behind.
                    this.Terminate();
                    throw;
                }
            }
        }
        public string ID
        {
            get { return this.iD; }
        }

        public void Terminate()
        {
            AppDomain.Unload(appDomain);
        }


        public object Call(string targetTypeFullName, string xmlObj, string methodName)
        {
            return this.appDomainCoagentTP.Call(targetTypeFullName,xmlObj, methodName);
        }


        public IList<string> GetAssemblies()
        {
            return this.appDomainCoagentTP.GetAssemblies();
        }
    }
}
