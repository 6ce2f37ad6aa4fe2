/*
 * Sets up the page that hosts the repository wizard. It takes the title, header and help text from
 * the global "Strings" resources and hides the master page's navigator and help button.
 */
using System;

namespace WebAuditConfig
{
  public partial class RepositoryWizard : ConfigPage
  {
    protected override bool VisibleHosted
    {
      get { return false; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
      Title                     = (string)GetGlobalResourceObject("Strings", "TITLE_CONFIGURE_WIZARD");
      ConfigMaster.Header       = (string)GetGlobalResourceObject("Strings", "REPOSITORY_WIZARD");
      // The help text is the selection help plus a help icon that opens, in a new window, the URL
      // made by filling HELP_LINK_FORMAT with the directory and wizard-relationship resources.
      ConfigMaster.HelpText     = (string)GetGlobalResourceObject("Strings", "HELP_TEXT_DATA_SOURCE_SELECTION") +
                                  String.Format(" <a href='{0}' target='_blank'><img border=0 src='images/help.png' /></a>",
                                            String.Format((string)GetGlobalResourceObject("Strings", "HELP_LINK_FORMAT"),
                                            (string)GetGlobalResourceObject("Strings", "HELP_LINK_DIRECTORY"),
                                            (string)GetGlobalResourceObject("Strings", "HELP_LINK_WIZARD_RELATIONSHIP")));
      ConfigMaster.NavigatorVisible = false;
      ConfigMaster.HelpButtonVisible = false;
    }
  }
}
