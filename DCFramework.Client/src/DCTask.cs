using System;
using System.Collections.Generic;

namespace DCFramework.Protocol
{
    /// <summary>
    /// One task as it is sent to the compute service: the target object as XML, the name of its
    /// public parameterless method, its type's regular name and the assemblies it needs.
    /// </summary>
    [Serializable]
    public class DCTask
    {
        private string xmlTargetObject = null;
        private string targetMethodName = null;
        private string targetTypeFullName = null;
        private IList<byte[]> dependencyAsmList = null;

        public DCTask(string _xmlTargetObject, string _targetMethodName, string _targetTypeFullName, IList<byte[]> _dependencyAsmList)
        {
            this.xmlTargetObject = _xmlTargetObject;
            this.targetMethodName = _targetMethodName;
            this.targetTypeFullName = _targetTypeFullName;
            this.dependencyAsmList = _dependencyAsmList;
        }

        public string XmlTargetObject
        {
            get { return xmlTargetObject; }
        }

        public string TargetMethodName
        {
            get { return targetMethodName; }
        }

        public string TargetTypeFullName
        {
            get { return targetTypeFullName; }
        }

        public IList<byte[]> DependencyAsmList
        {
            get { return dependencyAsmList; }
        }
    }
}
