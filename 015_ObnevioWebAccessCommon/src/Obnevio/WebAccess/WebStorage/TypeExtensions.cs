using System;
using System.Linq;

namespace Obnevio.WebAccess.WebStorage
{
    internal static class TypeExtensions
    {
        /// <summary>A type's name as code writes it: "DynamoDBStorageDictionary&lt;String&gt;" for a generic one.</summary>
        public static string GetFriendlyName(this Type type)
        {
            if (!type.IsGenericType)
            {
                return type.Name;
            }
            string name = type.Name.Substring(0, type.Name.IndexOf('`'));
            return name + "<" + string.Join(",", type.GetGenericArguments().Select(GetFriendlyName)) + ">";
        }
    }
}
