/*
 * Adds save-to-archive commands to Outlook 2007 through both the classic Explorer menu bar and the
 * ribbon. Every control is resolved by its id to an operation from the Outlook2007DocumentSaver
 * that Startup creates. StartupComplete builds the menu on the active explorer and creates a
 * UIMonitor, handing it this object as its IUIMonitorHost. UpdateUI asks the saver whether state
 * changed; if so, it refreshes the existing menu controls and invalidates the ribbon. Shutdown
 * releases the monitor and then the menu wrappers.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using System;
using Obnevio.OfficePlugin.Base.Utility;
using Obnevio.OfficePlugin.Common.ComponentModel;

namespace Obnevio.OfficePlugin
{
	/// <summary>
	/// Implements IMenuOperation so that each menu wrapper, all created with this instance, can
	/// query state and dispatch actions by control id, and IUIMonitorHost so the monitor can
	/// request refreshes.
	/// </summary>
	public class SaveToLFOutlook : LfIntegrationBase, IMenuOperation, IUIMonitorHost
	{
		public SaveToLFOutlook()
		{
		}

		protected override string ApplicationCaption
		{
			get
			{
				return "Outlook";
			}
		}

		protected override string ApplicationVersion
		{
			get
			{
				return "2007";
			}
		}

		/// <summary>
		/// Keeps the Outlook application and makes the saver the menus and ribbon work through.
		/// </summary>
		protected override void Startup(object application)
		{
			// The as cast leaves application null if the host object is not an Outlook
			// Application; GetActiveExplorer checks for that before use.
			this.application = application as Application;
			docSaver = new Outlook2007DocumentSaver(this.application);
		}

		/// <summary>
		/// Builds a popup on the explorer's main menu bar and fills it with the save, attachment,
		/// configure and help items, giving each wrapper an id string; returns without change when
		/// the menu bar is not found (-1).
		/// </summary>
		private void AddExplorerMenuBarControls(Explorer explorer)
		{
			CommandBars commandBars = explorer.CommandBars;
			if (commandBars != null)
			{
				int menuBarIndex = MenuUtil.FindCommandBar(commandBars, MenuUtil.OUTLOOK_MENU_BAR_ID);
				if (menuBarIndex == -1)
				{
					return;
				}
				CommandBar commandBar = commandBars[menuBarIndex];
				explorerMenuObnevio = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_Obnevio");
				// If the popup cannot be attached, no child item is created and those wrapper
				// fields stay null.
				CommandBarControls commandBarControls = explorerMenuObnevio.AttachPopup(commandBar.Controls, 1, Type.Missing, Type.Missing);
				if (commandBarControls != null)
				{
					explorerMenuSaveToLF = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_SaveToLF");
					explorerMenuSaveToLF.Attach(commandBarControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
					explorerMenuSaveToLFOpenFolder = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_SaveToOpenFolder");
					explorerMenuSaveToLFOpenFolder.Attach(commandBarControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
					explorerMenuSaveToDefaultFolder = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_SaveToDefaultFolder");
					explorerMenuSaveToDefaultFolder.Attach(commandBarControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
					explorerMenuSaveAttachmentsToLF = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_SaveAttachToLF");
					explorerMenuSaveAttachmentsToLF.Attach(commandBarControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
					explorerMenuSaveAttachmentsToDefault = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_SaveAttachToDefault");
					explorerMenuSaveAttachmentsToDefault.Attach(commandBarControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
					explorerMenuConfigureArchive = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_ConfigureArchive");
					explorerMenuConfigureArchive.Attach(commandBarControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonCaption);
					explorerMenuHelp = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_Help");
					// The help submenu starts a new group, and its four items are created only
					// when the submenu attaches.
					CommandBarControls helpControls = explorerMenuHelp.AttachPopupBeginGroup(commandBarControls, 1, Type.Missing, Type.Missing);
					if (helpControls != null)
					{
						explorerMenuHelpContent = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_HelpContent");
						explorerMenuHelpContent.Attach(helpControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
						explorerMenuHelpLFSite = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_HelpLFSite");
						explorerMenuHelpLFSite.Attach(helpControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
						explorerMenuHelpSupportSite = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_HelpSupportSite");
						explorerMenuHelpSupportSite.Attach(helpControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
						explorerMenuHelpAbout = new NewCmdBarBtnWrapper(this, "LfOutlook2007lugin_HelpAbout");
						explorerMenuHelpAbout.AttachBeginGroup(helpControls, 1, Type.Missing, Type.Missing, MsoButtonStyle.msoButtonIconAndCaption);
					}
				}
			}
		}

		/// <summary>
		/// Refreshes controls in place rather than rebuilding them: finds the popup by its tag on
		/// the active explorer's menu bar, then copies Enable (and, for the two folder items,
		/// Caption) from the matching wrapper onto each tagged child.
		/// </summary>
		private void UpdateExplorerMenuBarControls()
		{
			Explorer activeExplorer = GetActiveExplorer();
			if (activeExplorer != null)
			{
				CommandBars commandBars = activeExplorer.CommandBars;
				if (commandBars != null)
				{
					int menuBarIndex = MenuUtil.FindCommandBar(commandBars, MenuUtil.OUTLOOK_MENU_BAR_ID);
					if (menuBarIndex == -1)
					{
						return;
					}
					CommandBar commandBar = commandBars[menuBarIndex];
					int popupIndex = -1;
					CommandBarControls controls = commandBar.Controls;
					// Looks for the control whose tag is the popup's id string and keeps its
					// Index, its position in the bar, which the Controls indexer below accepts.
					foreach (object obj in controls)
					{
						CommandBarControl commandBarControl = (CommandBarControl)obj;
						if (string.Equals("LfOutlook2007lugin_Obnevio", commandBarControl.Tag))
						{
							popupIndex = commandBarControl.Index;
							break;
						}
					}
					if (popupIndex == -1)
					{
						return;
					}
					CommandBarPopup commandBarPopup = null;
					// The type is checked before the cast, so a control with that tag that is not
					// a popup is left alone.
					if ((MsoControlType)commandBar.Controls[popupIndex].Type == MsoControlType.msoControlPopup)
					{
						commandBarPopup = (CommandBarPopup)commandBar.Controls[popupIndex];
					}
					if (commandBarPopup != null)
					{
						// Office command bar collections are 1-based, so with three children i
						// visits 3, 2, 1.
						for (int i = commandBarPopup.Controls.Count; i > 0; i--)
						{
							CommandBarControl popupControl = commandBarPopup.Controls[i];
							// Untagged children are skipped, and children whose tag matches none
							// of the wrappers below, such as configure and the help popup, keep
							// their current state.
							if (!string.IsNullOrEmpty(popupControl.Tag))
							{
								if (string.Equals(popupControl.Tag, explorerMenuSaveToLF.ControlId))
								{
									popupControl.Enabled = explorerMenuSaveToLF.Enable;
								}
								else if (string.Equals(popupControl.Tag, explorerMenuSaveToLFOpenFolder.ControlId))
								{
									// A hidden folder item keeps its previous enable state and
									// caption; only visible ones take the wrapper's values.
									if (popupControl.Visible)
									{
										popupControl.Enabled = explorerMenuSaveToLFOpenFolder.Enable;
										popupControl.Caption = explorerMenuSaveToLFOpenFolder.Caption;
									}
								}
								else if (string.Equals(popupControl.Tag, explorerMenuSaveToDefaultFolder.ControlId))
								{
									if (popupControl.Visible)
									{
										popupControl.Enabled = explorerMenuSaveToDefaultFolder.Enable;
										popupControl.Caption = explorerMenuSaveToDefaultFolder.Caption;
									}
								}
								else if (string.Equals(popupControl.Tag, explorerMenuSaveAttachmentsToLF.ControlId))
								{
									popupControl.Enabled = explorerMenuSaveAttachmentsToLF.Enable;
								}
								else if (string.Equals(popupControl.Tag, explorerMenuSaveAttachmentsToDefault.ControlId))
								{
									popupControl.Enabled = explorerMenuSaveAttachmentsToDefault.Enable;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns null when there is no application or when ActiveExplorer throws, after logging
		/// the exception; callers then skip their menu work.
		/// </summary>
		private Explorer GetActiveExplorer()
		{
			try
			{
				if (application != null)
				{
					return application.ActiveExplorer();
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.LogException(ex);
			}
			return null;
		}

		/// <summary>
		/// Returns null until Startup has created the saver, which makes every IMenuOperation
		/// member fall back to its default.
		/// </summary>
		private ILfRibbonOperation GetOperation(string controlId)
		{
			if (docSaver != null)
			{
				return docSaver.GetOperation(controlId);
			}
			return null;
		}

		/// <summary>
		/// The integration runs only when OfficeUtil reports Office 2007.
		/// </summary>
		protected override bool PreConditionCheck()
		{
			return OfficeUtil.IsOffice2007();
		}

		/// <summary>
		/// The menu is added only to the explorer that is active at this point; the null check
		/// keeps a repeated call from replacing an existing monitor.
		/// </summary>
		protected override void StartupComplete()
		{
			Explorer activeExplorer = GetActiveExplorer();
			if (activeExplorer != null)
			{
				AddExplorerMenuBarControls(activeExplorer);
			}
			if (uiMonitor == null)
			{
				uiMonitor = new UIMonitor(this);
			}
		}

		/// <summary>
		/// Each field is set to null after Dispose, so a second Shutdown call skips what is already
		/// released.
		/// </summary>
		protected override void Shutdown()
		{
			if (uiMonitor != null)
			{
				uiMonitor.Dispose();
				uiMonitor = null;
			}
			if (explorerMenuSaveToLF != null)
			{
				explorerMenuSaveToLF.Dispose();
				explorerMenuSaveToLF = null;
			}
			if (explorerMenuSaveToLFOpenFolder != null)
			{
				explorerMenuSaveToLFOpenFolder.Dispose();
				explorerMenuSaveToLFOpenFolder = null;
			}
			if (explorerMenuSaveToDefaultFolder != null)
			{
				explorerMenuSaveToDefaultFolder.Dispose();
				explorerMenuSaveToDefaultFolder = null;
			}
			if (explorerMenuSaveAttachmentsToLF != null)
			{
				explorerMenuSaveAttachmentsToLF.Dispose();
				explorerMenuSaveAttachmentsToLF = null;
			}
			if (explorerMenuSaveAttachmentsToDefault != null)
			{
				explorerMenuSaveAttachmentsToDefault.Dispose();
				explorerMenuSaveAttachmentsToDefault = null;
			}
			if (explorerMenuConfigureArchive != null)
			{
				explorerMenuConfigureArchive.Dispose();
				explorerMenuConfigureArchive = null;
			}
			if (explorerMenuHelp != null)
			{
				explorerMenuHelp.Dispose();
				explorerMenuHelp = null;
			}
			if (explorerMenuHelpContent != null)
			{
				explorerMenuHelpContent.Dispose();
				explorerMenuHelpContent = null;
			}
			if (explorerMenuHelpLFSite != null)
			{
				explorerMenuHelpLFSite.Dispose();
				explorerMenuHelpLFSite = null;
			}
			if (explorerMenuHelpSupportSite != null)
			{
				explorerMenuHelpSupportSite.Dispose();
				explorerMenuHelpSupportSite = null;
			}
			if (explorerMenuHelpAbout != null)
			{
				explorerMenuHelpAbout.Dispose();
				explorerMenuHelpAbout = null;
			}
		}

		/// <summary>
		/// No saver proxy is supplied; the base class receives null.
		/// </summary>
		protected override ILfDocumentSaver GetSaverProxy()
		{
			return null;
		}

		/// <summary>
		/// Each IMenuOperation member looks the id up again on every call; an unknown id gives
		/// false here and for GetVisible, an empty string for label and tooltip, and null for the
		/// image.
		/// </summary>
		bool IMenuOperation.GetEnabled(string controlId)
		{
			ILfRibbonOperation operation = GetOperation(controlId);
			return operation != null && operation.GetEnabled();
		}

		string IMenuOperation.GetLabel(string controlId)
		{
			ILfRibbonOperation operation = GetOperation(controlId);
			if (operation != null)
			{
				return operation.GetLabel();
			}
			return string.Empty;
		}

		/// <summary>
		/// The as cast yields null when the operation's image is not an IPictureDisp.
		/// </summary>
		stdole.IPictureDisp IMenuOperation.GetImage(string controlId)
		{
			ILfRibbonOperation operation = GetOperation(controlId);
			if (operation != null)
			{
				return operation.GetImage() as stdole.IPictureDisp;
			}
			return null;
		}

		/// <summary>
		/// The tooltip is the operation's supertip text.
		/// </summary>
		string IMenuOperation.GetTooltip(string controlId)
		{
			ILfRibbonOperation operation = GetOperation(controlId);
			if (operation != null)
			{
				return operation.GetSupertip();
			}
			return string.Empty;
		}

		bool IMenuOperation.GetVisible(string controlId)
		{
			ILfRibbonOperation operation = GetOperation(controlId);
			return operation != null && operation.GetVisible();
		}

		void IMenuOperation.Action(string controlId)
		{
			ILfRibbonOperation operation = GetOperation(controlId);
			if (operation != null)
			{
				operation.Action();
			}
		}

		public override void ObnevioRibbon_Load(object ribbonUI)
		{
			// Keeps the ribbon so UpdateUI can invalidate it; the reference stays null if the
			// argument is not an IRibbonUI.
			this.ribbonUI = (ribbonUI as IRibbonUI);
		}

		/// <summary>
		/// Returns no markup before the base reports a UI start. Otherwise it picks XML by window
		/// kind: mail, post and meeting-send compose windows get compose markup, appointment,
		/// contact, task and journal get inspector markup, and read, report, response, meeting-read
		/// and distribution-list windows get read markup. For example, Microsoft.Outlook.Task
		/// returns the inspector XML, while any other id is logged and gets an empty string.
		/// </summary>
		public override string GetCustomUI(string RibbonID)
		{
			if (!base.StartedInUI)
			{
				return string.Empty;
			}
			if (RibbonID == "Microsoft.Outlook.Mail.Compose" || RibbonID == "Microsoft.Outlook.Post.Compose" || RibbonID == "Microsoft.Outlook.MeetingRequest.Send")
			{
				return Outlook2007DocumentSaver.GetOutlookMailComposeCustomUI();
			}
			if (RibbonID == "Microsoft.Outlook.Appointment" || RibbonID == "Microsoft.Outlook.Contact" || RibbonID == "Microsoft.Outlook.Task" || RibbonID == "Microsoft.Outlook.Journal")
			{
				return Outlook2007DocumentSaver.GetOutlookInspectorCustomUI();
			}
			if (RibbonID == "Microsoft.Outlook.Mail.Read" || RibbonID == "Microsoft.Outlook.Report" || RibbonID == "Microsoft.Outlook.Post.Read" || RibbonID == "Microsoft.Outlook.Response.Read" || RibbonID == "Microsoft.Outlook.MeetingRequest.Read" || RibbonID == "Microsoft.Outlook.DistributionList")
			{
				return Outlook2007DocumentSaver.GetOutlookMailReadCustomUI();
			}
			EventLogger.LogInformation("The ribbon {0} doesn't have customization.", new object[]
			{
				RibbonID
			});
			return string.Empty;
		}

		/// <summary>
		/// Creates the wrapper once, and only after docSaver exists; a call before Startup returns
		/// null and the next call tries again.
		/// </summary>
		public override ILfIntegrationRibbon GetRibbons()
		{
			if (_ribbonWrapper == null && docSaver != null)
			{
				_ribbonWrapper = new LfIntegrationRibbonWrapper(docSaver);
			}
			return _ribbonWrapper;
		}

		/// <summary>
		/// Menus and ribbon are refreshed only when the saver reports a change, and Invalidate
		/// makes Office query the ribbon callbacks again; UpdateCustomizedControl runs on every
		/// call either way.
		/// </summary>
		void IUIMonitorHost.UpdateUI()
		{
			if (docSaver != null)
			{
				if (docSaver.UpdateUIRequired())
				{
					UpdateExplorerMenuBarControls();
					if (ribbonUI != null)
					{
						ribbonUI.Invalidate();
					}
				}
				docSaver.UpdateCustomizedControl();
			}
		}

		/// <summary>
		/// Cached by GetRibbons and built over docSaver, so ribbon and menu share the same
		/// operations.
		/// </summary>
		private LfIntegrationRibbonWrapper _ribbonWrapper;

		private Application application;

		/// <summary>
		/// Source of every operation the menu and ribbon callbacks use; null until Startup runs.
		/// </summary>
		private Outlook2007DocumentSaver docSaver;

		/// <summary>
		/// Set by the ribbon load callback; null until Office loads the ribbon.
		/// </summary>
		private IRibbonUI ribbonUI;

		private UIMonitor uiMonitor;

		private Explorers explorers;

		/// <summary>
		/// Wrapper for the top popup; its id string is the tag UpdateExplorerMenuBarControls
		/// searches for on the menu bar.
		/// </summary>
		private NewCmdBarBtnWrapper explorerMenuObnevio;

		private NewCmdBarBtnWrapper explorerMenuSaveToLF;

		private NewCmdBarBtnWrapper explorerMenuSaveToLFOpenFolder;

		private NewCmdBarBtnWrapper explorerMenuSaveToDefaultFolder;

		private NewCmdBarBtnWrapper explorerMenuSaveAttachmentsToLF;

		private NewCmdBarBtnWrapper explorerMenuSaveAttachmentsToDefault;

		private NewCmdBarBtnWrapper explorerMenuConfigureArchive;

		private NewCmdBarBtnWrapper explorerMenuHelp;

		private NewCmdBarBtnWrapper explorerMenuHelpContent;

		private NewCmdBarBtnWrapper explorerMenuHelpLFSite;

		private NewCmdBarBtnWrapper explorerMenuHelpSupportSite;

		private NewCmdBarBtnWrapper explorerMenuHelpAbout;
	}
}
