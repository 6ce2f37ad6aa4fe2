using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Windows.Media.Imaging;

using Obnevio.RepositoryAccess;
using Obnevio.Imaging;
using Obnevio.Imaging.Core;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Imaging;
using Obnevio.DocumentServices;
using Obnevio.Workflow.BusinessProcess;
using Snowbound = Obnevio.Imaging.Core;

namespace Obnevio.WebAccess
{
	/// <summary>
	/// Renders the stamp image.  Called from the view annotation showStamp javascript function.
	/// </summary>
	public class StampImage : ExpiringPage, IReadOnlySessionState
	{

		// because we will be making multiple requests on this page
		protected string m_repoName;

		// private data
		protected string m_stampid;
		protected string m_otsToken;
		protected bool m_isCommon;
		protected bool m_isPersonal;
		protected bool m_dynamicStamp;
		
		// stores stamp text color
		protected int m_color;		

		// stores stamp text rotation
		protected int m_rotation;		

		// stores doc id of document being viewed
		protected int m_docid;

		// stores current doc pages number
		protected int m_pageNum;

        // stores current page id
        protected long m_pageId;

		// stores current annotation id
		protected int m_annid;

        // indicates if the stamp is previewed from list view
        protected bool m_inListView;

        // indicates if we are in all view for list view
        protected bool m_inAllListView;
		
		/// <summary>
		/// Overriden OnLoad method called by ASP.NET
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				Response.ContentType = "image/bmp";
				Response.Expires = 0;

				// process the query string
				ProcessQueryString();

