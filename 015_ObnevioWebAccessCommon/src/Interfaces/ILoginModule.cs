using System.Xml;
using System.Web;
using LFSO91Lib;
namespace Obnevio.WebAccess.Common.Interfaces
{
	/// <summary>
	/// Implement this interface for login modules that can forms authenticate
	/// </summary>
	public interface ILoginModule
	{
		/// <summary>
		/// Called immediately after the module is loaded. Use this to read the module
		/// definition, i.e. <Auth server="203.0.113.4" database="sql" provider="sampleProvider"/>
		/// </summary>
		/// <param name="definition">The module definition element, i.e. <Auth server="203.0.113.4" database="sql" provider="sampleProvider"/></param>
		void SetDefinition(XmlNode definition);
		
		/// <summary>
		/// Called before the login is attempted. Use this to intercept, modify a login request, or ereject
		/// a login request.
		/// </summary>
		/// <param name="server">The destination server for the login attempt.</param>
		/// <param name="repository">The destination repository for the login attempt.</param>
		/// <param name="httpRequest">The instance of the HttpRequest initiating this login.</param>
		/// <param name="username">The proposed username. Change this to modify the username used to log in.</param>
		/// <param name="password">The proposed password. Change this to modify the password used to log in.</param>
		/// <param name="context">Store any state info of your module in this object. It will be passed to Login_AfterLogin().</param>
		/// <returns>True if authorized, False if not authorized.</returns>		
		bool OnBeforeLogin(string server, string repository, HttpRequest httpRequest, ref string username, ref string password, out object context);
		
		/// <summary>
		/// Called after login has been attempted.
		/// </summary>
		/// <param name="server">The destination server for the login attempt.</param>
		/// <param name="repository">The destination repository for the login attempt.</param>
		/// <param name="username">The actual username that was used in the login attempt.</param>
		/// <param name="context">Any state info as was created in Login_BeforeLogin().</param>
		void OnAfterLogin(string server, string repository, string username, object context);
	}
}
