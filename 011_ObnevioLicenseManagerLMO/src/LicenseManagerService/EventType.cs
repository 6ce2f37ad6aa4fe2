namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="EventType", Namespace="http://obnevio.com/namespace/lm")]
	public enum EventType : int
	{
		[System.Runtime.Serialization.EnumMember()]
		UnknownEvent = 0,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateUser = 101,
		
		[System.Runtime.Serialization.EnumMember()]
		UserUpdateName = 102,
		
		[System.Runtime.Serialization.EnumMember()]
		UserSetLicense = 103,
		
		[System.Runtime.Serialization.EnumMember()]
		UserChangeContainer = 104,
		
		[System.Runtime.Serialization.EnumMember()]
		UserChangePassword = 105,
		
		[System.Runtime.Serialization.EnumMember()]
		UserSetProvider = 106,
		
		[System.Runtime.Serialization.EnumMember()]
		UserModifyGeneral = 110,
		
		[System.Runtime.Serialization.EnumMember()]
		UserSelfRegister = 111,
		
		[System.Runtime.Serialization.EnumMember()]
		UserSelfLicense = 112,
		
		[System.Runtime.Serialization.EnumMember()]
		UserUpdateMfaSecret = 120,
		
		[System.Runtime.Serialization.EnumMember()]
		UserClearMfaSecret = 121,
		
		[System.Runtime.Serialization.EnumMember()]
		UserModifyMfaSetting = 122,
		
		[System.Runtime.Serialization.EnumMember()]
		UserPasswordResetRequest = 123,
		
		[System.Runtime.Serialization.EnumMember()]
		UserPasswordResetComplete = 124,
		
		[System.Runtime.Serialization.EnumMember()]
		UserSetSecurity = 150,
		
		[System.Runtime.Serialization.EnumMember()]
		UserSetClaim = 197,
		
		[System.Runtime.Serialization.EnumMember()]
		UserSetAttribute = 198,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteUser = 199,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateGroup = 201,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupUpdateName = 202,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupChangeContainer = 203,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupModifyGeneral = 210,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupSetMembers = 211,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupSetSecurity = 250,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupSetClaim = 297,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupSetAttribute = 298,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteGroup = 299,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateDevice = 301,
		
		[System.Runtime.Serialization.EnumMember()]
		DeviceUpdateName = 302,
		
		[System.Runtime.Serialization.EnumMember()]
		DeviceSetLicense = 303,
		
		[System.Runtime.Serialization.EnumMember()]
		DeviceChangeContainer = 304,
		
		[System.Runtime.Serialization.EnumMember()]
		DeviceModifyGeneral = 310,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteDevice = 399,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateContainer = 401,
		
		[System.Runtime.Serialization.EnumMember()]
		ContainerUpdateName = 402,
		
		[System.Runtime.Serialization.EnumMember()]
		ContainerChangeContainer = 403,
		
		[System.Runtime.Serialization.EnumMember()]
		ContainerSetNamespace = 404,
		
		[System.Runtime.Serialization.EnumMember()]
		ContainerModifyGeneral = 410,
		
		[System.Runtime.Serialization.EnumMember()]
		ContainerSetSecurity = 450,
		
		[System.Runtime.Serialization.EnumMember()]
		SetContainerConfigurations = 480,
		
		[System.Runtime.Serialization.EnumMember()]
		SetContainerLimits = 490,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteContainer = 499,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateHost = 501,
		
		[System.Runtime.Serialization.EnumMember()]
		HostUpdateName = 502,
		
		[System.Runtime.Serialization.EnumMember()]
		HostChangeFingerprint = 503,
		
		[System.Runtime.Serialization.EnumMember()]
		HostChangeMACAddress = 504,
		
		[System.Runtime.Serialization.EnumMember()]
		HostModifyGeneral = 510,
		
		[System.Runtime.Serialization.EnumMember()]
		HostSetSecurity = 550,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteHost = 599,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateApplication = 601,
		
		[System.Runtime.Serialization.EnumMember()]
		ApplicationModifyGeneral = 610,
		
		[System.Runtime.Serialization.EnumMember()]
		ApplicationSetSecurity = 650,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteApplication = 699,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateIdentityProvider = 701,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderUpdateName = 702,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderChangeHost = 703,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderModifyGeneral = 710,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetScimConfiguration = 720,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetScimCredentials = 725,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetFederation = 741,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetClaimMapping = 745,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetSecurity = 750,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetLoginConfig = 761,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetProxiedProviders = 762,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetLDAPConfig = 763,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderSetOtherConfig = 770,
		
		[System.Runtime.Serialization.EnumMember()]
		AddSynchronizationRule = 771,
		
		[System.Runtime.Serialization.EnumMember()]
		ModifySynchronizationRule = 772,
		
		[System.Runtime.Serialization.EnumMember()]
		RemoveSynchronizationRule = 779,
		
		[System.Runtime.Serialization.EnumMember()]
		AddIssuerCertificate = 781,
		
		[System.Runtime.Serialization.EnumMember()]
		ModifyIssuerCertificate = 782,
		
		[System.Runtime.Serialization.EnumMember()]
		RemoveIssuerCertificate = 789,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteIdentityProvider = 799,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateMailServer = 801,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServerUpdateName = 802,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServerChangeHost = 803,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServerChangePassword = 804,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServerChangePort = 805,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServerModifyUserName = 806,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServerModifyGeneral = 810,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServerSetSecurity = 850,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteMailServer = 899,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateMailNotificationTemplate = 901,
		
		[System.Runtime.Serialization.EnumMember()]
		MailNotificationTemplateUpdateName = 902,
		
		[System.Runtime.Serialization.EnumMember()]
		MailNotificationTemplateChangeSubject = 903,
		
		[System.Runtime.Serialization.EnumMember()]
		MailNotificatoinTemplateChangeContent = 904,
		
		[System.Runtime.Serialization.EnumMember()]
		MailNotificationTemplateModifyGeneral = 910,
		
		[System.Runtime.Serialization.EnumMember()]
		MailNotificationTemplateSetSecurity = 950,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteMailNotificationTemplate = 999,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigureGeneral = 1001,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigureADGS = 1002,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigurePasswordPolicy = 1003,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigureLockout = 1004,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigureCluster = 1005,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigureSAML = 1006,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigureNotification = 1007,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigureSelfService = 1008,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseConfigureMfa = 1020,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseSetSecurity = 1050,
		
		[System.Runtime.Serialization.EnumMember()]
		ConfigureAuditRecording = 1060,
		
		[System.Runtime.Serialization.EnumMember()]
		MasterLicenseRenew = 1101,
		
		[System.Runtime.Serialization.EnumMember()]
		MasterLicenseAutoRenew = 1102,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateAttributeDefinition = 1201,
		
		[System.Runtime.Serialization.EnumMember()]
		AttributeDefinitionSetSecurity = 1250,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteAttributeDefinition = 1299,
		
		[System.Runtime.Serialization.EnumMember()]
		CreateClaimDefinition = 1301,
		
		[System.Runtime.Serialization.EnumMember()]
		ClaimDefinitionSetSecurity = 1350,
		
		[System.Runtime.Serialization.EnumMember()]
		DeleteClaimDefinition = 1399,
		
		[System.Runtime.Serialization.EnumMember()]
		TrusteeSetSecurity = 1450,
		
		[System.Runtime.Serialization.EnumMember()]
		TrusteeSetClaim = 1497,
		
		[System.Runtime.Serialization.EnumMember()]
		TrusteeSetAttribute = 1498,
		
		[System.Runtime.Serialization.EnumMember()]
		IssueToken = 1501,
		
		[System.Runtime.Serialization.EnumMember()]
		RenewToken = 1502,
		
		[System.Runtime.Serialization.EnumMember()]
		InvalidMfaCode = 1510,
		
		[System.Runtime.Serialization.EnumMember()]
		CancelToken = 1599,
		
		[System.Runtime.Serialization.EnumMember()]
		EventTypeSettingUpdate = 1610,
		
		[System.Runtime.Serialization.EnumMember()]
		UpdateSelfLicensingLicenses = 1710,
		
		[System.Runtime.Serialization.EnumMember()]
		UpdateSelfRegistrationLicenses = 1711,
	}
}
