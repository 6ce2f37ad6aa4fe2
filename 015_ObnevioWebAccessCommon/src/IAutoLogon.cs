/*
 * Profile name, credentials and a login-prompt flag for automatic logon.
 */
namespace Obnevio.WebAccess.Common
{
	public interface IAutoLogon
	{
		string ProfileName
		{ get;set;}

		string UserName
		{ get;set;}

		string Password
		{ get;set;}

		bool PromptForLogin
		{ get;set;}
	}
}
