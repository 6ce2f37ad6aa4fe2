/*
 * Looks up one page of a repository document through the current web session and keeps the
 * database, document, page, page image, session and page collection together as read-only
 * properties. The constructor does every lookup at once, so each property only returns what was
 * found then.
 */
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Imaging
{
  public class WAPage
  {
    private LFSO91Lib.LFDatabase m_database;
    private LFSO91Lib.LFDocument m_document;
    private LFSO91Lib.LFPage m_page;
    private LFSO91Lib.LFImage m_image;
    private WebAccessSession m_waSession;
    private LFSO91Lib.LFDocumentPages m_docPages;

    public LFSO91Lib.LFDatabase Database { get {return m_database;} }
    public LFSO91Lib.LFDocument Document { get { return m_document; } }
    public LFSO91Lib.LFPage Page { get { return m_page; } }
    public LFSO91Lib.LFImage Image { get { return m_image; } }
    public WebAccessSession Session { get { return m_waSession; } }
    public LFSO91Lib.LFDocumentPages Pages { get { return m_docPages; } }

    public WAPage(string repoName, int documentId, int pageNum, int version = 0)
    {
      WebAccessSession WASession = Obnevio.WebAccess.Common.Util.WebAccessSession.GetSessionObject();
      LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByName(repoName, false);
      // The version argument, 0 unless given, is passed straight to the session's page lookup
      // along with the repository name and document id.
      LFSO91Lib.LFDocumentPages pages = WASession.GetPages(repoName, documentId, version);
      LFSO91Lib.LFPage page = pages[pageNum];
      LFSO91Lib.LFImage pageimage = page.Image;
      // The document is read back from the page itself rather than opened again by documentId.
      LFSO91Lib.LFDocument doc = (LFSO91Lib.LFDocument)page.Document;
      m_database = db;
      m_document = doc;
      m_page = page;
      m_image = pageimage;
      m_waSession = WASession;
      m_docPages = pages;
    }
  }
}
