using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Web.Util.Security
{
    /// <summary>
    /// Binder for BinaryFormatter that only lets types of the valid assemblies be deserialized, so
    /// that bytes sent by a client cannot make the server build any other object. Valid are the
    /// repository client's own assembly and, from the framework, the plain value and collection
    /// types in System, System.Collections and System.Collections.Generic; delegates never are.
    /// A generic type is valid only when each of its type arguments is.
    /// </summary>
    public class ValidSerializationBinder : SerializationBinder
    {
        private HashSet<string> m_validAssemblies;
        private HashSet<string> m_frameworkAssemblies;
        private HashSet<string> m_frameworkNamespaces;

        /// <summary>
        /// Must run before the binder is given to a formatter.
        /// </summary>
        public void Initialize()
        {
            m_validAssemblies = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Obnevio.RepositoryAccess" };
            m_frameworkAssemblies = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "mscorlib", "System", "System.Core" };
            m_frameworkNamespaces = new HashSet<string>(StringComparer.Ordinal) { "System", "System.Collections", "System.Collections.Generic" };
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            if (m_validAssemblies == null)
                throw new InvalidOperationException("ValidSerializationBinder is not initialized");

            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || !IsValid(type))
                throw new SerializationException(string.Format("Type '{0}' from assembly '{1}' may not be deserialized", typeName, assemblyName));
            return type;
        }

        private bool IsValid(Type type)
        {
            if (type.IsArray)
                return IsValid(type.GetElementType());
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsValid(arg))
                        return false;
                }
                type = type.GetGenericTypeDefinition();
            }
            string assembly = type.Assembly.GetName().Name;
            if (m_validAssemblies.Contains(assembly))
                return true;
            return m_frameworkAssemblies.Contains(assembly)
                && m_frameworkNamespaces.Contains(type.Namespace ?? "")
                && !typeof(Delegate).IsAssignableFrom(type)
                && type.Name != "DelegateSerializationHolder";
        }
    }
}
