/*
 * Lists what to do when a name is taken: new version, new document or overwrite. Values start at
 * 1.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common.Management;

using LfPortable.Security.Principal;

using NLog;

namespace Obnevio.WebAccess.Common
{
	public enum WA_Name_Conflict_Resolution
	{
		NewVersion = 1,
		NewDocument = 2,
		Overwrite = 3
	}
}
