using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Obnevio.Imaging;
using Obnevio.Imaging.Core;

namespace Obnevio.WebAccess.Common.ImageAdjustment
{
	/// <summary>
	/// Constant pieces of data related to bitmap buffer construction.
	/// </summary>
	public static class BitmapInfoConstants
	{
		/// <summary>
		/// Holds the supported pixel formats along with their bits-per-pixel count. This is used to identify when a bitmap is supported and to compute safe buffer sizes for bitmap buffers.
		/// </summary>
		public static readonly Dictionary<PixelFormat, int> SupportedPixelFormatsAndBpp = new Dictionary<PixelFormat, int>()
		{
			{ PixelFormats.Bgr24, 24 },
		};
	}

	/// <summary>
	/// It is assumed that Width > 0, Height > 0, BitsPerPixel > 0, MinBytesPerRow > 0, and IsSupportedByThisLibrary == (SupportedPixelFormatsAndBpp[Format] == BitsPerPixel).
	/// </summary>
	public struct BitmapInfo
	{
		/// <summary>
		/// Width property copied from the bitmap.
		/// </summary>
		public int Width { get; }

		/// <summary>
		/// Height property copied from the bitmap.
		/// </summary>
		public int Height { get; }

		/// <summary>
		/// Format property copied from the bitmap.
		/// </summary>
		public PixelFormat Format { get; }

		/// <summary>
		/// Horizontal DPI copied from the bitmap.
		/// </summary>
		public double DpiX { get; }

		/// <summary>
		/// Vertical DPI copied from the bitmap.
		/// </summary>
		public double DpiY { get; }

		/// <summary>
		/// Predetermined bits per pixel for this object's pixel format. 0 if unsupported. This is guaranteed to be > 0 and divisible by 8 when <see cref="IsSupportedByThisLibrary"/>.
		/// </summary>
		public int BitsPerPixel { get; }

		/// <summary>
		/// Bytes required for all pixels in one row of images with this object's configuration. This is guaranteed to be > 0 when <see cref="IsSupportedByThisLibrary"/>.
		/// </summary>
		public int MinBytesPerRow { get; }

		/// <summary>
		/// true if this library supports this dimension and pixel format combination, such that this library can create an appropriately-sized buffer for it.
		/// </summary>
		/// <remarks>
		/// <para>This is fetched by checking the pixel format against <see cref="BitmapInfoConstants.SupportedPixelFormatsAndBpp"/> for existence-matching.</para>
		/// </remarks>
		public bool IsSupportedByThisLibrary { get; }

		/// <summary>
		/// Construct from an existing bitmap's size and pixel format.
		/// </summary>
		/// <param name="bitmap">Source for the construction of this object.</param>
		public BitmapInfo( LfBitmapSource bitmap )
		{
			// Every property is reset first, so each one has a value before the branches below
			// run.
			this = new BitmapInfo();

			Width = bitmap.PixelWidth;
			Height = bitmap.PixelHeight;
			Format = bitmap.Format;
			DpiX = bitmap.DpiX;
			DpiY = bitmap.DpiY;

			// Only formats in SupportedPixelFormatsAndBpp are supported; any other format gives
			// zero sizes and false.
			if ( BitmapInfoConstants.SupportedPixelFormatsAndBpp.TryGetValue( Format, out int bitsPerPixel ) )
			{
				BitsPerPixel = bitsPerPixel;
				// Rounds bits up to whole bytes, with no row padding: a width of 100 at 24 bpp
				// gives (2400 + 7) / 8 = 300 bytes. The checked block covers only the multiply and
				// add, so a very wide image throws OverflowException.
				MinBytesPerRow = checked( bitsPerPixel * Width + 7 ) / 8;
				IsSupportedByThisLibrary = true;
			}
			else
			{
				BitsPerPixel = 0;
				MinBytesPerRow = 0;
				IsSupportedByThisLibrary = false;
			}
		}
	}

	/// <summary>
	/// Defines utilities that facilitate this library's adjustmentList pipeline.
	/// </summary>
	public static class BitmapUtility
	{
		/// <summary>
		/// Throw if the given bitmap information is not supported by this library.
		/// </summary>
		/// <param name="bitmapInfo">Bitmap information that would come from the <see cref="BitmapInfo(LfBitmapSource)"/> constructor.</param>
		/// <exception cref="ArgumentException"/>
		public static void ThrowIfUnsupportedByThisLibrary( BitmapInfo bitmapInfo )
		{
			// Each public helper calls this first, so unsupported formats never reach the size
			// math, where MinBytesPerRow would be 0.
			if ( !bitmapInfo.IsSupportedByThisLibrary )
				throw new ArgumentException( $"Bitmap pixel format not supported by this method." );
		}

		/// <summary>
		/// Throw if byteArray's length is less than the given minimum length.
		/// </summary>
		/// <param name="byteArray">The array to check.</param>
		/// <param name="minimumLength">Its length must be at least this amount for no exception to be thrown.</param>
		/// <exception cref="ArgumentException"/>
		public static void ThrowByteArrayTooSmall( byte[] byteArray, int minimumLength )
		{
			// A null array throws NullReferenceException here, not ArgumentException.
			int actualLength = byteArray.Length;
			if ( actualLength < minimumLength )
				throw new ArgumentException( $"Byte array too small. Required: {minimumLength}, Actual: {actualLength}." );
		}

