using System;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common.Controls;
using Xunit;

namespace Obnevio.Tests.Annotations
{
    /// <summary>
    /// The old-API web controls rendered in a page of a browser session that begins behind the
    /// licence check.
    /// </summary>
    [Collection("Web app session")]
    public class AnnotationTests
    {
        private const string Repo = WebAccessSite<AnnotationDomain>.Repository;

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
            }
        }
    }

    /// <summary>Runs a page that places the controls in the session; results come back as text.</summary>
    public sealed class AnnotationDomain : WebAccessDomain
    {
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
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            var items = new SessionStateItemCollection();
            foreach (string key in Session.Keys)
            {
                items[key] = Session[key];
            }
            HttpContext context = new HttpContext(new CapturingWorkerRequest("/Tree.aspx", ""));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(Session.SessionID, items,
                new HttpStaticObjectsCollection(), 20, false, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = context;
            try
            {
                var page = new ControlPage(control);
                ((IHttpHandler)page).ProcessRequest(context);
                return result(page);
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
            finally
            {
                HttpContext.Current = null;
            }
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
