using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Dialogs;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Dialogs;
using Obnevio.WebAccess.Common.Controls;
using Xunit;

namespace Obnevio.Tests.Annotations
{
    /// <summary>
    /// The annotation properties dialog, and the old-API web controls rendered in a page of a browser session that begins behind the
    /// licence check.
    /// </summary>
    [Collection("Web app session")]
    public class AnnotationTests
    {
        private const string Repo = WebAccessSite<AnnotationDomain>.Repository;

        [Fact]
        public void TheAnnotationDialogShowsARectanglesPropertiesAndASavedChange()
        {
            using (var site = new WebAccessSite<AnnotationDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<AnnotationDomain>.Password);
                long pageId;
                int doc = site.Site.AddDocumentWithRectangle(out pageId);

                string shown = site.Site.AnnotationProperties(doc, pageId, "1");
                Assert.StartsWith("RECTANGLE_PROPERTIES {", shown);
                Assert.Contains("\"hasShape\":true", shown);
                Assert.Contains("\"annLineColor\":255,", shown);
                Assert.Contains("\"annShape\":1,", shown);
                Assert.Contains("\"creatorName\":\"admin\"", shown);
                Assert.Contains("\"annComment\":\"Signed copy\"", shown);
                Assert.Contains("\"isProtectedDisabled\":false,\"restrictionDiffers\":false", shown);
                Assert.Contains("\"reasons\":[{\"ID\":1,\"Text\":\"Privacy\"}]", shown);

                Assert.Equal("200 {\"d\":\"1\"}", site.Site.SaveAnnotationProperties(doc, pageId, "1", "{\"Comment\":\"Void\"}").TrimEnd());
                Assert.Contains("\"annComment\":\"Void\"", site.Site.AnnotationProperties(doc, pageId, "1"));
                Assert.Contains("\"error\":\"Page 999 not found.\"", site.Site.AnnotationProperties(doc, 999, "1"));
            }
        }