		/// <summary>
		/// Construct a blank bitmap of the given size/pixel format pair.
		/// </summary>
		/// <param name="bitmapInfo">
		/// Bitmap information with which to construct the bitmap.
		/// The <see cref="BitmapInfo.DpiX"/> and <see cref="BitmapInfo.DpiY"/> properties will be taken into account as well.
		/// </param>
		/// <returns>A buffer large enough to store bitmaps with the given size using the given format.</returns>
		/// <exception cref="ArgumentException"/>
		public static LfWriteableBitmap CreateBitmap( BitmapInfo bitmapInfo )
		{
			// Unsupported formats fail here, before a bitmap is created.
			ThrowIfUnsupportedByThisLibrary( bitmapInfo );

			int width = bitmapInfo.Width;
			int height = bitmapInfo.Height;
			double dpiX = bitmapInfo.DpiX;
			double dpiY = bitmapInfo.DpiY;
			PixelFormat format = bitmapInfo.Format;
			// A null palette is passed; the only supported format, Bgr24, does not use one.
			return new LfWriteableBitmap( width, height, dpiX, dpiY, format, null );
		}

		/// <summary>
		/// Calculate the size of byte array required to store the pixel data of this bitmap.
		/// </summary>
		/// <param name="bitmap">This is the bitmap whose size will be used to calculate the returned result.</param>
		/// <returns>The required size of a byte array to store all pixel data contained in <paramref name="bitmap"/>.</returns>
		/// <exception cref="ArgumentException"/>
		public static int CalculateByteArraySize( LfBitmapSource bitmap )
		{
			return CalculateByteArraySize( new BitmapInfo( bitmap ) );
		}

		/// <summary>
		/// Calculate the size of byte array required to store the pixel data of this bitmap.
		/// </summary>
		/// <param name="bitmapInfo">This is the bitmap information whose size will be used to calculate the returned result.</param>
		/// <returns>The required size of a byte array to store all pixel data contained in <paramref name="bitmapInfo"/>.</returns>
		/// <exception cref="ArgumentException"/>
		public static int CalculateByteArraySize( BitmapInfo bitmapInfo )
		{
			ThrowIfUnsupportedByThisLibrary( bitmapInfo );

			// Rows are packed with no padding, so 300 bytes x 200 rows gives 60000; overflow
			// throws instead of wrapping.
			return checked( bitmapInfo.MinBytesPerRow * bitmapInfo.Height );
		}

		/// <summary>
		/// Allocate an array of the required length to store the pixel data contained in bitmap.
		/// </summary>
		/// <param name="bitmap">Source for the computation of the size of the returned array.</param>
		/// <returns>An array large enough to store all of the data contained in <paramref name="bitmap"/>.</returns>
		/// <exception cref="ArgumentException"/>
		public static byte[] AllocateByteArray( LfBitmapSource bitmap )
		{
			return AllocateByteArray( new BitmapInfo( bitmap ) );
		}

		/// <summary>
		/// Allocate an array of the required length to store the pixel data contained in bitmap.
		/// </summary>
		/// <param name="bitmapInfo">Source for the computation of the size of the returned array.</param>
		/// <returns>An array large enough to store all of the data contained in <paramref name="bitmapInfo"/>.</returns>
		/// <exception cref="ArgumentException"/>
		public static byte[] AllocateByteArray( BitmapInfo bitmapInfo )
		{
			ThrowIfUnsupportedByThisLibrary( bitmapInfo );

			return new byte[CalculateByteArraySize( bitmapInfo )];
		}

		/// <summary>
		/// Copy all pixels contained in source to the array <paramref name="byteArray"/>, from index 0 to at least the return value that would be computed by <see cref="CalculateByteArraySize(LfBitmapSource)"/>.
		/// It is recommended to take this call's return value and pass it as an argument in the call to <see cref="CopyToBitmap(byte[], LfWriteableBitmap)"/>, which is able to guarantee that the pixel format is compatible as well.
		/// </summary>
		/// <remarks>
		/// Developer's note: unmanaged byte* types were not possible to use due to the WPF API's usage of <see cref="Array"/> instead of a dereference-able pointer.
		/// </remarks>
		/// <param name="source">The bitmap from which to take this method's behavior.</param>
		/// <param name="byteArray">The destination array into which the method's behavior will operate.</param>
		/// <exception cref="ArgumentException">If <paramref name="byteArray"/> does not have enough length to accommodate the pixels of the given bitmap. Or if <paramref name="source"/> has an unsupported pixel format according to class constants.</exception>
		public static void CopyToByteArray( LfBitmapSource source, byte[] byteArray )
		{
			var bitmapInfo = new BitmapInfo( source );
			ThrowIfUnsupportedByThisLibrary( bitmapInfo );

			int requiredByteArrayLength = CalculateByteArraySize( bitmapInfo );
			// A larger array is accepted; only the first required bytes are written.
			ThrowByteArrayTooSmall( byteArray, requiredByteArrayLength );

			int bytesPerRow = bitmapInfo.MinBytesPerRow;
			Int32Rect rect = new Int32Rect( 0, 0, bitmapInfo.Width, bitmapInfo.Height );
			// The stride must be MinBytesPerRow so rows are tightly packed, matching
			// CalculateByteArraySize.
			source.CopyPixels( rect, byteArray, bytesPerRow, 0 );
		}

