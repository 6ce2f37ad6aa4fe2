using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;

namespace Obnevio.WebAccess.Common.ImageAdjustment
{
    public class ImageAdjustor
    {
        public int Brightness { get; set; }
        public int Contrast { get; set; }
        /// <summary>
        /// A 100x multiple of the standard deviation to be used in the Gaussian blur matrix. For example, a value of 170 
        /// indicates that the standard deviation to be used in the blur is 1.70. A larger number causes more of the neighboring 
        /// pixels of an image to influence the computed value of each pixel in the processed image. This can be used to 
        /// eliminate noise dots and small specs.
        /// </summary>
        public int StandardDeviation100x { get; set; }
        /// <summary>
        /// Sharpening amplitude to be applied as a percentage. To prevent sharpening, use zero.
        /// </summary>
        
        public int SharpeningAmplitude { get; set; }
        /// <summary>
        /// Performs brightness and contrast adjustment to byteArray in place.
        /// </summary>
        /// <param name="byteArray"></param>
        public void BrightnessContrast_InPlace_ChannelWise(byte[] byteArray)
        {
            // Brightness is applied before contrast. Both clamp to 0..255, so the two steps do not
            // commute near the limits.
            Action<byte[]> brightnessFunc = this.CreateFunc_Brightness_InPlace_ChannelWise();
            Action<byte[]> contrastFunc = this.CreateFunc_Contrast_InPlace_ChannelWise();
            brightnessFunc(byteArray);
            contrastFunc(byteArray);
        }
        public Action<byte[]> CreateFunc_Brightness_InPlace_ChannelWise()
        {
            int brightness = this.Brightness;

            // Early exit if no brightness adjustment needed
            if (brightness == 0)
            {
                return (data) => { };
            }
            int altValue = 255;
            // Brightness is a percentage of full scale, so 255 * brightness / 100 is added to
            // every byte. Example: brightness 20 adds 51.
            int altFrac = brightness;
            int divisor = 100;
            // rounding bias to minimize rounding error for integer division
            int roundingBias = divisor / 2;
            return (data) =>
            {
                int n = data.Length;
                for (int i = 0; i < n; i++)
                {
                    int dataByteValue = data[i];
                    // out = data + 255 * brightness / 100
                    int outValue = (dataByteValue * (divisor) + altValue * altFrac + roundingBias) / divisor;
                    // clamp and save to array.
                    outValue = (outValue < 0) ? 0 : (outValue > 255) ? 255 : outValue;
                    data[i] = (byte)outValue;
                }
            };
        }
        /// <summary>
        /// Creates a delegate that can change the contrast of an array of byte values in place. It does this by scaling the brightness differences from the Value = 128 (mid-light) value. 
        /// Note: There is no out-of-place version because contrast is typically performed in-place.
        /// </summary>
        /// <returns></returns>
        public Action<byte[]> CreateFunc_Contrast_InPlace_ChannelWise()
        {
            int contrast = this.Contrast;
            // Early exit if no contrast adjustment needed
            if (contrast == 0)
            {
                return (data) => { };
            }

            // Contrast is a percentage change in the slope around 128. Example: contrast -20 gives
            // a scale of 80, so 228 maps to 128 + 80 = 208.
            int contrastScale = 100 + contrast;  // example = 80

            int divisor = 100;  // to convert back from contrastScale factor

            // rounding bias to minimize rounding error for integer division
            int roundingBias = divisor / 2;

            return (byte[] data) =>
            {
                int n = data.Length;
                for (int i = 0; i < n; i++)
                {
                    int dataByteValue = data[i];
                    // C# integer division truncates toward zero, so for values below 128 the +50
                    // bias rounds differently than it does above 128.
                    int outValue = 128 + ((dataByteValue - 128) * contrastScale + roundingBias) / divisor;
                    // clamp and save to array.
                    outValue = (outValue < 0) ? 0 : (outValue > 255) ? 255 : outValue;
                    data[i] = (byte)outValue;
                }
            };
        }

