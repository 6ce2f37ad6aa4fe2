namespace DocusignIntegration.DocuSignAPI {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RequestTemplates", WrapperNamespace="http://www.docusign.net/API/3.0", IsWrapped=true)]
    public partial class RequestTemplatesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=0)]
        public string AccountID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=1)]
        public bool IncludeAdvancedTemplates;
        
        public RequestTemplatesRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RequestTemplatesResponse", WrapperNamespace="http://www.docusign.net/API/3.0", IsWrapped=true)]
    public partial class RequestTemplatesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public EnvelopeTemplateDefinition[] RequestTemplatesResult;
        
        public RequestTemplatesResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccountSettingsList", WrapperNamespace="http://www.docusign.net/API/3.0", IsWrapped=true)]
    public partial class GetAccountSettingsListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=0)]
        public string AccountId;
        
        public GetAccountSettingsListRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAccountSettingsListResponse", WrapperNamespace="http://www.docusign.net/API/3.0", IsWrapped=true)]
    public partial class GetAccountSettingsListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public AccountSetting[] GetAccountSettingsListResult;
        
        public GetAccountSettingsListResponse() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AcknowledgeAuthoritativeCopyExport", WrapperNamespace="http://www.docusign.net/API/3.0", IsWrapped=true)]
    public partial class AcknowledgeAuthoritativeCopyExportRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=0)]
        public string EnvelopeId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=1)]
        public string TransactionId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=2)]
        public byte[] checkSumHash;
        
        public AcknowledgeAuthoritativeCopyExportRequest() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AcknowledgeAuthoritativeCopyExportResponse", WrapperNamespace="http://www.docusign.net/API/3.0", IsWrapped=true)]
    public partial class AcknowledgeAuthoritativeCopyExportResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.docusign.net/API/3.0", Order=0)]
        public AuthoritativeCopyExportStatus AcknowledgeAuthoritativeCopyExportResult;
        
        public AcknowledgeAuthoritativeCopyExportResponse() {
        }
    }
}
