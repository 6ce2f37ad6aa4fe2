/*
 * Holds the configured extension entries, creating each one as a MediaExtensionElement and keying
 * it by its Extension value.
 */
namespace Obnevio.WebAccess.Common.Media
{
	using System.Configuration;

	[ConfigurationCollection( typeof( MediaExtensionElement ) )]
	public class MediaExtensionElementCollection : ConfigurationElementCollection
	{
		#region Methods
		protected override ConfigurationElement CreateNewElement()
		{
			return new MediaExtensionElement();
		}

		protected override object GetElementKey( ConfigurationElement element )
		{
			return ( (MediaExtensionElement)element ).Extension;
		}
		#endregion
	}
}
