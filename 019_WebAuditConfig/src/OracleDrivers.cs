/*
 * Lists installed ODBC driver names that begin with "oracle ", ignoring case. The names are read
 * as value names of the machine-wide ODBC drivers registry key, which is opened read-only. The key
 * is opened when enumeration starts and disposed when it ends or the enumerator is disposed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Win32;

namespace WebAuditConfig
{
	public class OracleDrivers : IEnumerable<string>
	{
		#region IEnumerable<string> Members

		public IEnumerator<string> GetEnumerator()
		{
            using (RegistryKey key = OpenOdbcKey())
            {
                foreach (string value in key.GetValueNames())
                {
                    if (value.ToLower().StartsWith("oracle "))
                        yield return value;
                }
            }
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

        private static RegistryKey OpenOdbcKey()
        {
            return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers", false);
        }

	}
}
