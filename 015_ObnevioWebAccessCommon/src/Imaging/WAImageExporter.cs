/*
 * Turns a repository page's stored image into bytes of a chosen format. A caller sets the page
 * with SetLFPage and may set a format (PNG by default). Export then reads the raw page data,
 * applies the page's stored rotation, converts pixels for GIF or two-color PNG, and encodes the
 * result. Pages without image data, or with annotations, are refused. Reading the data also
 * compares checksums and records any mismatch in IsChecksumInvalid.
 */
using System.IO;
using LFSO91Lib;
using Obnevio.Imaging;
using System;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Imaging
{
	public class WAImageExporter : IDisposable
	{

		public WAImageExporter()
		{
			this.m_image = null;
			this.m_Page = null;
			this.m_Format = WA_Doc_Img_Format.DOCUMENT_FORMAT_PNG;
			this.IsChecksumInvalid = false;
		}

		public void Dispose()
		{
			if (this.m_image != null)
			{
				this.m_image.Dispose();
			}
		}

		#region public interface
		public void SetLFPage(LFPage page)
		{
			this.m_Page = page;
		}

		public void SetOutputFormat(WA_Doc_Img_Format format)
		{
			this.m_Format = format;
		}

		/// <summary>
		/// Converts between the enums by member name, ignoring case, so a value maps to the
		/// WA_Doc_Img_Format member of the same name. Enum.Parse throws if no member has that name.
		/// </summary>
		public void SetOutputFormat(DocumentProcessor91.Document_Format format)
		{
			string formatName = Enum.GetName(typeof(DocumentProcessor91.Document_Format), format);
			WA_Doc_Img_Format waDocType = (WA_Doc_Img_Format)Enum.Parse(typeof(WA_Doc_Img_Format), formatName, true);
			this.m_Format = waDocType;
		}

		public void SetOutputFormat(WA_Document_Format format)
		{
			string formatName = Enum.GetName(typeof(WA_Document_Format), format);
			WA_Doc_Img_Format waDocType = (WA_Doc_Img_Format)Enum.Parse(typeof(WA_Doc_Img_Format), formatName, true);
			this.m_Format = waDocType;
		}

		/// <summary>
		/// This is false when no page is set, the page has no image data, or the page carries
		/// annotations. Export checks it first and throws when it is false.
		/// </summary>
		public bool AllowExport
		{
			get
			{
				if (this.m_Page == null ||
					this.m_Page.ImageSize == 0)
					return false;

				if (m_Page.HasAnnotations())
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// quality is applied only for JPEG output and is ignored for other formats.
		/// </summary>
		public byte[] Export(int quality)
		{

			if (!this.AllowExport)
				throw new NotSupportedException("Export not allowed. This is likely due to annotations being present in the document.");

			byte[] pageBuffer = GetRawPageImage();
			MemoryStream stream = new MemoryStream(pageBuffer);
			
			LfiBitmapSource bitmapSource = new LfiWriteableBitmap(stream);

			//Rotate
			if (m_Page.Image.Rotation != 0)
			{
				// The rotation is truncated to whole degrees before the source is wrapped in a
				// rotated bitmap.
				double rot = (int)m_Page.Image.Rotation;
				bitmapSource = new LfiRotatedBitmap(bitmapSource, rot, LfiRotationOptions.DefaultForeground);
			}

			LfiBitmapEncoder encoder = new LfiBitmapEncoder(GetLfiContainerFormat(this.m_Format));
			if (this.m_Format == WA_Doc_Img_Format.DOCUMENT_FORMAT_JPEG)
				encoder.Quality = quality;

			System.Windows.Media.PixelFormat desiredPixelFormat;
			if (this.m_Format == WA_Doc_Img_Format.DOCUMENT_FORMAT_GIF)
			{
				// GIF needs a palette, so pixels are converted to 8-bit indexed before encoding.
				desiredPixelFormat = System.Windows.Media.PixelFormats.Indexed8;
				bitmapSource = new LfiFormatConvertedBitmap(bitmapSource, desiredPixelFormat);
			}

			System.Windows.Media.PixelFormat desiredPixelFormat2;
			if (this.m_Format == WA_Doc_Img_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG)
			{
				// Two-color output converts to 1-bit black and white but keeps the PNG container
				// and codec.
				desiredPixelFormat2 = System.Windows.Media.PixelFormats.BlackWhite;
				bitmapSource = new LfiFormatConvertedBitmap(bitmapSource, desiredPixelFormat2);
			}

			MemoryStream resultStream = new MemoryStream();
			LfiBitmapFrame frame = new LfiBitmapFrame(bitmapSource, GetLfiBitmapcodec(this.m_Format));
			encoder.Frames = new System.Collections.Generic.List<LfiBitmapFrame>() { frame };
			encoder.Save(resultStream);
			// ToArray returns only the encoded data, not the whole internal buffer.
			return resultStream.ToArray();
		}

		/// <summary>
		/// Returns an empty array when there is no page or no image data. Otherwise it opens the
		/// image stream, reads DataLength bytes in one call, and closes the stream before checking
		/// checksums.
		/// </summary>
		protected byte[] GetRawPageImage()
		{
			if (m_Page == null || m_Page.ImageSize == 0)
				return new byte[0];

			LFImageReadStream stream = m_Page.Image.ReadStream;

			long size = stream.DataLength;

			// == STREAM OPEN ===
			stream.Open();

			// == WRITING DATA ==
			byte[] bytes = (byte[])stream.ReadData( (int)size );

			// == STREAM CLOSE ==
			stream.Close();

			string checksum = stream.StoredChecksum;
			// The comparison runs only when a stored checksum exists, so images without one never
			// flag a mismatch.
			if (!string.IsNullOrEmpty(checksum))
				IsChecksumInvalid |= (! string.Equals(stream.ComputedChecksum, checksum)); // IsChecksumInvalid has false by default, so any mismatch will permanently set it to true

			return bytes;
		}

		/// <summary>
		/// Both TIFF variants share the Tiff container and differ only in the codec chosen below.
		/// Two-color PNG and any unlisted format fall back to PNG.
		/// </summary>
		protected static LfiContainerFormat GetLfiContainerFormat(WA_Doc_Img_Format format)
		{
			LfiContainerFormat retVal = LfiContainerFormat.Png;

			switch (format)
			{
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_BMP:
					retVal = LfiContainerFormat.Bmp;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_GIF:
					retVal = LfiContainerFormat.Gif;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_JPEG:
					retVal = LfiContainerFormat.Jpeg;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_PNG:
					retVal = LfiContainerFormat.Png;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_TIFFG4:
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_TIFFLZW:
					retVal = LfiContainerFormat.Tiff;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
					retVal = LfiContainerFormat.Png;
					break;
				default:
					retVal = LfiContainerFormat.Png;
					break;
			}

			return retVal;
		}

		protected static LfiBitmapCodec GetLfiBitmapcodec(WA_Doc_Img_Format format)
		{
			LfiBitmapCodec retVal = LfiBitmapCodec.Png;

			switch (format)
			{
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_BMP:
					retVal = LfiBitmapCodec.Bmp;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_GIF:
					retVal = LfiBitmapCodec.Gif;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_JPEG:
					retVal = LfiBitmapCodec.Jpeg;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_PNG:
					retVal = LfiBitmapCodec.Png;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_TIFFG4:
					retVal = LfiBitmapCodec.TiffG4Fax;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_TIFFLZW:
					retVal = LfiBitmapCodec.Tiff;
					break;
				case WA_Doc_Img_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG:
					retVal = LfiBitmapCodec.Png;
					break;
				default:
					retVal = LfiBitmapCodec.Png;
					break;
			}

			return retVal;
		}

		#endregion

		protected LFPage m_Page;

		protected WA_Doc_Img_Format m_Format;

		protected LfiBitmapSource m_image;

		public bool IsChecksumInvalid;

	}
}
