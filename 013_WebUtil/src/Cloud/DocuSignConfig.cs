/*
 * Serializable settings for the signing integration, split into nested classes that XmlSerializer
 * maps to elements, attributes and arrays under an AppConfigurationData root. Each class
 * implementing IOmitToFront has two methods. OmitValuesToFront builds a new copy holding only the
 * values meant for the front end. RestoreOmittedValues copies the hidden values back into an
 * edited copy from a stored one. WebDocuSignConfigure and DocuSignConfig pass both calls on to
 * their members, so one call on the top object covers the whole tree, while Events take no part in
 * hiding.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Web.Util.Cloud
{
    /// <summary>
    /// Pairs the XML settings with the API credentials. The constructor fills both, so a new
    /// instance can go through omit or restore without null members.
    /// </summary>
    [Serializable]
    public sealed class WebDocuSignConfigure : IOmitToFront<WebDocuSignConfigure>
    {
        public DocuSignConfig Configuration { get; set; }
        public DocuSignCredentials APICredentials { get; set; }

        public WebDocuSignConfigure()
        {
            Configuration = new DocuSignConfig();
            APICredentials = new DocuSignCredentials();
        }

        // OmitValuesToFront returns new WebDocuSignConfigure instance as a front end view with Credentials Password replaced by a dummy string 
        public WebDocuSignConfigure OmitValuesToFront()
        {
            // Builds a new object rather than changing this one, so the stored instance keeps its
            // secrets.
            return new WebDocuSignConfigure()
            {
                Configuration = this.Configuration.OmitValuesToFront(),
                APICredentials = this.APICredentials.OmitValuesToFront(),
            };
        }

        // RestoreOmittedValues assign values that have been omitted, when this instance has been through OmitValueToFront. 
        // source = "this" instance which the value has been lost. eg. assigning password to Credentials that has been through OmitValuesToFront.
        public WebDocuSignConfigure RestoreOmittedValues(WebDocuSignConfigure source)
        {
            // Mutates this instance and returns it; source, the stored copy, is only read.
            this.Configuration.RestoreOmittedValues(source.Configuration);
            this.APICredentials.RestoreOmittedValues(source.APICredentials);
            return this;
        }
    }

    /// <summary>
    /// When serialized, the root element is named AppConfigurationData rather than after the class.
    /// </summary>
    [Serializable]
    [XmlRoot("AppConfigurationData")]
    public class DocuSignConfig : IOmitToFront<DocuSignConfig>
    {
        public ErrorNotificationsClass ErrorNotifications { get; set; }
        public EventsClass Events { get; set; }
        public DocuSignFeaturesClass Features { get; set; }
        public LoginInfoClass LoginInfo { get; set; }

        /// <summary>
        /// Filling all four members lets a default instance be omitted, restored or serialized
        /// without null checks.
        /// </summary>
        public DocuSignConfig()
        {
            Features = new DocuSignFeaturesClass();
            LoginInfo = new LoginInfoClass();
            ErrorNotifications = new ErrorNotificationsClass();
            Events = new EventsClass();
        }

        /// <summary>
        /// Events are carried over as the same object and are not touched by RestoreOmittedValues,
        /// so event settings sent from the front end are kept exactly as sent.
        /// </summary>
        public DocuSignConfig OmitValuesToFront()
        {
            return new DocuSignConfig
            {
                ErrorNotifications = this.ErrorNotifications.OmitValuesToFront(),
                Events = this.Events,
                Features = this.Features.OmitValuesToFront(),
                LoginInfo = this.LoginInfo.OmitValuesToFront()
            };
        }

        // RestoreOmittedValues assign values that have been omitted, when this instance has been through OmitValuesToFront. 
        // source = "this" instance which the value has been lost
        public DocuSignConfig RestoreOmittedValues(DocuSignConfig source)
        {
            // Each member decides which of its own fields come from source; the per-class methods
            // below hold those rules.
            this.ErrorNotifications.RestoreOmittedValues(source.ErrorNotifications);
            this.Features.RestoreOmittedValues(source.Features);
            this.LoginInfo.RestoreOmittedValues(source.LoginInfo);
            return this;
        }
    }

    /// <summary>
    /// Mail-server details (host, interval, password and its encrypted flag, port and SSL) are
    /// hidden from the front end and always taken back from storage. Enabled, level, user name and
    /// recipients stay editable.
    /// </summary>
    [Serializable]
    public class ErrorNotificationsClass : IOmitToFront<ErrorNotificationsClass>
    {
        public string EmailHost { get; set; }
        public int EmailInterval { get; set; }
        public string EmailPassword { get; set; }
        public bool EmailPasswordEncrypted { get; set; }
        public int EmailPort { get; set; }
        public string EmailUserName { get; set; }
        public string EmailUseSSL { get; set; }
        /// <summary>
        /// Enabled serializes as an attribute on the ErrorNotifications element instead of a child
        /// element.
        /// </summary>
        [XmlAttribute("Enabled")]
        public string Enabled { get; set; }
        public string NotificationLevel { get; set; }
        /// <summary>
        /// Serializes as a Recipients element with one Recipient child per string.
        /// </summary>
        [XmlArray("Recipients"), XmlArrayItem("Recipient", typeof(string))]
        public List<string> Recipients { get; set; }

        public ErrorNotificationsClass()
        {
            this.Recipients = new List<string>();
        }

        public ErrorNotificationsClass OmitValuesToFront()
        {
            // The copy shares the same Recipients list object as this instance.
            return new ErrorNotificationsClass()
            {
                Enabled = this.Enabled,
                NotificationLevel = this.NotificationLevel,
                EmailUserName = EmailUserName,
                Recipients = this.Recipients
            };
        }

        public ErrorNotificationsClass RestoreOmittedValues(ErrorNotificationsClass source)
        {
            // Copies exactly the six fields that OmitValuesToFront drops, so whatever the front
            // end sends for them is overwritten by the stored values.
            this.EmailHost = source.EmailHost;
            this.EmailInterval = source.EmailInterval;
            this.EmailPassword = source.EmailPassword;
            this.EmailPasswordEncrypted = source.EmailPasswordEncrypted;
            this.EmailPort = source.EmailPort;
            this.EmailUseSSL = source.EmailUseSSL;
            return this;
        }
    }

    [Serializable]
    public class DocumentNotFound
    {
        public string DefaultFolder { get; set; }
    }

    [Serializable]
    public class EventsClass
    {
        public OnDeclinedEvent OnDeclinedEvent { get; set; }
        public OnDeliveredEvent OnDeliveredEvent { get; set; }
        public OnSentEvent OnSentEvent { get; set; }
        public OnSignedEvent OnSignedEvent { get; set; }
        public OnVoidedEvent OnVoidedEvent { get; set; }

        /// <summary>
        /// Every event slot is filled, so callers can set event fields without null checks.
        /// </summary>
        public EventsClass()
        {
            this.OnDeclinedEvent = new OnDeclinedEvent();
            this.OnDeliveredEvent = new OnDeliveredEvent();
            this.OnSentEvent = new OnSentEvent();
            this.OnSignedEvent = new OnSignedEvent();
            this.OnVoidedEvent = new OnVoidedEvent();
        }
    }

    [Serializable]
    public class DocuSignFeaturesClass : IOmitToFront<DocuSignFeaturesClass>
    {
        public int DebugAutomaticRetryInterval { get; set; }
        public string EnableApplicationLogging { get; set; }
        public string EnableAutomaticRetry { get; set; }
        public string NotificationLevel { get; set; }

        /// <summary>
        /// Only the retry interval and the retry switch come back from source. Logging and
        /// notification level keep the edited values, so a changed EnableAutomaticRetry from the
        /// front end is replaced by the stored one.
        /// </summary>
        public DocuSignFeaturesClass RestoreOmittedValues(DocuSignFeaturesClass source)
        {
            this.DebugAutomaticRetryInterval = source.DebugAutomaticRetryInterval;
            this.EnableAutomaticRetry = source.EnableAutomaticRetry;
            return this;
        }

        /// <summary>
        /// Exposes only logging and notification level; the retry fields are left at their
        /// defaults, 0 and null.
        /// </summary>
        public DocuSignFeaturesClass OmitValuesToFront()
        {
            return new DocuSignFeaturesClass
            {
                EnableApplicationLogging = this.EnableApplicationLogging,
                NotificationLevel = this.NotificationLevel,
            };
        }
    }

    [Serializable]
    public class FieldValueClass
    {
        /// <summary>
        /// The name goes into a name attribute and FieldText becomes the element's text content.
        /// </summary>
        [XmlAttribute("name")]
        public string FieldName { get; set; }
        [XmlText]
        public string FieldText { get; set; }
    }

    [Serializable]
    public class LoginInfoClass : IOmitToFront<LoginInfoClass>
    {
        public string ACSAccountId { get; set; }
        public string ACSSharedSecret { get; set; }
        public bool? ACSSharedSecretEncrypted { get; set; }
        public string ACSUrl { get; set; }
        public string AuthenticationMode { get; set; }
        public string ObnevioPassword { get; set; }
        public bool ObnevioPasswordEncrypted { get; set; }
        public int ObnevioPortNumber { get; set; }
        public string ObnevioRepository { get; set; }
        public string ObnevioServer { get; set; }
        public string ObnevioUserName { get; set; }

        /// <summary>
        /// Copies every one of the eleven login fields from source, so login settings cannot be
        /// changed through an omit-and-restore round trip; the stored values always win.
        /// </summary>
        public LoginInfoClass RestoreOmittedValues(LoginInfoClass source)
        {
            this.ACSAccountId = source.ACSAccountId;
            this.ACSSharedSecret = source.ACSSharedSecret;
            this.ACSSharedSecretEncrypted = source.ACSSharedSecretEncrypted;
            this.ACSUrl = source.ACSUrl;
            this.AuthenticationMode = source.AuthenticationMode;
            this.ObnevioPassword = source.ObnevioPassword;
            this.ObnevioPasswordEncrypted = source.ObnevioPasswordEncrypted;
            this.ObnevioPortNumber = source.ObnevioPortNumber;
            this.ObnevioRepository = source.ObnevioRepository;
            this.ObnevioServer = source.ObnevioServer;
            this.ObnevioUserName = source.ObnevioUserName;
            return this;
        }

        /// <summary>
        /// Returns an empty object, so no login field, not even the server or user name, reaches
        /// the front end.
        /// </summary>
        public LoginInfoClass OmitValuesToFront()
        {
            return new LoginInfoClass
            {
            };
        }
    }

    [Serializable]
    public class OnEvents
    {
        public DocumentNotFound DocumentNotFound { get; set; }
        [XmlArray("FieldValues"), XmlArrayItem("FieldValue", typeof(FieldValueClass))]
        public List<FieldValueClass> FieldValues { get; set; }

        /// <summary>
        /// Both members are filled, so a new event object always serializes with a DocumentNotFound
        /// element and a non-null FieldValues list.
        /// </summary>
        public OnEvents()
        {
            this.DocumentNotFound = new DocumentNotFound();
            FieldValues = new List<FieldValueClass>();
        }
    }
    /// <summary>
    /// The five event classes share the shape of OnEvents; each one appears in XML under its
    /// property name in EventsClass.
    /// </summary>
    [Serializable]
    public class OnDeclinedEvent : OnEvents { }
    [Serializable]
    public class OnDeliveredEvent : OnEvents { }
    [Serializable]

    public class OnSentEvent : OnEvents { }
    [Serializable]
    public class OnSignedEvent : OnEvents { }
    [Serializable]
    public class OnVoidedEvent : OnEvents { }
}
