// Stand-in for part of the ESBasic library, which no registry serves: written from this project's callers.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace ESBasic.Helpers
{
    public static class FileHelper
    {
        public static byte[] ReadFileReturnBytes(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }
    }

    public static class SerializeHelper
    {
        /// <summary>
        /// The object as XML text.
        /// </summary>
        public static string XmlObject(object obj)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The object of the given type read back from XML text.
        /// </summary>
        public static object ObjectXml(string xml, Type targetType)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return new XmlSerializer(targetType).Deserialize(reader);
            }
        }
    }

    public static class TypeHelper
    {
        /// <summary>
        /// The type's full name and its assembly's simple name, such as "Ns.Foo,Bar".
        /// </summary>
        public static string GetTypeRegularName(Type type)
        {
            return type.FullName + "," + type.Assembly.GetName().Name;
        }

        /// <summary>
        /// Looks through the assemblies already loaded, since one loaded from bytes is not found by
        /// name; otherwise the loader is asked.
        /// </summary>
        public static Type GetTypeByRegularName(string regularName)
        {
            int comma = regularName.LastIndexOf(',');
            string typeName = regularName.Substring(0, comma);
            string assemblyName = regularName.Substring(comma + 1);
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name == assemblyName)
                {
                    Type type = assembly.GetType(typeName);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }
            return Type.GetType(regularName, true);
        }
    }

    public static class ReflectionHelper
    {
        /// <summary>
        /// The public method of that name whose parameters have the given types, or null.
        /// </summary>
        public static MethodInfo SearchMethod(Type type, string methodName, Type[] argTypes)
        {
            return type.GetMethod(methodName, argTypes);
        }
    }
}
