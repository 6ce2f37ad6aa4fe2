namespace DocusignIntegration.DocuSignAPI {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class RecipientCorrection : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string previousUserNameField;
        
        private string previousEmailField;
        
        private ushort previousRoutingOrderField;
        
        private string previousSignerNameField;
        
        private string correctedUserNameField;
        
        private string correctedSignerNameField;
        
        private string correctedEmailField;
        
        private RecipientCorrectionCorrectedCaptiveInfo correctedCaptiveInfoField;
        
        private string correctedAccessCodeField;
        
        private bool correctedAccessCodeRequiredField;
        
        private bool correctedAccessCodeRequiredFieldSpecified;
        
        private bool correctedRequireIDLookupField;
        
        private bool correctedRequireIDLookupFieldSpecified;
        
        private string correctedIDCheckConfigurationNameField;
        
        private ushort correctedRoutingOrderField;
        
        private bool correctedRoutingOrderFieldSpecified;
        
        private bool correctedAutoNavigationField;
        
        private bool correctedAutoNavigationFieldSpecified;
        
        private IDCheckInformationInput correctedIDCheckInformationInputField;
        
        private bool resendField;
        
        private bool resendFieldSpecified;
        
        private DeliveryMethod correctedDeliveryMethodField;
        
        private bool correctedDeliveryMethodFieldSpecified;
        
        private string correctedFaxNumberField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string PreviousUserName {
            get {
                return this.previousUserNameField;
            }
            set {
                this.previousUserNameField = value;
                this.RaisePropertyChanged("PreviousUserName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string PreviousEmail {
            get {
                return this.previousEmailField;
            }
            set {
                this.previousEmailField = value;
                this.RaisePropertyChanged("PreviousEmail");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ushort PreviousRoutingOrder {
            get {
                return this.previousRoutingOrderField;
            }
            set {
                this.previousRoutingOrderField = value;
                this.RaisePropertyChanged("PreviousRoutingOrder");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string PreviousSignerName {
            get {
                return this.previousSignerNameField;
            }
            set {
                this.previousSignerNameField = value;
                this.RaisePropertyChanged("PreviousSignerName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string CorrectedUserName {
            get {
                return this.correctedUserNameField;
            }
            set {
                this.correctedUserNameField = value;
                this.RaisePropertyChanged("CorrectedUserName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string CorrectedSignerName {
            get {
                return this.correctedSignerNameField;
            }
            set {
                this.correctedSignerNameField = value;
                this.RaisePropertyChanged("CorrectedSignerName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string CorrectedEmail {
            get {
                return this.correctedEmailField;
            }
            set {
                this.correctedEmailField = value;
                this.RaisePropertyChanged("CorrectedEmail");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public RecipientCorrectionCorrectedCaptiveInfo CorrectedCaptiveInfo {
            get {
                return this.correctedCaptiveInfoField;
            }
            set {
                this.correctedCaptiveInfoField = value;
                this.RaisePropertyChanged("CorrectedCaptiveInfo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string CorrectedAccessCode {
            get {
                return this.correctedAccessCodeField;
            }
            set {
                this.correctedAccessCodeField = value;
                this.RaisePropertyChanged("CorrectedAccessCode");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool CorrectedAccessCodeRequired {
            get {
                return this.correctedAccessCodeRequiredField;
            }
            set {
                this.correctedAccessCodeRequiredField = value;
                this.RaisePropertyChanged("CorrectedAccessCodeRequired");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorrectedAccessCodeRequiredSpecified {
            get {
                return this.correctedAccessCodeRequiredFieldSpecified;
            }
            set {
                this.correctedAccessCodeRequiredFieldSpecified = value;
                this.RaisePropertyChanged("CorrectedAccessCodeRequiredSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public bool CorrectedRequireIDLookup {
            get {
                return this.correctedRequireIDLookupField;
            }
            set {
                this.correctedRequireIDLookupField = value;
                this.RaisePropertyChanged("CorrectedRequireIDLookup");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorrectedRequireIDLookupSpecified {
            get {
                return this.correctedRequireIDLookupFieldSpecified;
            }
            set {
                this.correctedRequireIDLookupFieldSpecified = value;
                this.RaisePropertyChanged("CorrectedRequireIDLookupSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string CorrectedIDCheckConfigurationName {
            get {
                return this.correctedIDCheckConfigurationNameField;
            }
            set {
                this.correctedIDCheckConfigurationNameField = value;
                this.RaisePropertyChanged("CorrectedIDCheckConfigurationName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public ushort CorrectedRoutingOrder {
            get {
                return this.correctedRoutingOrderField;
            }
            set {
                this.correctedRoutingOrderField = value;
                this.RaisePropertyChanged("CorrectedRoutingOrder");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorrectedRoutingOrderSpecified {
            get {
                return this.correctedRoutingOrderFieldSpecified;
            }
            set {
                this.correctedRoutingOrderFieldSpecified = value;
                this.RaisePropertyChanged("CorrectedRoutingOrderSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool CorrectedAutoNavigation {
            get {
                return this.correctedAutoNavigationField;
            }
            set {
                this.correctedAutoNavigationField = value;
                this.RaisePropertyChanged("CorrectedAutoNavigation");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorrectedAutoNavigationSpecified {
            get {
                return this.correctedAutoNavigationFieldSpecified;
            }
            set {
                this.correctedAutoNavigationFieldSpecified = value;
                this.RaisePropertyChanged("CorrectedAutoNavigationSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public IDCheckInformationInput CorrectedIDCheckInformationInput {
            get {
                return this.correctedIDCheckInformationInputField;
            }
            set {
                this.correctedIDCheckInformationInputField = value;
                this.RaisePropertyChanged("CorrectedIDCheckInformationInput");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public bool Resend {
            get {
                return this.resendField;
            }
            set {
                this.resendField = value;
                this.RaisePropertyChanged("Resend");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResendSpecified {
            get {
                return this.resendFieldSpecified;
            }
            set {
                this.resendFieldSpecified = value;
                this.RaisePropertyChanged("ResendSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public DeliveryMethod CorrectedDeliveryMethod {
            get {
                return this.correctedDeliveryMethodField;
            }
            set {
                this.correctedDeliveryMethodField = value;
                this.RaisePropertyChanged("CorrectedDeliveryMethod");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CorrectedDeliveryMethodSpecified {
            get {
                return this.correctedDeliveryMethodFieldSpecified;
            }
            set {
                this.correctedDeliveryMethodFieldSpecified = value;
                this.RaisePropertyChanged("CorrectedDeliveryMethodSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string CorrectedFaxNumber {
            get {
                return this.correctedFaxNumberField;
            }
            set {
                this.correctedFaxNumberField = value;
                this.RaisePropertyChanged("CorrectedFaxNumber");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class RecipientCorrectionCorrectedCaptiveInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string clientUserIdField;
        
        private string embeddedRecipientStartURLField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ClientUserId {
            get {
                return this.clientUserIdField;
            }
            set {
                this.clientUserIdField = value;
                this.RaisePropertyChanged("ClientUserId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string EmbeddedRecipientStartURL {
            get {
                return this.embeddedRecipientStartURLField;
            }
            set {
                this.embeddedRecipientStartURLField = value;
                this.RaisePropertyChanged("EmbeddedRecipientStartURL");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class IDCheckInformationInput : object, System.ComponentModel.INotifyPropertyChanged {
        
        private AddressInformationInput addressInformationInputField;
        
        private DOBInformationInput dOBInformationInputField;
        
        private SSN4InformationInput sSN4InformationInputField;
        
        private SSN9InformationInput sSN9InformationInputField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public AddressInformationInput AddressInformationInput {
            get {
                return this.addressInformationInputField;
            }
            set {
                this.addressInformationInputField = value;
                this.RaisePropertyChanged("AddressInformationInput");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public DOBInformationInput DOBInformationInput {
            get {
                return this.dOBInformationInputField;
            }
            set {
                this.dOBInformationInputField = value;
                this.RaisePropertyChanged("DOBInformationInput");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public SSN4InformationInput SSN4InformationInput {
            get {
                return this.sSN4InformationInputField;
            }
            set {
                this.sSN4InformationInputField = value;
                this.RaisePropertyChanged("SSN4InformationInput");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public SSN9InformationInput SSN9InformationInput {
            get {
                return this.sSN9InformationInputField;
            }
            set {
                this.sSN9InformationInputField = value;
                this.RaisePropertyChanged("SSN9InformationInput");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class AddressInformationInput : object, System.ComponentModel.INotifyPropertyChanged {
        
        private AddressInformation addressInformationField;
        
        private DisplayLevelCode displayLevelField;
        
        private bool displayLevelFieldSpecified;
        
        private bool receiveInResponseField;
        
        private bool receiveInResponseFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public AddressInformation AddressInformation {
            get {
                return this.addressInformationField;
            }
            set {
                this.addressInformationField = value;
                this.RaisePropertyChanged("AddressInformation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public DisplayLevelCode DisplayLevel {
            get {
                return this.displayLevelField;
            }
            set {
                this.displayLevelField = value;
                this.RaisePropertyChanged("DisplayLevel");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayLevelSpecified {
            get {
                return this.displayLevelFieldSpecified;
            }
            set {
                this.displayLevelFieldSpecified = value;
                this.RaisePropertyChanged("DisplayLevelSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ReceiveInResponse {
            get {
                return this.receiveInResponseField;
            }
            set {
                this.receiveInResponseField = value;
                this.RaisePropertyChanged("ReceiveInResponse");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceiveInResponseSpecified {
            get {
                return this.receiveInResponseFieldSpecified;
            }
            set {
                this.receiveInResponseFieldSpecified = value;
                this.RaisePropertyChanged("ReceiveInResponseSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class DOBInformationInput : object, System.ComponentModel.INotifyPropertyChanged {
        
        private DOBInformation dOBInformationField;
        
        private DisplayLevelCode displayLevelField;
        
        private bool displayLevelFieldSpecified;
        
        private bool receiveInResponseField;
        
        private bool receiveInResponseFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public DOBInformation DOBInformation {
            get {
                return this.dOBInformationField;
            }
            set {
                this.dOBInformationField = value;
                this.RaisePropertyChanged("DOBInformation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public DisplayLevelCode DisplayLevel {
            get {
                return this.displayLevelField;
            }
            set {
                this.displayLevelField = value;
                this.RaisePropertyChanged("DisplayLevel");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayLevelSpecified {
            get {
                return this.displayLevelFieldSpecified;
            }
            set {
                this.displayLevelFieldSpecified = value;
                this.RaisePropertyChanged("DisplayLevelSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ReceiveInResponse {
            get {
                return this.receiveInResponseField;
            }
            set {
                this.receiveInResponseField = value;
                this.RaisePropertyChanged("ReceiveInResponse");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceiveInResponseSpecified {
            get {
                return this.receiveInResponseFieldSpecified;
            }
            set {
                this.receiveInResponseFieldSpecified = value;
                this.RaisePropertyChanged("ReceiveInResponseSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class SSN4InformationInput : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SSN4Information sSN4InformationField;
        
        private DisplayLevelCode displayLevelField;
        
        private bool displayLevelFieldSpecified;
        
        private bool receiveInResponseField;
        
        private bool receiveInResponseFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SSN4Information SSN4Information {
            get {
                return this.sSN4InformationField;
            }
            set {
                this.sSN4InformationField = value;
                this.RaisePropertyChanged("SSN4Information");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public DisplayLevelCode DisplayLevel {
            get {
                return this.displayLevelField;
            }
            set {
                this.displayLevelField = value;
                this.RaisePropertyChanged("DisplayLevel");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayLevelSpecified {
            get {
                return this.displayLevelFieldSpecified;
            }
            set {
                this.displayLevelFieldSpecified = value;
                this.RaisePropertyChanged("DisplayLevelSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ReceiveInResponse {
            get {
                return this.receiveInResponseField;
            }
            set {
                this.receiveInResponseField = value;
                this.RaisePropertyChanged("ReceiveInResponse");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceiveInResponseSpecified {
            get {
                return this.receiveInResponseFieldSpecified;
            }
            set {
                this.receiveInResponseFieldSpecified = value;
                this.RaisePropertyChanged("ReceiveInResponseSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class SSN9InformationInput : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SSN9Information sSN9InformationField;
        
        private DisplayLevelCode displayLevelField;
        
        private bool displayLevelFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public SSN9Information SSN9Information {
            get {
                return this.sSN9InformationField;
            }
            set {
                this.sSN9InformationField = value;
                this.RaisePropertyChanged("SSN9Information");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public DisplayLevelCode DisplayLevel {
            get {
                return this.displayLevelField;
            }
            set {
                this.displayLevelField = value;
                this.RaisePropertyChanged("DisplayLevel");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayLevelSpecified {
            get {
                return this.displayLevelFieldSpecified;
            }
            set {
                this.displayLevelFieldSpecified = value;
                this.RaisePropertyChanged("DisplayLevelSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class SSN9Information : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string sSN9Field;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string SSN9 {
            get {
                return this.sSN9Field;
            }
            set {
                this.sSN9Field = value;
                this.RaisePropertyChanged("SSN9");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class CorrectionStatus : object, System.ComponentModel.INotifyPropertyChanged {
        
        private EnvelopeSettings envelopeSettingsCorrectionStatusField;
        
        private RecipientCorrectionStatus[] recipientCorrectionStatusesField;
        
        private Reminders remindersField;
        
        private Expirations expirationsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EnvelopeSettings EnvelopeSettingsCorrectionStatus {
            get {
                return this.envelopeSettingsCorrectionStatusField;
            }
            set {
                this.envelopeSettingsCorrectionStatusField = value;
                this.RaisePropertyChanged("EnvelopeSettingsCorrectionStatus");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public RecipientCorrectionStatus[] RecipientCorrectionStatuses {
            get {
                return this.recipientCorrectionStatusesField;
            }
            set {
                this.recipientCorrectionStatusesField = value;
                this.RaisePropertyChanged("RecipientCorrectionStatuses");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public Reminders Reminders {
            get {
                return this.remindersField;
            }
            set {
                this.remindersField = value;
                this.RaisePropertyChanged("Reminders");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public Expirations Expirations {
            get {
                return this.expirationsField;
            }
            set {
                this.expirationsField = value;
                this.RaisePropertyChanged("Expirations");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class EnvelopeSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool autoNavigationField;
        
        private bool autoNavigationFieldSpecified;
        
        private bool envelopeIdStampingField;
        
        private bool envelopeIdStampingFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool AutoNavigation {
            get {
                return this.autoNavigationField;
            }
            set {
                this.autoNavigationField = value;
                this.RaisePropertyChanged("AutoNavigation");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoNavigationSpecified {
            get {
                return this.autoNavigationFieldSpecified;
            }
            set {
                this.autoNavigationFieldSpecified = value;
                this.RaisePropertyChanged("AutoNavigationSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool EnvelopeIdStamping {
            get {
                return this.envelopeIdStampingField;
            }
            set {
                this.envelopeIdStampingField = value;
                this.RaisePropertyChanged("EnvelopeIdStamping");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EnvelopeIdStampingSpecified {
            get {
                return this.envelopeIdStampingFieldSpecified;
            }
            set {
                this.envelopeIdStampingFieldSpecified = value;
                this.RaisePropertyChanged("EnvelopeIdStampingSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class Correction : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string envelopeIDField;
        
        private EnvelopeSettings envelopeSettingsCorrectionField;
        
        private RecipientCorrection[] recipientCorrectionsField;
        
        private Reminders remindersField;
        
        private Expirations expirationsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string EnvelopeID {
            get {
                return this.envelopeIDField;
            }
            set {
                this.envelopeIDField = value;
                this.RaisePropertyChanged("EnvelopeID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public EnvelopeSettings EnvelopeSettingsCorrection {
            get {
                return this.envelopeSettingsCorrectionField;
            }
            set {
                this.envelopeSettingsCorrectionField = value;
                this.RaisePropertyChanged("EnvelopeSettingsCorrection");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public RecipientCorrection[] RecipientCorrections {
            get {
                return this.recipientCorrectionsField;
            }
            set {
                this.recipientCorrectionsField = value;
                this.RaisePropertyChanged("RecipientCorrections");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public Reminders Reminders {
            get {
                return this.remindersField;
            }
            set {
                this.remindersField = value;
                this.RaisePropertyChanged("Reminders");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public Expirations Expirations {
            get {
                return this.expirationsField;
            }
            set {
                this.expirationsField = value;
                this.RaisePropertyChanged("Expirations");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public partial class RecipientEmailNotification : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string subjectField;
        
        private string emailBlurbField;
        
        private SupportedLanguage languageField;
        
        private bool languageFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
                this.RaisePropertyChanged("Subject");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string EmailBlurb {
            get {
                return this.emailBlurbField;
            }
            set {
                this.emailBlurbField = value;
                this.RaisePropertyChanged("EmailBlurb");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public SupportedLanguage Language {
            get {
                return this.languageField;
            }
            set {
                this.languageField = value;
                this.RaisePropertyChanged("Language");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LanguageSpecified {
            get {
                return this.languageFieldSpecified;
            }
            set {
                this.languageFieldSpecified = value;
                this.RaisePropertyChanged("LanguageSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
