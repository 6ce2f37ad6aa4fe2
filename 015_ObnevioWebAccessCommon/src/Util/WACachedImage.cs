using System;
using Obnevio.Imaging;
using System.Threading;
using Web.Util;

namespace Obnevio.WebAccess.Common.Util
{
  /// <summary>
  /// WebAccess cached images.
  /// </summary>
  public class WACachedImage
  {
    #region Attributes

    ReaderWriterLockSlim m_lock;

    /// <summary>
    /// Slot 0 holds the newest image and slot 1 the one before it. There are always exactly two
    /// slots.
    /// </summary>
    ImageInfo[] imageInfos;

    #endregion

    #region Methods

    ///<summary>
    /// Setup the reader lock.
    ///</summary>
    public WACachedImage()
    {
      m_lock = new ReaderWriterLockSlim();
      // Every slot gets an ImageInfo, so the lookups never meet a null entry.
      imageInfos = new ImageInfo[2];
      for (int i = 0; i < imageInfos.Length; i++)
      {
        imageInfos[i] = new ImageInfo();
      }
    }

    /// <summary>
    /// Clears the cached image info using the document ID.  
    /// </summary>
    public bool ClearCacheByDocumentID(int docID)
    {
      // Only the first slot whose document ID matches is cleared, and the method returns true. It
      // returns false when no slot matches.
      using (Lock.GetWriterLock(this.m_lock))
      for (int i = 0; i < imageInfos.Length; i++)
      {
        if (imageInfos[i].m_docmentIDs == docID)
        {
          if (null != imageInfos[i].m_lfiBitmaps)
          {
            imageInfos[i].m_lfiBitmaps.Dispose();
            imageInfos[i].m_lfiBitmaps = null;
          }
          imageInfos[i].m_imagePaths = "";
          // int.MinValue marks the slot as holding no document.
          imageInfos[i].m_docmentIDs = int.MinValue;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns a cached image using the filepath and who's DocID is.  If it doesn't exist in cache, then it will save the new image to cache
    /// </summary>
    /// <param name="filepath">The filepath of the image.</param>
    /// <param name="documentID">Document ID of the image in LFX file.</param>
    /// <returns>LfiBitmapSource the cached image</returns>
    public LfiBitmapSource GetLfiBitmapSource(string filepath, int documentID)
    {
      // Paths match ignoring case, so "Page.TIF" and "page.tif" hit the same slot. These first
      // checks run without the lock.
      bool from0 = String.Equals(imageInfos[0].m_imagePaths, filepath, StringComparison.InvariantCultureIgnoreCase);
      bool from1 = String.Equals(imageInfos[1].m_imagePaths, filepath, StringComparison.InvariantCultureIgnoreCase);
      // A miss, or an empty slot 0, means a load. The test repeats under the write lock because
      // another thread may have loaded the same file in the meantime.
      if ((!from0 && !from1) ||
            null == imageInfos[0].m_lfiBitmaps)
      {
        // in case there is another thread that has just acquired the write lock.
        using (Lock.GetWriterLock(this.m_lock))
        {
          from0 = String.Equals(imageInfos[0].m_imagePaths, filepath, StringComparison.InvariantCultureIgnoreCase);
          from1 = String.Equals(imageInfos[1].m_imagePaths, filepath, StringComparison.InvariantCultureIgnoreCase);
          if ((!from0 && !from1) ||
            null == imageInfos[0].m_lfiBitmaps)
          {
            // The new image loads before any slot changes, so a failed load leaves both slots as
            // they were.
            LfiWriteableBitmap newBitmap = new LfiWriteableBitmap(new System.Uri(filepath));
            if (null != imageInfos[1].m_lfiBitmaps)
            {
              imageInfos[1].m_lfiBitmaps.Dispose();
              imageInfos[1].m_lfiBitmaps = null;
            }
            if (null != imageInfos[0].m_lfiBitmaps)
            {
              // Slot 1 takes over the slot 0 bitmap, so it stays alive until it leaves slot 1.
              imageInfos[1].m_lfiBitmaps = imageInfos[0].m_lfiBitmaps;
              imageInfos[0].m_lfiBitmaps = null;
            }
            imageInfos[0].m_lfiBitmaps = newBitmap;
            // Path and ID shift along with the bitmap. For example, slots (A, B) with a request
            // for C become (C, A), and B is dropped.
            imageInfos[1].m_imagePaths = imageInfos[0].m_imagePaths;
            imageInfos[0].m_imagePaths = filepath;
            imageInfos[1].m_docmentIDs = imageInfos[0].m_docmentIDs;
            imageInfos[0].m_docmentIDs = documentID;
            return imageInfos[0].m_lfiBitmaps;
          }
          if (!from0)
            return imageInfos[1].m_lfiBitmaps;
          return imageInfos[0].m_lfiBitmaps;
        }
      }
      else
      {
        m_lock.EnterReadLock();
        try
        {
          from0 = String.Equals(imageInfos[0].m_imagePaths, filepath, StringComparison.InvariantCultureIgnoreCase);
          from1 = String.Equals(imageInfos[1].m_imagePaths, filepath, StringComparison.InvariantCultureIgnoreCase);
          if ((from0 || from1) && null != imageInfos[0].m_lfiBitmaps)
          {
            if (!from0)
              return imageInfos[1].m_lfiBitmaps;
            else
              return imageInfos[0].m_lfiBitmaps;
          }
        }
        finally
        {
          m_lock.ExitReadLock();
        }
        return GetLfiBitmapSource(filepath, documentID);
      }
    }

    #endregion 
  }
}
