using System;
using System.Reflection;

namespace Obnevio.WebAccess.Common.Interfaces
{
    /// <summary>
    /// factory to create ILoginModule
    /// </summary>
    public class LoginModuleFactory
    {
        /// <summary>
        /// create an instance of ILoginModule according to the given assembly and type
        /// </summary>
        /// <param name="assembly">name of the assembly</param>
        /// <param name="type">type of the class</param>
        /// <returns>instance of the object that implements ILoginModule</returns>
        public ILoginModule Create(string assembly, string type)
        { 
            // Loads by assembly name and creates the type through its public parameterless
            // constructor; an unknown type name gives null, which the caller checks.
            Assembly loginAssembly = AppDomain.CurrentDomain.Load(assembly);
            ILoginModule login = (ILoginModule)loginAssembly.CreateInstance(type);
            return login;
        } 
    }
}
