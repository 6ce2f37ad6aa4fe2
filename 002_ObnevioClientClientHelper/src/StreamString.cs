using System;
using System.Text;
using System.IO;

namespace Obnevio.Client.ClientHelper
{
    /// <summary>
    /// Class which encapsulates methods for encording/decoding strings to a stream.
    /// </summary>
    public class StreamString
    {
        private Stream ioStream;
        private UnicodeEncoding streamEncoding;

        /// <summary>
        /// Constructor for StreamString
        /// </summary>
        public StreamString(Stream ioStream)
        {
            this.ioStream = ioStream;
            // UnicodeEncoding is UTF-16 little-endian. The peer must decode with the same
            // encoding, and lengths count bytes, so "abc" travels as 6 bytes.
            streamEncoding = new UnicodeEncoding();
        }

        /// <summary>
        /// Get the next byte on the stream
        /// </summary>
        /// <returns></returns>
        private int GetNextByte()
        {
            int nextByte = ioStream.ReadByte();
            // -1 means the stream ended, so a frame cut off inside an integer throws instead of
            // returning partial data.
            if (nextByte == -1)
            {
                throw new Exception("Invalid stream state");
            }

            return nextByte;
        }
        /// <summary>
        /// Read the next 4 bytes as an integer
        /// </summary>
        public int ReadInt()
        {
            int val;
            // Big-endian, mirroring WriteInt: bytes 01 02 03 04 give 0x01020304. A first byte of
            // 0x80 or more yields a negative value.
            val = GetNextByte() << 24;
            val += GetNextByte() << 16;
            val += GetNextByte() << 8;
            val += GetNextByte();

            return val;
        }

        /// <summary>
        /// Write an integer to the stream (4 bytes)
        /// </summary>
        /// <param name="intval">Integer to write to the stream</param>
        public void WriteInt(int intval)
        {
            byte byte1;
            byte byte2;
            byte byte3;
            byte byte4;

            // Most significant byte first, so 0x01020304 goes out as 01 02 03 04.
            byte1 = (byte)((intval & 0xff000000) >> 24);
            byte2 = (byte)((intval & 0x00ff0000) >> 16);
            byte3 = (byte)((intval & 0x0000ff00) >> 8);
            byte4 = (byte)(intval & 0x000000ff);

            ioStream.WriteByte(byte1);
            ioStream.WriteByte(byte2);
            ioStream.WriteByte(byte3);
            ioStream.WriteByte(byte4);
        }

        /// <summary>
        /// Frame layout: magicNumber1, payload byte length, UTF-16 payload, magicNumber2.
        /// </summary>
        private static int g_magicNumber1 = 0x04DD7152;
        private static int g_magicNumber2 = 0x04DA7152;

        /// <summary>
        /// Read in a string from the stream. The string is checked for size and magic number to verify data integrity.
        /// </summary>
        public string ReadString()
        {
            int nBytesOutMagic = ReadInt();
            if (nBytesOutMagic != g_magicNumber1)
            {
                throw new Exception("Invalid magic number");
            }

            int nBytesOut = ReadInt();
            // Caps the buffer allocated per message at 5,000,000 bytes.
            if (nBytesOut > 5000000)
            {
                throw new Exception("Invalid string size");
            }
            byte[] inBuffer = new byte[nBytesOut];
            // The payload may arrive over several reads, and a stream that ends early rejects the
            // message.
            int nBytesReadIn = 0;
            while (nBytesReadIn < nBytesOut)
            {
                int nChunk = ioStream.Read(inBuffer, nBytesReadIn, nBytesOut - nBytesReadIn);
                if (nChunk <= 0)
                {
                    break;
                }
                nBytesReadIn += nChunk;
            }
            if (nBytesReadIn != nBytesOut)
            {
                throw new Exception("Invalid stream state");
            }
            // The trailing marker catches a length that does not match the payload.
            int nBytesInMagic = ReadInt();
            if (nBytesInMagic != g_magicNumber2)
            {
                throw new Exception("Invalid magic number");
            }
            return streamEncoding.GetString(inBuffer);
        }

        /// <summary>
        /// Write a string to the stream. The string is saved with prefix data to validate the string length.
        /// </summary>
        public int WriteString(String outString)
        {
            byte[] outBuffer = streamEncoding.GetBytes(outString);
            int len = outBuffer.Length;

            WriteInt(g_magicNumber1);
            WriteInt(len);

            ioStream.Write(outBuffer, 0, len);
            ioStream.Flush();

            WriteInt(g_magicNumber2);

            return outBuffer.Length + 2;
        }
    }
}