        [Fact]
        public void TheFolderTreeListsTheSignedInRepositoryAsAConnectedRoot()
        {
            using (var site = new WebAccessSite<AnnotationDomain>())
            {
                Assert.Equal("[]", site.Site.FolderTreeRoots());

                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<AnnotationDomain>.Password);
                Assert.Equal("[{\\\"id\\\":\\\"1:Repo\\\",\\\"name\\\":\\\"Repo\\\",\\\"type\\\":\\\"root\\\",\\\"connected\\\":true,\\\"username\\\":\\\"admin\\\",\\\"tunnelid\\\":0}]",
                    site.Site.FolderTreeRoots());
            }
        }

        [Fact]
        public void TheDialogWrapperFramesItsFrameWithHeaderBeforeAndFooterAfter()
        {
            using (var site = new WebAccessSite<AnnotationDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<AnnotationDomain>.Password);
                string html = site.Site.DialogWrapperHtml();
                int top = html.IndexOf("DialogTopLeft", StringComparison.Ordinal);
                int frame = html.IndexOf("<iframe", StringComparison.Ordinal);
                int bottom = html.IndexOf("DialogBottomLeft", StringComparison.Ordinal);
                Assert.True(top >= 0 && top < frame && frame < bottom, html);
                Assert.Contains("= new waWindow.DialogWrapper(", html);
                // the header starts the drag on the client object the creation script hands the wrapper
                string dialog = System.Text.RegularExpressions.Regex.Match(html, @"new waWindow\.DialogWrapper\((\w+), 'dlg'\)").Groups[1].Value;
                Assert.StartsWith("dlg_", dialog);
                Assert.Contains("onmousedown=\"" + dialog + ".StartDrag(event);\"", html);
                // the page's next request builds the dialog under the same id, so its posted state still matches
                Assert.Contains("new waWindow.DialogWrapper(" + dialog + ", 'dlg')", site.Site.DialogWrapperHtml());
            }
        }
    }

    /// <summary>Runs a page that places the controls in the session; results come back as text.</summary>
    public sealed class AnnotationDomain : WebAccessDomain
    {
        private const string Repo = WebAccessSite<AnnotationDomain>.Repository;

        /// <summary>A one-page document with a rectangle saved on its page as the viewer saves it, and a redaction reason in the repository; its id.</summary>
        public int AddDocumentWithRectangle(out long pageId)
        {
            ISession session = Repository(Repo).Session;
            DocumentInfo doc = new DocumentInfo(session);
            doc.Create(Folder.GetRootFolder(session), "Scan", "DEFAULT", EntryNameOption.None);
            PageInfo page = doc.AppendPage();
            using (var bitmap = new Bitmap(850, 1100, PixelFormat.Format24bppRgb))
            using (var image = new MemoryStream())
            {
                bitmap.SetResolution(100, 100);
                bitmap.Save(image, ImageFormat.Png);
                using (Stream s = page.WritePagePart(PagePart.Normal, (int)image.Length))
                    image.WriteTo(s);
            }
            pageId = page.Id;
            Annotation.UpdateAnnotationReasons(new List<AnnotationReasonCommand> { new AnnotationReasonCommand { CommandType = AnnotationReasonCommandType.AddAnnotationReason, Text = "Privacy" } },
                new AnnotationReasonCommandResult[1], session);
            SaveAnnotationChange(doc.Id, "ann_1", "Create", ((int)LFSO91Lib.Annotation_Type.RECTANGLEANN).ToString(),
                "Top", "100", "Left", "50", "Bottom", "300", "Right", "400", "LineColor", "255", "Comment", "Signed copy");
            return doc.Id;
        }

        /// <summary>A change of an annotation of the document's first page registered for the session and saved, as the viewer does.</summary>
        public void SaveAnnotationChange(int docId, string annotationId, params string[] properties)
        {
            HttpContext.Current = Context;
            try
            {
                WebAccessSession waSession = WebAccessSession.GetSessionObject(Session);
                for (int i = 0; i < properties.Length; i += 2)
                    AnnotationUtil.RegisterChildChange(waSession.OpenEntries, Repo, docId, "1_" + annotationId, properties[i], properties[i + 1]);
                AnnotationUtil.SaveAnnotationChanges(Repo, docId, 1, waSession);
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>The annotation properties dialog's save (/svc/AnnotationsService.ashx/SaveAnnotationProperties): "status body".</summary>
        public string SaveAnnotationProperties(int docId, long pageId, string annotationIds, string changes)
        {
            return PostJson("AnnotationsService", "SaveAnnotationProperties", "{\"repoName\":\"" + Repo + "\",\"documentId\":" + docId + ",\"pageIds\":\"" + pageId
                + "\",\"annotationIds\":\"" + annotationIds + "\",\"changes\":" + changes + "}");
        }

        /// <summary>Dialogs/AnnotationProperties.aspx?r=Repo&amp;d=&amp;pid=&amp;i=&amp;ro=false: the title and the dialog data it hands the browser.</summary>
        public string AnnotationProperties(int docId, long pageId, string annotationId)
        {
            var page = new AnnotationPropertiesMarkup();
            return Run(page, "/Dialogs/AnnotationProperties.aspx", "r=" + Repo + "&d=" + docId + "&pid=" + pageId + "&i=" + annotationId + "&ro=false&v=0",
                () => page.DialogMaster.TitleKey + " " + page.DialogMaster.Body.Attributes["dialog-data"]);
        }

        private sealed class AnnotationPropertiesMarkup : AnnotationProperties
        {
            public AnnotationPropertiesMarkup()
            {
                DialogMaster = new DialogDomain.DialogMasterMarkup();
                typeof(Page).GetField("masterPageFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, "~/Dialogs/AngularMasterDialog.Master");
                typeof(Page).GetField("masterPage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, DialogMaster);
            }

            public DialogDomain.DialogMasterMarkup DialogMaster { get; }
        }
        /// <summary>The repository list the folder tree hands its client script (the roots of the tree).</summary>
        public string FolderTreeRoots()
        {
            var tree = new FolderTreeControl { ID = "tree" };
            string script = Run(tree, page => page.ClientScript.IsStartupScriptRegistered(typeof(FolderTreeControl), tree.ClientID + "Initialize") ? tree.GetInitializeScript() : "not registered");
            int start = script.IndexOf("dojo.fromJson(\"", StringComparison.Ordinal) + 15;
            return script.Substring(start, script.IndexOf("\");", start, StringComparison.Ordinal) - start);
        }

        /// <summary>The dialog wrapper's HTML as the page renders it.</summary>
        public string DialogWrapperHtml()
        {
            var wrapper = new DialogWrapper { ID = "dlg" };
            return Run(wrapper, page =>
            {
                var writer = new StringWriter();
                wrapper.RenderControl(new HtmlTextWriter(writer));
                return writer.ToString();
            });
        }

        /// <summary>A page with the control in its form answers a request of this session; then the result is read from it.</summary>
        private string Run(Control control, Func<Page, string> result)
        {
            var page = new ControlPage(control);
            return Run(page, "/Tree.aspx", "", () => result(page));
        }

        private sealed class ControlPage : Page
        {
            private readonly Control m_control;

            public ControlPage(Control control)
            {
                m_control = control;
            }

            protected override void OnInit(EventArgs e)
            {
                var form = new HtmlForm { ID = "form" };
                form.Controls.Add(m_control);
                Controls.Add(form);
                base.OnInit(e);
            }
        }
    }
}
