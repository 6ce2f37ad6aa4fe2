using System.Web;
using System.Configuration;
using System.Xml;

namespace Obnevio.WebAccess.Common.Interfaces
{
	/// <summary>
	/// web.config section handler for <customizeLogin/>
	/// </summary>
	public class LoginModuleConfigSectionHandler : IConfigurationSectionHandler
    {
        /// <summary>
        /// IConfigurationSectionHandler implemented
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="configContext"></param>
        /// <param name="section"></param>
        /// <returns></returns>
		public object Create(object parent, object configContext, XmlNode section)
		{
			LoginModuleFactory factory = new LoginModuleFactory();
			// Both the assembly and type attributes are required; a missing attribute throws here.
			string assembly = section.Attributes["assembly"].InnerText;
			string type = section.Attributes["type"].InnerText;

			ILoginModule login = factory.Create(assembly , type);
			if (login != null)
			{
				// The whole XML section is handed to the module so it can read its own settings.
				login.SetDefinition(section);
			}
			return login;
		}
    }
}
