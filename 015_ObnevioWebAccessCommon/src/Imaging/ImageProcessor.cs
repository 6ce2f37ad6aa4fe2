using Obnevio.Imaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows;

namespace Obnevio.WebAccess.Common.Imaging
{
  /// <summary>
  /// Process image for thumbnails and watermarks.
  /// This class helps to optimize the image loading process. It does this by letting us load all the
  /// data once and then transform the data through this class.  It is then up to the user to create
  /// a .NET image (E.G. the .Image object) for use by the web page or GetData to retrieve all the data after
  /// all transforms have been applied.
  /// </summary>
  public class ImageProcessor : IDisposable
  {
    /// <summary>
    /// Each transform wraps the current image, so calls take effect in the order they are made.
    /// </summary>
    protected LfiBitmapSource m_image = null;

    /// <summary>
    /// Default constructor
    /// </summary>
    public ImageProcessor()
    {
      m_image = null;
    }

    /// <summary>
    /// Releases the loaded image.
    /// </summary>
    public void Dispose()
    {
      if (m_image != null)
      {
        m_image.Dispose();
      }
    }

    /// <summary>
    /// Encodes the image data as a bitmap.
    /// </summary>
    /// <returns></returns>
    public byte[] GetData()
    {
      MemoryStream ms = new MemoryStream();
      var vlfiBitmapFrame = new LfiBitmapFrame(m_image);
      m_image = new LfiFormatConvertedBitmap(m_image, PixelFormats.Indexed8);
      LfiBitmapEncoder encoder = new LfiBitmapEncoder(LfiContainerFormat.Bmp);
      encoder.Frames = new List<LfiBitmapFrame>() { vlfiBitmapFrame };
      encoder.Save(ms);

      // ToArray returns everything written, whatever the stream's position.
      return ms.ToArray();
    }

    /// <summary>
    /// This method has no effect; cropping is not done through this class.
    /// </summary>
    /// <param name="padding">Not used.</param>
    public void SetCropPadding(int padding)
    { 
      
    }

    /// <summary>
    /// Resize the image to the target size.  This method will scale the image; it does not crop the image.
    /// </summary>
    /// <param name="width">Target width.</param>
    /// <param name="height">Target height.</param>
    /// <param name="bicubic">Not used.</param>
    public void Resize(int width, int height, bool bicubic)
    {
      // Scales whatever m_image is now, e.g. the cropped region after LoadBitmapRectFromPath.
      m_image = new Obnevio.Imaging.LfiResizedBitmap(m_image, width, height, Obnevio.Imaging.LfiResizeOptions.HighQuality);
    }

    /// <summary>
    /// Loads image bitmap data from the given file path and crops it to the specified rectangle.
    /// </summary>
    /// <param name="filepath">The file path of the image.</param>
    /// <param name="cropRect">The rectangle to crop the image to.</param>
    public void LoadBitmapRectFromPath(string filepath, System.Drawing.Rectangle cropRect)
    {
      // new Uri(filepath) needs an absolute path; a relative one throws UriFormatException.
      m_image = new Obnevio.Imaging.LfiWriteableBitmap(new Uri(filepath));

      System.Windows.Int32Rect cropRect1 = new Int32Rect();
      cropRect1.X= cropRect.X;
      cropRect1.Y= cropRect.Y;
      cropRect1.Width= cropRect.Width;
      cropRect1.Height= cropRect.Height;
      // The rectangle is in the loaded image's pixel coordinates.
      m_image = new LfiCroppedBitmap(m_image, cropRect1);
    }

    /// <summary>
    /// Loads the image from encoded data (its first frame).
    /// </summary>
    /// <param name="stream">The image file's data.</param>
    public void LoadBitmapFromStream(Stream stream)
    {
      m_image = new Obnevio.Imaging.LfiWriteableBitmap(stream);
    }

    /// <summary>
    /// The loaded image's size in pixels.
    /// </summary>
    public void GetImageDimensions(out int width, out int height)
    {
      // Requires an image to be loaded first; m_image is null until then.
      width = m_image.PixelWidth;
      height = m_image.PixelHeight;
    }

    private void CalculateImageProperties(int width, int height)
    { 
    }
  }// class ImageProcessor
}