        /// <summary>
        /// Performs 2-D Gaussian blur on an image represented as a byte buffer (in accordance with given bitmap info parameter) in-place, on a per-channel basis.
        /// </summary>
        /// <param name="bitmapInfo"></param>
        /// <param name="byteArray"></param>
        /// <param name="sigma"></param>
        public void GaussianBlur_TwoDim_InPlace_ChannelWise(BitmapInfo bitmapInfo, byte[] byteArray, double sigma)
        {
            int width = bitmapInfo.Width;
            int height = bitmapInfo.Height;
            int bytesPerRow = bitmapInfo.MinBytesPerRow;

            // make filter coefs using divisor = 65536, so that we can perform gaussian blur on rows then columns
            // separately instead of using a 2D area.
            IntegerSymmetricFilterCoefs filter = new GaussianFilterCoefs(sigma).ToIntegerFilterCoefs(65536);

            // GaussianBlur one row at a time. Each row blurred need only access the byte values of that 
            // row as a buffer.
            int rowBufferSize = width;
            byte[] rowAsBuffer = new byte[rowBufferSize];

            // Filtering reads its source and writes elsewhere, because Filter_OneDim_OutOfPlace
            // rejects a destination in the same array. Each result is then copied back over the
            // strided view.
            OneDim rowBuffer = new OneDim(rowAsBuffer, 0, rowBufferSize, 1);
            for (int r = 0; r < height; r++)
            {
                for (int ch = 0; ch < 3; ch++)
                {
                    // make 1d array view of that input pixel's bytes sideways across row r for channel ch
                    OneDim sourceRow = new OneDim(byteArray, r * bytesPerRow + ch, width, 3);
                    this.Filter_OneDim_OutOfPlace(filter, sourceRow, rowBuffer);
                    rowBuffer.CopyTo(sourceRow);
                }
            }
            byte[] colBufferByteArray = new byte[height];
            OneDim colBuffer = new OneDim(colBufferByteArray, 0, height, 1);
            for (int c = 0; c < width; c++)
            {
                for (int ch = 0; ch < 3; ch++)
                {
                    // make 1d array view of that input pixel's bytes down column c for channel ch
                    OneDim sourceCol = new OneDim(byteArray, c * 3 + ch, height, bytesPerRow);
                    this.Filter_OneDim_OutOfPlace(filter, sourceCol, colBuffer);
                    colBuffer.CopyTo(sourceCol);
                }
            }
        }
        /// <summary>
        /// Sharpens the source array, smoothing using a Gaussian with sigma StandardDeviation100x / 100 and a hard clamped filter radius of 4.
        /// </summary>
        /// <param name="bitmapInfo"></param>
        /// <param name="sourceArray"></param>
        /// <param name="destArray"></param>
        public void Sharpen_OutOfPlace(
            BitmapInfo bitmapInfo,
            byte[] sourceArray,
            byte[] destArray)
        {
            // A zero blur sigma means no sharpening at all: the source is copied unchanged, even
            // if SharpeningAmplitude is nonzero.
            if (this.StandardDeviation100x == 0)
            {
                if (sourceArray != destArray)
                {
                    Array.Copy(sourceArray, destArray, sourceArray.Length);
                }
                return;
            }

            // Source and dest must differ, because the source must keep the original pixels for
            // the final unsharp-mask merge.
            if (sourceArray == destArray)
            {
                throw new InvalidOperationException("This method does not support in-place operations.");
            }
            double reqBlurSigma = this.StandardDeviation100x * 0.01;

            int width = bitmapInfo.Width;
            int height = bitmapInfo.Height;
            int bytesPerRow = bitmapInfo.MinBytesPerRow;
           
            // horizontal blur step where we read from source raw pixels and
            // write the blurred rows in destArray
            IntegerSymmetricFilterCoefs tmpBlurFilter = new GaussianFilterCoefs(reqBlurSigma, 4).ToIntegerFilterCoefs(65536);
            for (int r = 0; r < height; r++)
            {
                for (int ch = 0; ch < 3; ch++)
                {
                    OneDim source = new OneDim(sourceArray, r * bytesPerRow + ch, width, 3);
                    OneDim dest = new OneDim(destArray, r * bytesPerRow + ch, width, 3);

                    this.Filter_OneDim_OutOfPlace(tmpBlurFilter, source, dest);
                }
            }
            int rowBufferSize = height;
            byte[] rowAsBuffer = new byte[rowBufferSize];
            OneDim rowBuffer = new OneDim(rowAsBuffer, 0, rowBufferSize, 1);

            for (int c = 0; c < width; c++)
            {
                for (int ch = 0; ch < 3; ch++)
                {
                    OneDim source = new OneDim(sourceArray, c * 3 + ch, height, bytesPerRow);
                    OneDim dest = new OneDim(destArray, c * 3 + ch, height, bytesPerRow);

                    // dest holds the row-blurred image at this point. Filtering its columns into
                    // the buffer completes the 2-D blur for this column.
                    this.Filter_OneDim_OutOfPlace(tmpBlurFilter, dest, rowBuffer);
                    // Each result is orig + amp% * (orig - blur), written into dest. This
                    // overwrites the horizontal-blur data only after it has been read for this
                    // column.
                    source.MergeWith(rowBuffer, dest, (orig, blur) =>
                    {
                        // for clarity, substituting Dest[i] with blur[i]
                        // Amp:100 = (orig + (orig - blur[i])) 
                        int outValue = orig + ((orig - blur) * this.SharpeningAmplitude / 100);
                        // clamp
                        outValue = (outValue < 0) ? 0 : (outValue > 255) ? 255 : outValue;
                        return (byte)outValue;
                    });
                }
            }
        }
        public void Filter_OneDim_OutOfPlace(IntegerSymmetricFilterCoefs filterCoefs, OneDim source, OneDim dest)
        {
            // At least the center weight is required. A radius of 0 simply scales each sample by
            // coefs[0] / divisor.
            if (filterCoefs.Coefs.Length < 1)
            {
                throw new ArgumentException("Invalid symmetric filter coefficients array size.");
            }
            int arrLen = source.Count;
            if (dest.Count != arrLen)
            {
                throw new ArgumentException("Length mismatch.");
            }
            // A different array is required because each output reads neighbours that would
            // already have been overwritten.
            if (source.ByteArray == dest.ByteArray)
            {
                // in place should be be implemented separately because we need one extra slot to store
                // C_0.
                throw new ArgumentException("In-place operation not supported.");
            }

            int divisor = filterCoefs.Divisor;
            int roundBias = divisor / 2;
            int[] coefs = filterCoefs.Coefs;
            int radius = coefs.Length - 1;
            for (int i = 0; i < arrLen; i++)
            {
                // P_0 * C_0
                int value = source[i] * coefs[0];

                for (int j = 1; j <= radius; j++)
                {
                    // neighbor indices clamped to the edges of the array
                    int leftIndex = i >= j ? i - j : 0;
                    int rightIndex = (i + j < arrLen) ? i + j : (arrLen - 1);
                    // P_n * (C_n + C_-n) 
                    value += (source[leftIndex] + source[rightIndex]) * coefs[j];
                }
                // Adding half the divisor rounds the result to the nearest integer. The clamp only
                // matters if some weights are negative.
                int finalValue = (value + roundBias) / divisor;
                finalValue = (finalValue < 0) ? 0 : (finalValue > 255) ? 255 : finalValue;
                dest[i] = (byte)finalValue;
            }
        }
    }
}
