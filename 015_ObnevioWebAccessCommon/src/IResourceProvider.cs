/*
 * Maps a resource name to a URL string.
 */
namespace Obnevio.WebAccess.Common
{
	public interface IResourceProvider
	{
		string GetResourceURL(string resourceName);
	}
}
