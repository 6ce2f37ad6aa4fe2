namespace Obnevio.WebAccess.Common.Imaging
{
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Threading;
	using DocumentProcessor91;
	using Obnevio.WebAccess.Common;
	
	using LFSO91Lib;
	using Obnevio.WebAccess.Common.Util;
	
	/// <summary>
	/// This class is an implementation for the ThreadPool provided by .Net Framework whose main
	/// purpose is to export the long documents, DocumentPages from an LFDocument in the background. 
	/// </summary>
	
	public class DoExport
	{
		private string path;
		private DocumentExporter docexp;
		private LFSO91Lib.LFDocumentPages pages;
		private int docID;
		private WebAccessSession waSession;
	
		public DoExport(
			string path,
			DocumentExporter docexp,
			LFSO91Lib.LFDocumentPages docPages,
			int docID,
			WebAccessSession waSession)
		{
			this.path = path;
			this.docID = docID;
			this.docexp = docexp;
			this.waSession = waSession;
			this.pages = docPages;
		}
		
		/// <summary>
		/// Runs the export and then queues thumbnail caching on the thread pool, so caching never
		/// starts before the file is written.
		/// </summary>
		public void DoExportJob()
		{ 
			//cache Long Doc that would be cached as single page document
			//this may take a while, but needs to be synchronized so thumbnails will not get confused
			lock (pages)
			{
				docexp.ExportToFile(path);
			}

			// The cache step is queued so this call returns at once; it takes the same lock as the export.
			ThreadPool.QueueUserWorkItem(
				new WaitCallback
				(
				delegate(object unused)
				{
					lock (pages)
					{
						BitmapCache.CacheDocView(waSession,path, docID);
					}
				}
				));

			
		}
	}
}
