using Obnevio.Imaging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Imaging
{
	public class BitmapProcessor : IDisposable
	{
		/**
		 * This classe	wraps the BitmapProcessing routines from
		 * the Obnevio.Imaging library, which is C++ backed.
		 */
		protected LfiBitmapSource m_image;

		private int m_imgheight;
		private int m_imgwidth;

		public BitmapProcessor()
		{
			// define a new bitmap processor
			m_image = null;

			m_imgheight = 0;
			m_imgwidth = 0;
		}

		/**
		 * number of pixels tall
		 */
		public int imgHeight
		{
			get
			{
				return m_imgheight;
			}
		}

		/**
		 * number of pixels wide
		 */
		public int imgWidth
		{
			get
			{
				return m_imgwidth;
			}
		}

		#region IDisposable Members

		/**
		 * use the dispose method to clean up bitmap processing
		 * memory as soon as possible. After this gets garbage collected
		 * there could be a potential for the bitmaps file handle 
		 * to remain open delaying the codemanager files garbage collection. 
		 */
		public void Dispose()
		{
			// Dispose is a no-op when no image was ever loaded.
			if (m_image != null)
			{
				m_image.Dispose();
			}
		}

		#endregion

		/**
		 * Returns the currently held image as a byte array
		 * using the generic codemanager/codemanager9 delegate
		 * for the code paths
		 */
		public byte[] GetData()
		{
			MemoryStream ms = new MemoryStream();

			bool force8Bit = false;
			try
			{
				// A failure to read the setting counts as false, so PNG encoding still runs at
				// full colour depth.
				force8Bit = Configuration.Force8BitTiles;
			}
			catch (Exception) { /* Not a problem */ }

			if (force8Bit)
			{
				// Conversion wraps the current image; the PNG is then encoded from the 8-bit view.
				m_image = new LfiFormatConvertedBitmap(m_image, System.Windows.Media.PixelFormats.Indexed8);
			}

			LfiBitmapFrame frame = new LfiBitmapFrame(m_image);
			LfiBitmapEncoder enc = new LfiBitmapEncoder(LfiContainerFormat.Png);
			enc.Frames = new List<LfiBitmapFrame>() { frame };
			enc.Save(ms);

			return ms.ToArray();
		}

		public void SetCropPadding(int padding)
		{
			return;
		}

		/**
		 * See the parameters passed to Obnevio.Imaging.Bitmap.Resize method 
		 * http://support.microsoft.com/default.aspx?scid=kb;EN-US;320802
		 * Takes care of disposing of the old bitmap if the scaling is successful.
		 */
		public void Resize(int width, int height, bool bicubic)
		{
			// When the image already has the requested size, it is kept as is and nothing is
			// disposed.
			if (m_image.PixelWidth != width
				|| m_image.PixelHeight != height)
			{
				LfiBitmapSource rBmp = new LfiResizedBitmap(m_image, width, height, LfiResizeOptions.Linear);

				// The old image is disposed only after the resized bitmap has been built from it.
				m_image.Dispose();
				m_image = rBmp;
			}
		}

		/**
		 * Picks up the entire image at path. 
		 * Not to be used when cropping is necessary.
		 */
		public void LoadBitmapRectFromPath(WebAccessSession waSession, string path, int documentID)
		{
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, System.IO.FileShare.Read))
			{
				BinaryReader br = new BinaryReader(fs);
				// The reads follow the BMP file layout: a 14-byte file header, then the 4-byte
				// info-header size, then width and height as 32-bit integers.
				br.ReadBytes(14);
				br.ReadInt32();
				m_imgwidth = br.ReadInt32();
				m_imgheight = br.ReadInt32();

				br.Close();
			}

			// A rectangle starting at the origin with the header's full size loads the whole page
			// with no cropping.
			Rectangle rect = new Rectangle(0, 0, m_imgwidth, m_imgheight);
			LoadBitmapRectFromPath(waSession, path, documentID, rect);
		}

		/**
		 * Will check the cache, if nothing there, then will load from
		 * the filesystem and stick it in the cache.
		 */
		private static LfiBitmapSource CheckCacheAndStore(WebAccessSession waSession, string filepath, int documentID)
		{
			// Loading and caching go through the session's shared image cache, so the returned
			// source may be shared with other requests.
			return waSession.CachedDocviewImage.GetLfiBitmapSource(filepath, documentID);
		}

		/**
		 * This method will load an image from the specified path in a cropped size 
		 * specified by width and height.
		 */
		public void LoadBitmapRectFromPath(WebAccessSession waSession, string filepath, int documentID, System.Drawing.Rectangle cropRect)
		{
			LfiBitmapSource source = null;
			source = CheckCacheAndStore(waSession, filepath, documentID);

			//Make sure that the crop rectange does not exceed the bounds of the image.
			m_imgwidth = source.PixelWidth;
			m_imgheight = source.PixelHeight;

			// Do not crop on right or bottom if this is all of page
			if (m_imgwidth < cropRect.Right)
			{
				// Shrinks the width so the crop ends at the image edge. For example, with a
				// 1000-pixel-wide image and a crop at X=800, Width=400, Right is 1200, so Width
				// becomes 200.
				cropRect.Width -= (cropRect.Right - m_imgwidth);
			}

			if (m_imgheight < cropRect.Bottom)
			{
				cropRect.Height -= (cropRect.Bottom - m_imgheight);
			}

			Int32Rect rect = new Int32Rect(cropRect.X, cropRect.Y, cropRect.Width, cropRect.Height);
			// The source comes from a cache shared across requests, so creating the crop is
			// serialized on that object.
			lock (source)
			{
				m_image = new LfiCroppedBitmap(source, rect);
			}
		}
	}
}
