using Obnevio.WebAccess.Common;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Because of the Flags attribute, these values may be combined or tested bitwise. Each stored
    /// value must match the numbers shown.
    /// </summary>
    [System.Flags]
    public enum ConnectChoice
    {
        /// <summary>
        /// Zero is the default value of this enum.
        /// </summary>
        WindowsAccount = 0x00,
        User = 0x01,
        ObnevioLogin = 0x02,
        /// <summary>
        /// The value 0x03 is part of the contract and must stay fixed.
        /// </summary>
        DomainLogin = 0x03
    }

    /// <summary>
    /// Service that handle the calls from the WebAccess configuration page
    /// </summary>
    interface IConfigurationPageService
    {
        /// <summary>
        ///  Try to connect server repository with the configured setting 
        /// </summary>
        /// <param name="serverName"> server computer name </param>
        /// <param name="repoName"> name of the repository to test </param>
        /// <param name="username"> username to connect as </param>
        /// <param name="password"> password to connect as </param>
        /// <param name="usingSSL"> if the connection uses SSL </param>
        /// <returns>whether or not the connection was successful</returns>
        bool TestConnection(string serverName, string repoName, string username,
            string password, bool usingSSL);

        /// <summary>
        /// Determines whether the specified server or repository was located.
        /// </summary>
        /// <param name="serverName"> server computer name </param>
        /// <param name="repoName"> name of the repository to locate</param>
        /// <param name="usingSsl"> if the connection uses SSL </param>
        /// <returns></returns>
        TestResult ValidateRepository(string serverName, string repoName, bool usingSsl);

        /// <summary>
        /// Register a repository with the WebAccess and return the test results
        /// </summary>
        /// <param name="serverName"> server computer name </param>
        /// <param name="repoName"> name of the repository to test </param>
        /// <param name="usingSSL"> if the connection uses SSL </param>
        /// <param name="isVisible"> IsVisible settings for the repository</param>
        /// <param name="connOpt"> Login option to use when connection to the repository</param>
        /// <param name="domain"> domain if the login mode is windows account</param>
        /// <param name="lfUsername"> username if the login mode is Obnevio login</param>
        /// <param name="lfPassword"> password if the login mode is Obnevio login</param>
        /// <returns>the testresult dictionary</returns>
        RepoOperationResult RegisterRepository(string serverName, string repoName, bool usingSSL, bool isVisible, ConnectChoice connOpt, string domain, string lfUsername, string lfPassword);
        
        /// <summary>
        /// Delete a repository from the configuration
        /// </summary>
        /// <param name="repoConfig"> The RepoConfigObj of the repository to delete </param>
        /// <returns>the testresult dictionary</returns>
        TestResult DeleteRepository(RepoConfigObj repoConfig);

        /// <summary>
        /// Update a repository 
        /// </summary>
        /// <param name="oriRepo">The origial repository configurations</param>
        /// <param name="newRepo">The new repository configurations</param>
        /// <returns></returns>
        RepoOperationResult UpdateRepository(RepoConfigObj oriRepo, RepoConfigObj newRepo);
        
        /// <summary>
        /// Save trustee list
        /// </summary>
        /// <param name="repoObj"> The new repo object to save </param>
        /// <returns>result(s) of the save operation</returns>
        OperationResult SaveTrusteeList(RepoConfigObj repoObj);
        
        /// <summary>
        /// Set the default repository in the configuration
        /// </summary>
        /// <param name="serverName"> server computer name </param>
        /// <param name="repoName"> name of the repository to test </param>
        /// <returns></returns>
        bool SetDefaultRepository(string serverName, string repoName);

        /// <summary>
        /// Save the login option for the repository
        /// </summary>
        /// <param name="serverName"> server computer name </param>
        /// <param name="repoName"> name of the repository to test </param>
        /// <param name="connOpt"> connection choice (windows account, Obnevio username and password, etc.)</param>
        /// <param name="domain"> domain. Used if the Windows is selected for the connection choice.</param>
        /// <param name="username"> username. Used if Obnevio login is selected for the connection choice.</param>
        /// <param name="password"> password. Used if Obnevio login is selected for the connection choice.</param>
        /// <returns></returns>
        string SaveLoginOption(string serverName, string repoName, ConnectChoice connOpt, string domain, string username, string password);

        
        /// <summary>
        /// Update authentication configuration
        /// </summary>
        /// <returns></returns>
        string UpdateAuthentication(IEnumerable<RepoConfigObj> repConfigs);


        /// <summary>
        /// Save the diagnostic settings for the repository
        /// </summary>
        /// <param name="waConfig">webaccess configuration object</param>
        /// <returns></returns>
        OperationResult SaveDiagnosticsSettings(WAConfigObj waConfig);

        /// <summary>
        /// Verify SMTP settings
        /// </summary>
        /// <param name="receiverAddress">the receiving email address</param>
        /// <param name="waConfig">webaccess configuration object to save</param>
        /// <returns></returns>
        string VerifySMTPSetting(string receiverAddress, WAConfigObj waConfig);

        /// <summary>
        /// Save Application settings
        /// </summary>
        /// <param name="waConfig">webaccess configuration object to save</param>
        /// <returns></returns>
        OperationResult SaveApplicationSettings(WAConfigObj waConfig);

        /// <summary>
        /// Save proxy settings
        /// </summary>
        /// <param name="waConfig">webaccess configuration object to save</param>
        /// <returns></returns>
        OperationResult SaveExternalSettings(WAConfigObj waConfig);
        
        /// <summary>
        /// Save connection to server settings
        /// </summary>
        /// <param name="waConfig">webaccess configuration object to save</param>
        /// <returns></returns>
        OperationResult SaveConnectionSettings(WAConfigObj waConfig);

        /// <summary>
        /// Uses the Exchange Logon Network Service to determine Exchange Web Service URL
        /// </summary>
        /// <param name="emailAddress">Email address to use to determine EWS URL</param>
        /// <returns></returns>
        string DiscoverWESUrl(string emailAddress);

        /// <summary>
        ///  Verify that the trustee exist on the server and set the FullName of the trustee if needed.
        /// </summary>
        /// <param name="loginWinAcc">login with the windows account or with Obnevio username and password</param>
        /// <param name="username">Username you want to log in with. Can be Laseriche Username or domain username depending on <paramref name="loginWinAcc"/></param>
        /// <param name="password">Password you want to log in with. Can be Obnevio password or domain user password depending on <paramref name="loginWinAcc"/></param>
        /// <param name="type">type of the trustee list.</param>
        /// <param name="repoConfig">repository configuration</param>
        /// <remarks>
        /// For username. Use the fully qualified domain name for windows account. You can just specify the netbios name of the domain if
        /// Alternate User name suffix isn't specified in Global Options in LFDS.
        /// For username. Use the Obnevio Username (e.g. administrator) when using password.
        /// </remarks>
        /// <returns>null if everything goes well. List of invalid trustees with their SIDs if something went wrong</returns>
        object VerifyTrustees(bool loginWinAcc, string username, string password, TrusteeListType type, RepoConfigObj repoConfig);

        /// <summary>
        /// Test whether or not the given settings are valid for DCC and saves the change if it is valid
        /// </summary>
        /// <param name="port">the port to the Default DCC task</param>
        /// <returns></returns>
        bool TestDCCSettings(string SchedulerName, string port);

        /// <summary>
        /// Test whether the given settings are valid for socialBPM
        /// </summary>
        /// <param name="baseUrl">the base URL to access socialBPM, appending "/odata" gives the OData service for socialBPM</param>
        /// <param name="WABaseUrl">the base URL to access OC server</param>
        /// <returns></returns>
        bool TestSocialBPMSettings(string baseUrl, string WABaseUrl);

        /// <summary>
        /// Test whether the given settings are valid for LFDS
        /// </summary>
        /// <returns></returns>
        TestResult TestLFDSSettings(string issuer);

        /// <summary>
        /// Test and save the given ESRI portal url
        /// </summary>
        /// <param name="esriPortalUrl"></param>
        /// <returns></returns>
        string TestEsriPortalUrl(string esriPortalUrl);

        /// <summary>
        /// Tests and saves the client's geocoding API key configurations.
        /// </summary>
        /// <param name="clientID"></param>
        /// <param name="clientSecret"></param>
        /// <returns></returns>
        string TestEsriGeocodingSecret(string clientID, string clientSecret);
    }
}
