/*
 * Maps one configuration entry that pairs a file extension with a MIME type. The extension is
 * required and is the entry's unique key.
 */
namespace Obnevio.WebAccess.Common.Media
{
	using System.Configuration;

	public class MediaExtensionElement : ConfigurationElement
	{
		[ConfigurationProperty( "extension", IsKey = true, IsRequired = true )]
		public string Extension
		{
			get
			{
				return (string)this["extension"];
			}
			set
			{
				this["extension"] = value;
			}
		}

		[ConfigurationProperty( "mime", IsRequired = true )]
		public string Mime
		{
			get
			{
				return (string)this["mime"];
			}
			set
			{
				this["mime"] = value;
			}
		}
	}
}