		/// <summary>
		/// Copy all pixels contained in the array <paramref name="byteArray"/>, from index 0 to at least the return value that would be computed by <see cref="CalculateByteArraySize(LfBitmapSource)"/>, into the given bitmap.
		/// This method may be useful in the case that the given byte array was created correctly but its pixels have been scrambled. This method does the exact inverse of <see cref="CopyToByteArray(LfBitmapSource, byte[])"/>.
		/// </summary>
		/// <remarks>
		/// Developer's note: unmanaged byte* types were not possible to use due to the WPF API's usage of <see cref="Array"/> instead of a dereference-able pointer.
		/// </remarks>
		/// <param name="byteArray">Source array from which pixels will be copied.</param>
		/// <param name="dest">Destination for the bytes taken from the given array.</param>
		/// <exception cref="ArgumentException">If <paramref name="byteArray"/> does not have enough length to give all of the pixels of the given bitmap. Or if <paramref name="dest"/> has an unsupported pixel format according to class constants.</exception>
		public static void CopyToBitmap( byte[] byteArray, LfWriteableBitmap dest )
		{
			var bitmapInfo = new BitmapInfo( dest );
			ThrowIfUnsupportedByThisLibrary( bitmapInfo );

			int requiredByteArrayLength = CalculateByteArraySize( bitmapInfo );
			ThrowByteArrayTooSmall( byteArray, requiredByteArrayLength );

			int bytesPerRow = bitmapInfo.MinBytesPerRow;
			Int32Rect rect = new Int32Rect( 0, 0, bitmapInfo.Width, bitmapInfo.Height );
			// Uses the same stride and rectangle as CopyToByteArray, so a round trip gives back
			// the same pixels.
			dest.WritePixels( rect, byteArray, bytesPerRow, 0 );
		}

		/// <summary>
		/// Load a bitmap from a file.
		/// The returned bitmap has an originalFormat-dependent bitmap's original dimensions and pixel format.
		/// The returned bitmap can easily be converted into the proper format by calling <see cref="BitmapUtility.CopyToByteArray(LfBitmapSource, byte[])"/>.
		/// </summary>
		/// <param name="inputFilename">Input file from which the bitmap is read.</param>
		/// <returns>The bitmap read from the file.</returns>
		public static LfWriteableBitmap LoadBitmap( string inputFilename )
		{
			byte[] bytes = System.IO.File.ReadAllBytes(inputFilename);
			// The whole file is loaded into memory before decoding.
			return new LfWriteableBitmap(bytes);
		}

		/// <summary>
		/// Save a bitmap to a stream using the PNG format protocol.
		/// </summary>
		/// <param name="bitmap">Bitmap to save.</param>
		/// <param name="outputStream">This stream will have all its data deleted.</param>
		public static void SaveBitmapToStream( LfBitmapSource bitmap, System.IO.Stream outputStream )
		{
			// Clear the output file.
			outputStream.Seek( 0, System.IO.SeekOrigin.Begin );
			// Truncation needs a seekable stream that supports SetLength; otherwise this throws
			// before anything is encoded.
			outputStream.SetLength( 0 );

			// Encode and save the bitmap.
			var encoder = new LfiBitmapEncoder( LfiContainerFormat.Png );
			// One frame is written, so only a single image is saved.
			encoder.Frames.Add( new LfiBitmapFrame( bitmap ) );
			encoder.Save( outputStream );
		}

		/// <summary>
		/// Save a bitmap to a byte array using the PNG format protocol. This is just a shortcut method for convenience that calls <see cref="SaveBitmapToStream(LfBitmapSource, System.IO.Stream)"/>.
		/// </summary>
		/// <param name="bitmap">Bitmap to save.</param>
		/// <returns>Newly constructed byte array encoding the given bitmap.</returns>
		public static byte[] SaveBitmapToByteArray( LfBitmapSource bitmap )
		{
			// The stream is truncated before encoding, so the array holds only the encoded image.
			using ( var memoryStream = new System.IO.MemoryStream() )
			{
				SaveBitmapToStream( bitmap, memoryStream );
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Save a bitmap to a file using one of the standard library file-saving methods. The existing file will be overwritten with the new data if it exists.
		/// </summary>
		/// <param name="bitmap">Bitmap to save.</param>
		/// <param name="outputFilename">Path of the file to write.</param>
		public static void SaveBitmapToFile( LfBitmapSource bitmap, string outputFilename )
		{
			var bytes = SaveBitmapToByteArray( bitmap );
			// The whole image is encoded in memory before the file is written, so an encoding
			// error leaves the existing file unchanged.
			System.IO.File.WriteAllBytes( outputFilename, bytes );
		}
	}
}
