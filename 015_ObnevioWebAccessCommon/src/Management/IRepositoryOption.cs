/*
 * Declares loading and storing repository-wide options. These cover the general and Outlook
 * options, field properties per template, and associated templates. They also cover the
 * configurations for the import service, LaserApp and DocuSign, plus a privilege check.
 */
using System;

using Obnevio.WebAccess.Resources;
using Web.Util.Cloud;

namespace Obnevio.WebAccess.Common.Management
{
    public interface IRepositoryOption
    {
        Boolean HasConfigureSettingsPrivileges();

        WebRepositoryOption LoadRepositoryOptions();

        WebOutlookOption LoadOutlookOptions();

        WebRepositoryOption SetRepositoryOptionsGeneral(WebRepositoryOption webOption);

        /// <summary>
        /// SetOutlookImport takes an isClear flag alongside the options.
        /// </summary>
        WebOutlookOption SetOutlookImport(WebOutlookOption webOption, Boolean isClear);

        WebProperty[] GetFieldsProperty(String templateName);

        void SetFieldsProperty(WebProperty[] properties);

        String[] GetAssociatedTemplates();

        void RemoveAssociatedTemplate(String templateName);
        /// <summary>
        /// Each Store call returns an object of the type it was given, as the Set calls do.
        /// </summary>
        ImportServiceConfigure LoadImportServiceConfiguration();

        ImportServiceConfigure StoreImportServiceConfiguration(ImportServiceConfigure importServicesConfig);

        WebLaserAppConfigure LoadLaserAppConfigure();
        WebLaserAppConfigure StoreLaserAppConfigure(WebLaserAppConfigure laserAppConfig);

        WebDocuSignConfigure LoadDocuSignConfigure();
        WebDocuSignConfigure StoreDocuSignConfigure(WebDocuSignConfigure docuSignConfig);
    }
}
