namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
	[System.Runtime.Serialization.DataContractAttribute(Name="AuditObject", Namespace="http://schemas.datacontract.org/2004/07/Obnevio.LicenseManager")]
	public enum AuditObject : int
	{
		[System.Runtime.Serialization.EnumMember()]
		Unknown = 0,
		
		[System.Runtime.Serialization.EnumMember()]
		User = 10,
		
		[System.Runtime.Serialization.EnumMember()]
		UserAttribute = 17,
		
		[System.Runtime.Serialization.EnumMember()]
		UserClaim = 18,
		
		[System.Runtime.Serialization.EnumMember()]
		UserACEs = 19,
		
		[System.Runtime.Serialization.EnumMember()]
		Group = 20,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupMember = 21,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupAttribute = 27,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupClaim = 28,
		
		[System.Runtime.Serialization.EnumMember()]
		GroupACEs = 29,
		
		[System.Runtime.Serialization.EnumMember()]
		Device = 30,
		
		[System.Runtime.Serialization.EnumMember()]
		Container = 40,
		
		[System.Runtime.Serialization.EnumMember()]
		ContainerLimits = 41,
		
		[System.Runtime.Serialization.EnumMember()]
		ContainerConfigurations = 42,
		
		[System.Runtime.Serialization.EnumMember()]
		ContainerACEs = 49,
		
		[System.Runtime.Serialization.EnumMember()]
		Host = 50,
		
		[System.Runtime.Serialization.EnumMember()]
		HostACEs = 59,
		
		[System.Runtime.Serialization.EnumMember()]
		Application = 60,
		
		[System.Runtime.Serialization.EnumMember()]
		ApplicationACEs = 69,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProvider = 70,
		
		[System.Runtime.Serialization.EnumMember()]
		IssuerCertificate = 71,
		
		[System.Runtime.Serialization.EnumMember()]
		SynchronizationRule = 72,
		
		[System.Runtime.Serialization.EnumMember()]
		FederationConfiguration = 73,
		
		[System.Runtime.Serialization.EnumMember()]
		ClaimMapping = 74,
		
		[System.Runtime.Serialization.EnumMember()]
		ScimConfiguration = 75,
		
		[System.Runtime.Serialization.EnumMember()]
		ScimCredentials = 76,
		
		[System.Runtime.Serialization.EnumMember()]
		ProxyFederatedProvider = 77,
		
		[System.Runtime.Serialization.EnumMember()]
		IdentityProviderACEs = 79,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServer = 80,
		
		[System.Runtime.Serialization.EnumMember()]
		MailServerACEs = 89,
		
		[System.Runtime.Serialization.EnumMember()]
		MailNotificationTemplate = 90,
		
		[System.Runtime.Serialization.EnumMember()]
		MailNotificationTemplateACEs = 99,
		
		[System.Runtime.Serialization.EnumMember()]
		Database = 100,
		
		[System.Runtime.Serialization.EnumMember()]
		DatabaseACEs = 109,
		
		[System.Runtime.Serialization.EnumMember()]
		MasterLicense = 110,
		
		[System.Runtime.Serialization.EnumMember()]
		MasterLicenseAutoRenew = 111,
		
		[System.Runtime.Serialization.EnumMember()]
		AttributeDefinition = 120,
		
		[System.Runtime.Serialization.EnumMember()]
		AttributeDefinitionACEs = 129,
		
		[System.Runtime.Serialization.EnumMember()]
		ClaimDefinition = 130,
		
		[System.Runtime.Serialization.EnumMember()]
		ClaimDefinitionACEs = 139,
		
		[System.Runtime.Serialization.EnumMember()]
		Trustee = 140,
		
		[System.Runtime.Serialization.EnumMember()]
		TrusteeAttribute = 147,
		
		[System.Runtime.Serialization.EnumMember()]
		TrusteeClaim = 148,
		
		[System.Runtime.Serialization.EnumMember()]
		TrusteeACEs = 149,
		
		[System.Runtime.Serialization.EnumMember()]
		TokenSSO = 150,
		
		[System.Runtime.Serialization.EnumMember()]
		EventTypeSetting = 160,
		
		[System.Runtime.Serialization.EnumMember()]
		SelfService = 170,
	}
}
