// Stand-in for the ComponentArt web controls: a grid's pages and its callbacks, requests with Cart_<ClientID>_Callback and the values Cart_<ClientID>_Callback_Param "page", N (0-based) or "sort", "column ASC|DESC"; the grid answers with itself alone.
using System;
using System.IO;
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    public partial class Grid
    {
        public delegate void PageIndexChangedEventHandler(object sender, GridPageIndexChangedEventArgs e);
        public delegate void SortCommandEventHandler(object sender, GridSortCommandEventArgs e);
        public delegate void NeedRebindEventHandler(object sender, EventArgs e);
        public delegate void NeedDataSourceEventHandler(object sender, EventArgs e);

        public event PageIndexChangedEventHandler PageIndexChanged;
        public event SortCommandEventHandler SortCommand;
        public event NeedRebindEventHandler NeedRebind;
        public event NeedDataSourceEventHandler NeedDataSource;

        private string m_sort = "";
        private string m_pagerTextCssClass = "";

        public string Sort { get { return m_sort; } set { m_sort = value ?? ""; } }
        public int CurrentPageIndex { get; set; }
        public int RecordOffset { get; set; }
        public bool ShowFooter { get; set; }
        public int CellSpacing { get; set; }
        public string DataAreaCssClass { get; set; }
        public string PagerTextCssClass { get { return m_pagerTextCssClass; } set { m_pagerTextCssClass = value ?? ""; } }
        public string PreHeaderClientTemplateId { get; set; }
        public string PostFooterClientTemplateId { get; set; }

        /// <summary>Pages of PageSize records (one page when the size is 0).</summary>
        public int PageCount
        {
            get { return PageSize > 0 ? (RecordCount + PageSize - 1) / PageSize : (RecordCount > 0 ? 1 : 0); }
        }

        private string CallbackField
        {
            get { return "Cart_" + ClientID + "_Callback"; }
        }

        public bool IsCallback
        {
            get { return Page != null && Page.Request[CallbackField] != null; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.LoadComplete += RaiseCallback;
        }

        /// <summary>Pages or sorts, asks the page for the data again and answers with the grid.</summary>
        private void RaiseCallback(object sender, EventArgs e)
        {
            if (!IsCallback) return;
            string[] parameters = Page.Request.QueryString.GetValues(CallbackField + "_Param") ?? Page.Request.Form.GetValues(CallbackField + "_Param") ?? new string[0];
            if (parameters.Length == 2 && parameters[0] == "page" && PageIndexChanged != null)
                PageIndexChanged(this, new GridPageIndexChangedEventArgs(int.Parse(parameters[1])));
            if (parameters.Length == 2 && parameters[0] == "sort" && SortCommand != null)
                SortCommand(this, new GridSortCommandEventArgs(parameters[1]));
            if (NeedDataSource != null) NeedDataSource(this, EventArgs.Empty);
            if (NeedRebind != null) NeedRebind(this, EventArgs.Empty);
            var text = new StringWriter();
            RenderControl(new HtmlTextWriter(text));
            Page.Response.Clear();
            Page.Response.Write(text.ToString());
            Page.Response.End();
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            writer.AddAttribute("data-record-count", RecordCount.ToString());
            writer.AddAttribute("data-page-index", CurrentPageIndex.ToString());
            writer.AddAttribute("data-page-count", PageCount.ToString());
        }
    }
}
