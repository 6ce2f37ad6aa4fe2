namespace DocusignIntegration.CredentialAPI {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.docusign.net/API/Credential", ConfigurationName="CredentialAPI.CredentialSoap")]
    public interface CredentialSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.docusign.net/API/Credential/Login", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        LoginResult Login(string Email, string Password, bool ReturnBaseUrl);
    }
    
    /// <summary>
    /// Client of the sign-in service. The parameterless constructor takes the binding and the
    /// address from the CredentialSoap endpoint in the configuration file.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class CredentialSoapClient : System.ServiceModel.ClientBase<DocusignIntegration.CredentialAPI.CredentialSoap>, DocusignIntegration.CredentialAPI.CredentialSoap {
        
        public CredentialSoapClient() {
        }
        
        public LoginResult Login(string Email, string Password, bool ReturnBaseUrl) {
            return base.Channel.Login(Email, Password, ReturnBaseUrl);
        }
    }
}
