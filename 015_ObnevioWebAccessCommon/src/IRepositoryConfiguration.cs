using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Provides access to repository configuration information.
	/// </summary>
	public partial interface IRepositoryConfiguration
	{
		/// <summary>
		/// Gets or sets the name of the repository
		/// </summary>
		string RepositoryName
		{ get;set;}
		/// <summary>
		/// Gets or sets the name of the server
		/// </summary>
		string ServerName
		{ get;set;}

		/// <summary>
		/// Gets/Sets a bool indicating whether to use the classic regime or not
		/// </summary>
		bool IsClassicLicenseRegime
		{ get; set; }  
		/// <summary>
		/// Gets a bool value determining whether the repository has a value set for classic license regime configuration option
		/// Otherwise, its default value would be returned and set by LFSO
		/// </summary>
		bool HasClassicLicenseRegimeValue
		{ get; }
		/// <summary>
		/// Gets or sets a bool indicating whether this is the default repository.
		/// </summary>
		bool Default
		{ get;set;}
		/// <summary>
		/// Gets or sets a bool indicating whether to use SSL 
		/// </summary>
		bool UseSSL
		{ get;set;}
		/// <summary>
		/// Gets or sets whether to allow the sharing of connections
		/// </summary>
		bool AllowConnectionSharing
		{ get;set;}
		
		/// <summary>
		/// Gets an IAutoLogon referring to the current autologon object, does not add one.
		/// </summary>
		IAutoLogon AutoLogon
		{ get;}
		/// <summary>
		/// Gets or sets the domain used for Windows Authentication login
		/// </summary>
		string LoginDomain
		{ get;set;}

		/// <summary>
		/// Gets the collection of Profile objects
		/// </summary>
		System.Collections.Generic.ICollection<IAutoLogon> Profiles
		{ get;}

		/// <summary>
		/// Gets or sets whether to allow Obnevio User Accounts for login
		/// </summary>
		bool AllowObnevioAccounts
		{ get;set;}
		/// <summary>
		/// Gets or sets whether to allow Windows Accounts for login
		/// </summary>
		bool AllowWindowsAccounts
		{ get;set;}

		/// <summary>
		/// Gets or sets if the WX Web Acceleration protocol is to be used.
		/// </summary>
		bool UseWX
		{ get;set;}

		/// <summary>
		/// Gets or sets what type of trustee list should be created, block or exclude.
		/// </summary>
		ListType TrusteeListType
		{ get;set;}
		
		/// <summary>
		/// Adds a new AutoLogon object and returns an IAutoLogon interface to the object.
		/// </summary>
		/// <returns>IAutoLogon interface to the new object.  null if one is already present.</returns>
		IAutoLogon AddAutoLogon();

		/// <summary>
		/// Removes the <c>AutoLogon</c> element from the configuration file.
		/// </summary>
		void RemoveAutoLogon();

		/// <summary>
		/// Adds a new Profile object and returns an IAutoLogon interface to the object.
		/// </summary>
		/// <param name="profileName">Name of the new Profile</param>
		/// <returns>
		///		true if successful, false if operation failed
		/// </returns>
		bool AddProfile(string profileName);
		/// <summary>
		/// Removes a Profile object from the configuration file.
		/// </summary>
		/// <param name="profileName">The Name of the Profile to delete.</param>
		/// <returns>
		///		true if successful, false if operation failed
		///	</returns>
		bool RemoveProfile(string profileName);

		/// <summary>
		/// Sets the Profile's Autologin type
		/// </summary>
		/// <param name="profileName">The Name of the Profile</param>
		/// <param name="choice">The type of AutoLogin</param>
		/// <param name="userName">User Name of the profile</param>
		/// <param name="password">Password for the profile</param>
		bool SetProfileAutoLoginType(string profileName,int choice,string userName,string password);

		/// <summary>
		/// Changes an existing Profile's name.
		/// </summary>
		/// <param name="oldProfileName">The old profile name.</param>
		/// <param name="newProfileName">The new profile name.</param>
		/// <returns>
		///		true if successful, false if operation failed
		///	</returns>
		bool ChangeProfileName(string oldProfileName,string newProfileName);

		/// <summary>
		/// Gets a specific IAutoLogon obejct based upon the profile name
		/// </summary>
		/// <param name="profileName">Name of the IAutoLogon object to retrieve</param>
		IAutoLogon GetProfileByName(string profileName);

		/// <summary>
		/// Gets the TrusteeList object reference.
		/// </summary>
		TrusteeList TrusteeList
		{get;}
		/// <summary>
		/// Adds a new TrusteeList and returns a TrusteeList object reference.
		/// </summary>
		/// <param name="type">Type of TrusteeList, either <c>BlockList</c> or <c>ExceptionList</c>.</param>
		/// <returns>A TrusteeList object reference</returns>
		TrusteeList AddTrusteeList(ListType type);
		/// <summary>
		/// Removes the TrusteeList element from the configuration file.
		/// </summary>
		void RemoveTrusteeList();
		/// <summary>
		/// Removes the current element from the configuration file.
		/// </summary>
		void RemoveRepository();

		/// <summary>
		/// Whether the login page lists the repository (it can still be named in the address).
		/// </summary>
		bool IsVisible
		{ get; set; }
	}
}