				// write the data to the stream
				WriteStampData(Response.OutputStream);
			}
			catch(Exception ex)
			{
				// log the error
				Logger.LogImportantException(ex);
				throw;
			}
		}

		/// <summary>
		/// Parses the query string to set private properties.
		/// </summary>
		protected void ProcessQueryString()
		{
			m_repoName = HttpContext.Current.Request.QueryString["r"];
			m_stampid = HttpContext.Current.Request.QueryString["i"] ?? "";
			m_isCommon = HttpContext.Current.Request.QueryString["c"] == "1";
			m_isPersonal = m_stampid.ToUpper().StartsWith("P");
			m_dynamicStamp = (HttpContext.Current.Request.QueryString["dynamic"] == "true");
			
			// get the color
			m_color = int.Parse(HttpContext.Current.Request.QueryString["color"]);
			
			// get the rotation
			if(HttpContext.Current.Request.QueryString["ro"]!=null && HttpContext.Current.Request.QueryString["ro"] != "")
				m_rotation = int.Parse(HttpContext.Current.Request.QueryString["ro"]);

			// get the doc id
			if(HttpContext.Current.Request.QueryString["d"]!=null && HttpContext.Current.Request.QueryString["d"] != "")
				m_docid = int.Parse(HttpContext.Current.Request.QueryString["d"]);

			// get the page number
			int.TryParse(HttpContext.Current.Request.QueryString["p"], out m_pageNum);

            // get the page id
            long.TryParse(HttpContext.Current.Request.QueryString["pid"], out m_pageId);

			// get the annotation Id
			if(HttpContext.Current.Request.QueryString["annId"]!=null && HttpContext.Current.Request.QueryString["annId"] != "")
				int.TryParse(HttpContext.Current.Request.QueryString["annId"], out m_annid);

			m_otsToken = HttpContext.Current.Request.QueryString["ots"];

            if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["lv"]))
            {
                m_inListView = true;
            }

            if (!string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["all"]))
            {
                m_inAllListView = true;
            }
		}
		// Renders the stamp data to the specified stream.
		protected void WriteStampData(Stream output)
		{
			int color = m_color;
			// The colour arrives as one integer packed with red in the low byte: 0x00BBGGRR. For
			// example, 255 gives r=255, g=0, b=0, and 65280 gives g=255.
			int r = color % 256;
			color = (color - r) / 256;
			int g = color % 256;
			int b = (color - g) / 256;

			// get the repository helper
			WARepository waRepository = ConnectionManager.GetRepositoryHelper(this.Page.Session, m_repoName);

            byte[] data = null;

			//get the image data
			try
			{
				StampInfo stampInfo = null;

				// user stamps
				if (m_isPersonal) 
				{

					// Personal stamp ids carry a one-character prefix, so "P12" resolves to stamp
					// 12; an id without digits after the prefix throws and falls through to the
					// page lookup below.
					int stampId = Int32.Parse(m_stampid.Substring(1));
					stampInfo = Stamp.GetInfo(stampId, waRepository.Session);

				}
				// common stamps
				else if (m_isCommon)	
				{
					int commonStampId = Int32.Parse(m_stampid);

					stampInfo = Stamp.GetInfo(commonStampId, waRepository.Session);

				}
				// real stamps
				else if (string.IsNullOrEmpty(m_otsToken))
				{
					// Loads the document's page cache before the annotation lookup; the catch
					// block below reads from the same cache.
					waRepository.PageCache.GetPages(waRepository, m_docid, Obnevio.WebAccess.Common.Util.OpenOption.Info);
                    StampAnnotation stampAnno = null;

                    if (m_pageId > 0)
                    {
                        stampAnno = (StampAnnotation)Annotation.GetInfo(m_docid, m_pageId, int.Parse(m_stampid), waRepository.Session);
                    }
                    else
                    {
                        stampAnno = (StampAnnotation)Annotation.GetInfo(m_docid, m_pageNum, int.Parse(m_stampid), waRepository.Session);
                    }
					
                    data = stampAnno.Bitmap;     
				}
				// imported stamps (from file)
				else
				{
					string fileName = m_otsToken;
					string tempDirectory = WAConfigHelper.GetTempDirectoryPath();
					string imagePath = Path.Combine(tempDirectory, fileName);

					// Rejects names such as "..\x" that resolve outside the temp directory. In
					// that case data stays null and the request ends with the empty-data log.
					if (!IsInsideFolder(tempDirectory, imagePath))
					{
						Logger.LogMessage(Logger.LogLevel.Critical, "Stamp file is not located in the temporary directory");
					}
					else
					{
						try
						{
							// Opening the file as an image proves it decodes; Image.FromFile
							// throws OutOfMemoryException for an unrecognised format, which is
							// caught below.
							using (System.Drawing.Image image = System.Drawing.Image.FromFile(imagePath))
							{
								data = File.ReadAllBytes(imagePath);
							}
						}
						catch (OutOfMemoryException)
						{
							Logger.LogMessage(Logger.LogLevel.Critical, "Stamp file does not have a valid image format");
						}
					}

				}

				// replace the stamp image data
				if (stampInfo != null)
				{
                    Bitmap image = null;
                    if (m_dynamicStamp)
                    {
                        image = CreateStampPreviewHandler.CreateDynamicStamp(stampInfo, waRepository, m_docid);
                    }

                    if (image != null)
                    {
                        using (image)
                        {
                            //Render image dynamically and generate stamp bitmap data without stamp border
                            using (MemoryStream imageStream = new MemoryStream())
                            {
                                image.Save(imageStream, ImageFormat.Bmp);
                                // generate the stamp data without stamp border
                                data = StampBitmapConverter.GetStampImageData(BitmapDecoder.Create(imageStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0]);
                            }
                        }
                    }
                    else
                    {
                        data = stampInfo.ImageData;
                    }
				}
			}
			catch(Exception ex)
			{
				// Any failure above falls back to reading the stamp from the page's annotation
				// list, but only when an annotation id was given; otherwise data ends up empty.
				Logger.LogInformationalException(ex);
				
				Obnevio.WebAccess.Common.Util.DocumentPageCache pages = waRepository.PageCache.GetPages(waRepository, m_docid, Obnevio.WebAccess.Common.Util.OpenOption.Info);
				IPageInfo pageInfo = null;

                if (m_pageId > 0)
                {
                    pageInfo = pages.GetPageById(m_pageId);
                }
                else
                {
                    pageInfo = pages.GetPage(m_pageNum);
                }

                data = new Byte[0];

                if (m_annid > 0)
                {
                    StampAnnotation stampAnno = (StampAnnotation)pageInfo.GetAnnotation(m_annid);
                    data = stampAnno.Bitmap;
                    
                }
			}

			// make sure it is not empty
			if (data == null || data.Length == 0)
			{
                Logger.LogMessage(Logger.LogLevel.Critical, "StampImage.aspx data is empty/null {0}/{1}/{2}", m_docid, m_pageNum, m_stampid);
				return;
			}

			// get the image out of the data
			Bitmap finalImage = DecodeBitmap(data);

			// get the rotation into standard format
			m_rotation = m_rotation % 360;
			// The C# remainder keeps the sign of the dividend, so -30 % 360 is -30; adding 360
			// brings it into 0..359, giving 330.
			if (m_rotation < 0)
				m_rotation += 360;

			// for any angle thats NOT a multiple of 90
			if(m_rotation  % 90 != 0)
				finalImage = RotateImage(finalImage, m_rotation % 90);

			// use the rounded down rotation
			m_rotation = Convert.ToInt32(Math.Floor((double)m_rotation / 90.0)) * 90;

			switch(m_rotation)
			{
				case 90:
					finalImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
					break;
				case 180:
					finalImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
					finalImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
					break;
				case 270:
					finalImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
					break;
				default:
					break;
			}
			
			// save to a GIF stream
			MemoryStream stream = new MemoryStream();
			// Round-tripping through GIF reduces the image to an 8-bit palette, which the palette
			// rewrite below depends on.
			finalImage.Save(stream, ImageFormat.Gif);
			finalImage.Dispose();

			// the image we are going to build
			Image gifImage = null;
			try
			{
				gifImage = Image.FromStream(stream);
			}
			catch (Exception ex)
			{
				gifImage = null;
				Logger.LogImportantException(ex);
			}

			if(gifImage == null)
			{
				Logger.LogMessage(Logger.LogLevel.Critical, "StampImage.aspx gifImage is empty/null {0}/{1}/{2}", m_docid, m_pageNum, m_stampid);
				stream.Dispose();
				return;
			}

            if (gifImage.Width == 0 || gifImage.Height == 0)
            {
                Logger.LogMessage(Logger.LogLevel.Critical, "StampImage.aspx gifImage has zero height or width {0}/{1}/{2}", m_docid, m_pageNum, m_stampid);
                gifImage.Dispose();
                stream.Dispose();
                return;
            }

			// get the palette
			Bitmap newImage = new Bitmap(((Bitmap)gifImage).Width, ((Bitmap)gifImage).Height, PixelFormat.Format8bppIndexed);
			ColorPalette palette = newImage.Palette;

			//White is 255,255,255
			//Everything else can just be read in from the gif image.
			
			//Find the white color
			int whiteIndex = -1;
			int index = 0;
			foreach (Color c in ((Bitmap)gifImage).Palette.Entries)
			{
				// Pure black palette entries take the requested stamp colour; every other colour
				// keeps its value, only made opaque.
				if (c.R == 0 && c.G == 0 && c.B == 0)
				{
					//replace (0,0,0)=========>(r,g,b)
                    palette.Entries[index] = Color.FromArgb(255, r, g, b);
				}
				else if (c.R == 255 && c.G == 255 && c.B == 255)
				{
					whiteIndex = index;

					// When white sits at index 255 it becomes transparent now. Otherwise it is
					// temporarily given a colour derived from its index, so no other entry can
					// duplicate it before it is made transparent below.
					if (index == 255)
					{
						palette.Entries[index] = Color.FromArgb(0, c); //transparent
					}
					else
					{
						palette.Entries[index] = Color.FromArgb(255, index, 0, 0);
					}
				}
				else
				{
					//copy another color in.
					palette.Entries[index] = Color.FromArgb(255, c);
				}
				index++;
			}
			
			

			// Only the last white entry found is made transparent; other indexes keep the
			// temporary colour set above.
			if (whiteIndex != -1 && whiteIndex != 255)
			{
				//set it to transparent 
				palette.Entries[whiteIndex] = Color.FromArgb(0 /*ALPHA*/, 255, 255, 255);
			}

			

			// set the palette
			newImage.Palette = palette;

			// the data is copied in a separate step to preserve the color differences between shades of white.
			BitmapData oldData = ((Bitmap)gifImage).LockBits(new Rectangle(0, 0, ((Bitmap)gifImage).Width, ((Bitmap)gifImage).Height), ImageLockMode.ReadOnly, ((Bitmap)gifImage).PixelFormat);
			BitmapData newData = newImage.LockBits(new Rectangle(0, 0, newImage.Width, newImage.Height), ImageLockMode.WriteOnly, newImage.PixelFormat);
			// copy the data from one buffer to the other
			for (int y = 0; y < ((Bitmap)gifImage).Height; y++)
			{
				for (int x = 0; x < ((Bitmap)gifImage).Width; x++)
				{
					// Copies raw palette indexes row by row using each bitmap's own stride, so
					// padding bytes at the end of rows are never touched.
					System.Runtime.InteropServices.Marshal.WriteByte(newData.Scan0, newData.Stride * y + x, System.Runtime.InteropServices.Marshal.ReadByte(oldData.Scan0, oldData.Stride * y + x));
				}
			}
			((Bitmap)gifImage).UnlockBits(oldData);
			gifImage.Dispose();
			stream.Dispose();
			newImage.UnlockBits(newData);
			

            // Thumbnails are produced only when both list-view flags are present.
            if (m_inListView && m_inAllListView)
            {
                //list view thumbnails invoked per page...  make sure the page generated is a thumbnail

                MemoryStream memStream = new MemoryStream();
                newImage.Save(memStream, ImageFormat.Bmp);
				
                Snowbound.LfBitmapSource image = new LfWriteableBitmap(memStream.GetBuffer());

                // Scales the longer side to 30 pixels and keeps the aspect ratio, with at least 1
                // pixel on the other side. For example, 120x40 becomes 30x10.
                if (image.Height > 30d || image.Width > 30d)
                {
                    if (image.Height >= image.Width)
                    {
						double newWidth = Math.Max(1d, 30d * image.Width / image.Height);
                        image = new LfResizedBitmap(image, newWidth, 30, LfiResizeOptions.NearestNeighbor);
                    }
                    else
                    {
						double newHeight = Math.Max(1d, 30d * image.Height / image.Width);
                        image = new LfResizedBitmap(image, 30, newHeight, LfiResizeOptions.NearestNeighbor);
                    }
                }

                MemoryStream gifStream = new MemoryStream();
                LfiBitmapFrame frame = new LfiBitmapFrame(image);

                LfiBitmapEncoder encoder =  new LfiBitmapEncoder(LfiContainerFormat.Gif);
                encoder.Frames = new List<LfiBitmapFrame>() {frame};

                encoder.Save(gifStream);

                BinaryWriter writer = new BinaryWriter(output);
                // GetBuffer can be longer than the data written, so only Length bytes are sent.
                writer.Write(gifStream.GetBuffer(),0,(int)gifStream.Length);

                image.Dispose();
                memStream.Dispose();
                gifStream.Dispose();

            }
            else
            {
                MemoryStream tempStream = new MemoryStream();
                newImage.Save(tempStream, ImageFormat.Gif);
                Byte[] tempData = tempStream.ToArray();
                output.Write(tempData, 0, tempData.Length);
                tempStream.Dispose();
            }
            newImage.Dispose();
		}

        private static Bitmap DecodeBitmap(Byte[] data)
        {
            try
            {
                return new Bitmap(Web.Util.Utils.MakeBitmapStream(data));
            }
            catch (ArgumentException)
            {
                //There are good chance that the image is corrupted and cannot be read by Microsoft's Bitmap.FromStream function
                //  e.g. the bits array is not big enough
                //This function tries to repair and decode the bitmap
                BinaryReader brGrayScale = new BinaryReader(new MemoryStream(data)); 

                // 40 is the size of a BITMAPINFOHEADER, the only header layout this repair path
                // understands; any other header rethrows the original error.
                int bmiSize = brGrayScale.ReadInt32();
                if (bmiSize == 40)
                {
                    int bmiWidth = brGrayScale.ReadInt32(); //DIB bitmaps can be top-down as well as bottom-up. If top-down, biHeight will be negative.
                    int bmiHeight = brGrayScale.ReadInt32();
                    brGrayScale.ReadInt16(); //unuse two bytes after the bmiSize (bmiWidth and bmiHeight are stored in Int32. Therefore Int16 comes after these var)

                    short bmiBitCount = brGrayScale.ReadInt16(); //bit per pixel. This is commonly known as color depth. Color Depth can be 1, 4, 8, 16, 24, or 32.
                    brGrayScale.ReadInt32();  //Compression methods

                    int bmiImageSize = brGrayScale.ReadInt32();     //Sometime this can be incorrect 
                    brGrayScale.ReadInt32(); //unuse four bytes after the bmiImageSize
                    brGrayScale.ReadInt32();
                    brGrayScale.ReadInt32();
                    brGrayScale.ReadInt32();
                    // Palettes exist only below 16 bits per pixel, with 4 bytes per entry. For
                    // example, 8 bpp gives 4*256 = 1024 bytes.
                    int paletteSize = bmiBitCount < 16 ? 4 * (1 << bmiBitCount) : 0;

                    // DIB rows must be aligned on a DWORD (32-bit) boundary.
                    if ((bmiWidth % 8) != 0)
                    {
                        if (bmiBitCount == 1)
                            bmiWidth = ((bmiWidth + 7) / 8) * 8;
                        else if (bmiBitCount == 4)
                            bmiWidth = ((bmiWidth + 1) / 2) * 2;
                    }

                    int headerEndOffset = bmiSize + paletteSize;
                    // Takes the larger of the computed pixel size and the header's own image size.
                    // For example, width 100, height 50 at 8 bpp gives 5000 bytes plus the header
                    // and palette.
                    int expectedEndOffset = headerEndOffset + Math.Max(((bmiWidth * bmiHeight * bmiBitCount) / 8), bmiImageSize);
                    if (expectedEndOffset > data.Length)
                    {
                        //wrong information about image size. Set to correct value
                        int difference = expectedEndOffset - data.Length;

                        MemoryStream newData = new MemoryStream();
                        // The stored data is a headerless DIB, so a file header is prepended and
                        // the short pixel area is zero-padded to the expected length.
                        Byte[] bitmapHeader = Web.Util.Utils.GetBitmapHeader();

                        newData.Write(bitmapHeader, 0, bitmapHeader.Length);
                        newData.Write(data, 0, data.Length);
                        newData.Write(new Byte[difference], 0, difference);
                        newData.Seek(0, SeekOrigin.Begin);
                        return new System.Drawing.Bitmap(newData);
                    }
                }

                throw;

            }
        }

		// Rotates an image clockwise by the given angle and returns the result in a new image
		public static Bitmap RotateImage(System.Drawing.Bitmap bitmap, float angle)
		{	
			// r is the diagonal plus one, so an image of any angle fits when drawn at the centre
			// of a 2r square canvas.
			int r = System.Convert.ToInt32(System.Math.Ceiling(System.Math.Sqrt(bitmap.Width * bitmap.Width + bitmap.Height * bitmap.Height)) + 1);
			// create a new image double the size of r.
			Bitmap img = new System.Drawing.Bitmap(2 * r, 2 * r);
			// make sure the new image is clear
			Graphics g = Graphics.FromImage(img); 
			g.FillRectangle(new SolidBrush(Color.White), new Rectangle(0, 0, 2 * r, 2 * r)); 
			// work from the center of the new image
			g.TranslateTransform(r, r); 
			// rotate clockwise
			g.RotateTransform(angle); 

			// draw our image centered onto the new image
			g.DrawImage(bitmap, new Point(0, 0)); 

			double width = Math.Abs(bitmap.Width * Math.Cos(DegreeToRadian(angle))); 
			double shortDia = Math.Abs(bitmap.Width * Math.Sin(DegreeToRadian(angle))); 
			double height = Math.Abs(bitmap.Height * Math.Sin(DegreeToRadian(angle)));
			double shortDia2 = Math.Abs(bitmap.Height * Math.Cos(DegreeToRadian(angle)));

			int x = r - Convert.ToInt32(height);
			int y = r;

			// The bounding box of the rotated rectangle: for example, 100x50 at 30 degrees gives
			// about 111.6 by 93.3. Convert.ToInt16 throws above 32767.
			int lx = Convert.ToInt16(width + height);
			int ly = Convert.ToInt16(shortDia + shortDia2);

			Bitmap newImage = CropImage(img, new Rectangle(x, y, lx, ly)); 
			// The input bitmap is disposed here, so callers must not use it after this call.
			bitmap.Dispose(); 
			return newImage;


		}
		// Checks whether the given path resolves to a location inside the given folder
		private static bool IsInsideFolder(string folder, string path)
		{
			string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
			if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
				baseFull += Path.DirectorySeparatorChar;
			// The trailing separator stops a sibling such as "temp2" from matching "temp". The
			// comparison ignores case, as Windows paths do.
			return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
		}
		// Converts a degrees angle to a radian one
		private static double DegreeToRadian(double angle)
		{
			return Math.PI * angle / 180;
		}
		// Takes an image and a rectangle circumscribing an object inside the image and returns the image cropped around the object.
		private static Bitmap CropImage(Bitmap inImage, Rectangle cropArea)
		{
			try
			{
				// Returns the uncropped canvas when the rectangle falls outside it.
				return inImage.Clone(cropArea, PixelFormat.Undefined);
			}
			catch (Exception)
			{	
				return inImage;
			}
		}
	} // end StampImage

	/// <summary>
	/// Renders the sticky note image.  Called from the view annotation showAnnotation javascript function.
	/// </summary>
	public class StickyNoteImage : WebAccessPage
	{
		// stores the color of the sticky note (in hex)
		protected string m_hexcolor;
		protected double ALPHA = 0.4;
		private int WHITE = int.Parse("FFFFFF", System.Globalization.NumberStyles.HexNumber);
		protected Color TRANSPARENT = Color.FromArgb(0, 255, 255, 255);

		/// <summary>
		/// Overriden OnLoad method called by ASP.NET
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				Response.ContentType = "image/gif";
				Response.Expires = 0;

				// process the query string
				ProcessQueryString();

				// write the data to the stream
				GenerateStickyNoteImage(Response.OutputStream);
			}
			catch(Exception ex)
			{
				// log the error
				Logger.LogImportantException(ex);
				throw;
			}
		}

		/// <summary>
		/// Parses the query string to set private properties.
		/// </summary>
		protected void ProcessQueryString()
		{
			// get the color
			m_hexcolor = HttpContext.Current.Request.QueryString["color"];
		}

		// This method uses a base.bmp located at ../assets/images/stickies and maps
		// the given hex color on top of it based on the alpha value and saves this image to
		// ../assets/images/stickies with the filename <hexcolor>.png and writes it to the stream using image/gif mime type.
		private void GenerateStickyNoteImage(Stream output)
		{
			String location = this.Page.MapPath("../assets/images/stickies");
			// Expects at least six hex digits, RRGGBB, without a leading '#'; shorter values
			// throw.
			int red = int.Parse(m_hexcolor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
			int green = int.Parse(m_hexcolor.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
			int blue = int.Parse(m_hexcolor.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

			Image maskedImage = GetMaskedImage(Path.Combine(location, "base.bmp"), red, green, blue);

			try
			{
				// only a plain six digit hex color may become part of the file name
				if (m_hexcolor.Length == 6)
				{
					// Writing the cached copy is best effort; any failure is ignored and the image
					// is still streamed.
					maskedImage.Save(Path.Combine(location, m_hexcolor + ".png"), System.Drawing.Imaging.ImageFormat.Png);
				}
			}
			catch (Exception)
			{
			}

			maskedImage.Save(output, ImageFormat.Gif);
		}

		Image GetMaskedImage(string location, int red, int green, int blue)
		{
			FileStream fs = new FileStream(location, FileMode.Open, FileAccess.Read, FileShare.Read);
			Byte[] buffer = new Byte[fs.Length];
			fs.Read(buffer, 0, (int)fs.Length);
			fs.Close();

			MemoryStream memStream = new MemoryStream(buffer);


            // !!!! memBmp will be the destination image sheet.  This is the image we multiply the mask over.
            // The mask should be designed so that none of the below calculations go below 1.
            Image memImage = Image.FromStream(memStream);
            Bitmap memBmp = (Bitmap)memImage;
            int image_width = memImage.Width;
            int image_height = memImage.Height;

            Bitmap maskedImage = new Bitmap(image_width, image_height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = maskedImage.Palette;
            Dictionary<int, int> colorList = new Dictionary<int, int>();
            
            // The transparent color should be whatever is the first palette index
            palette.Entries[0] = TRANSPARENT;
            colorList.Add(WHITE, 0);
            int paletteIndex = 1;

            Rectangle rect = new Rectangle(0, 0, image_width, image_height);
            BitmapData maskedImageData = maskedImage.LockBits(rect, ImageLockMode.WriteOnly, maskedImage.PixelFormat);
            for (int i = 0; i < image_height; i++)
            {
                for (int j = 0; j < image_width; j++)
                {
                    Color c = memBmp.GetPixel(j, i);
                    int mask_r = c.R;
                    int mask_g = c.G;
                    int mask_b = c.B;

                    // The color white in the image sheet will remain white.
                    // This color decimal value should be 256*256*255+256*255+255 = 16777215
                    int color_int = mask_r * 256 * 256 + mask_g * 256 + mask_b;
                    
                    // Start as being transparent 
                    Color newColor = TRANSPARENT;
                    

                    if (color_int != WHITE)
                    {
                        // Blends the mask with the requested colour at 40 percent mask. For
                        // example, mask 200 and colour 0 give 80.
                        int new_r = (int)(ALPHA * mask_r + (1 - ALPHA) * red);
                        int new_g = (int)(ALPHA * mask_g + (1 - ALPHA) * green);
                        int new_b = (int)(ALPHA * mask_b + (1 - ALPHA) * blue);
                        newColor = Color.FromArgb(new_r, new_g, new_b);
                        color_int = new_r * 256 * 256 + new_g * 256 + new_b;
                    }
                    
                    int index;
                    if (colorList.ContainsKey(color_int))
                    {
                        index = colorList[color_int];
                    }
                    else
                    {
                        index = paletteIndex;
                        // An 8-bit palette holds 256 entries, so the base image may yield at most
                        // 255 distinct blended colours; more overflows the palette.
                        palette.Entries[paletteIndex] = newColor;
                        colorList.Add(color_int, index);
                        paletteIndex++;
                    }

                    Marshal.WriteByte(maskedImageData.Scan0, maskedImageData.Stride * i + j, Convert.ToByte(index));
                }
            }
            maskedImage.UnlockBits(maskedImageData);
            maskedImage.Palette = palette;

			memStream.Close();
			return maskedImage;
		}
	
	} // end StickyNoteImage

} // end namespace Obnevio.WebAccess
