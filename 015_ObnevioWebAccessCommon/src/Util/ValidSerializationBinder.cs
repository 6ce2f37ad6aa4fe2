using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Limits what BinaryFormatter may create when a stored session is read back: types of the
    /// repository client and of the .NET Framework only.
    /// </summary>
    public class ValidSerializationBinder : SerializationBinder
    {
        private HashSet<string> m_allowedAssemblies;

        public void Initialize()
        {
            m_allowedAssemblies = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                typeof(Obnevio.RepositoryAccess.Session).Assembly.GetName().Name,
                typeof(object).Assembly.GetName().Name,
                typeof(Uri).Assembly.GetName().Name,
            };
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            string name = new AssemblyName(assemblyName).Name;
            if (m_allowedAssemblies == null || !m_allowedAssemblies.Contains(name))
            {
                throw new SerializationException("Type " + typeName + " from " + assemblyName + " may not be read back.");
            }
            return Type.GetType(typeName + ", " + assemblyName, true);
        }
    }
}
