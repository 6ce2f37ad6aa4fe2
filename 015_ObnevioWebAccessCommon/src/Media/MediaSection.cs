/*
 * Exposes the extension entries as the section's default collection, so they may be listed
 * directly inside the section element.
 */
using System.Configuration;

namespace Obnevio.WebAccess.Common.Media
{
	public class MediaSection : ConfigurationSection
	{
		[ConfigurationProperty( "extensions", IsDefaultCollection = true )]
		public MediaExtensionElementCollection Extensions
		{
			get
			{
				return (MediaExtensionElementCollection)this["extensions"];
			}
			set
			{
				this["extensions"] = value;
			}
		}
	}
}
