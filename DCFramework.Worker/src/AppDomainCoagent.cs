/*
 * Hosts work inside an isolated application domain and is reached from DCAppDomain through a
 * proxy. Dependency assemblies are loaded from raw bytes first. Call then rebuilds the target
 * object from XML and invokes a parameterless method on it, so its types resolve in this domain.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ESBasic;
using ESBasic.Helpers;
using ESBasic.Collections;

namespace DCFramework.Worker
{
    public sealed class AppDomainCoagent : MarshalByRefObject
    {

        public void LoadAssemblyFrom(byte[] assBuff)
        {
            // This runs in the domain that owns this object, so the bytes load there and not in
            // the caller's domain.
            Assembly.Load(assBuff);
        }

        /// <summary>
        /// 在应用程序域中执行方法。
        /// </summary>
        /// <param name="targetTypeFullName">目标类型的名称。</param>
        /// <param name="xmlObj">目标对象序列化为XML后的结果。</param>
        /// <param name="methodName">指向的方法，这里的方法是不带参数的方法。</param>
        /// <returns>返回调用结果。</returns>
        public object Call(string targetTypeFullName, string xmlObj, string methodName)
        {
            Type targetAssemblyType = TypeHelper.GetTypeByRegularName(targetTypeFullName);
            object targetObj = SerializeHelper.ObjectXml(xmlObj, targetAssemblyType);
            MethodInfo methodInfo = ReflectionHelper.SearchMethod(targetObj.GetType(), methodName, new Type[0]);
            // The result crosses back over the domain boundary, so it must be serializable or
            // marshal by reference.
            return methodInfo.Invoke(targetObj, null);            
        }


        public IList<string> GetAssemblies()
        {
            Assembly[] asmList = AppDomain.CurrentDomain.GetAssemblies();

            return CollectionConverter.ConvertAll(asmList, (Assembly ass) =>
            {
                return ass.FullName;
            });
        }
    }
}
