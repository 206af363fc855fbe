/*
 * Moves bytes through GZip in two ways. Stream to stream: Compress and Decompress wrap one side in
 * a GZipStream and pump the data with CopyStream. String to string: UTF-8 text is gzipped into
 * memory, prefixed with its uncompressed byte length as four bytes, and Base64 encoded. The string
 * Decompress reads that prefix to size its output buffer, so the two string methods only work as a
 * pair.
 */
namespace Quarovan.Standard.IO
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text;

    public class CompressSupport
    {
        /// <summary>
        /// Compress using a GZip Stream
        /// </summary>
        /// <param name="source">The stream to compress</param>
        /// <param name="destination">The stream to receive the compressed contents</param>
        public static void Compress(Stream source, Stream destination)
        {
            // Disposing the GZipStream writes the gzip trailer and also closes destination,
            // because leaveOpen is not passed.
            using (var gzipStream = new GZipStream(destination, CompressionMode.Compress))
            {
                CopyStream(source, gzipStream);
            }
        }

        public static void Decompress(Stream source, Stream destination)
        {
            // Disposing here also closes source.
            using (var gzipStream = new GZipStream(source, CompressionMode.Decompress))
            {
                CopyStream(gzipStream, destination);
            }
        }

        /// <summary>
        /// Compress a string and returns a base64 encoded, GZipped string.
        /// </summary>
        /// <param name="text">a string</param>
        /// <returns>a base64 encoded, GZipped string</returns>
        public static string Compress(string text)
        {
            var buffer = Encoding.UTF8.GetBytes(text);
            var ms = new MemoryStream();
            // leaveOpen true keeps ms usable after zip is disposed, and zip must be disposed first
            // so the complete gzip data is in ms.
            using (var zip = new GZipStream(ms, CompressionMode.Compress, true))
            {
                zip.Write(buffer, 0, buffer.Length);
            }

            ms.Position = 0;
            var compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            // The layout is four length bytes followed by the gzip data. BitConverter stores the
            // length in the platform's byte order.
            var gzBuffer = new byte[compressed.Length + 4];
            Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            // The length counts UTF-8 bytes, not characters: "é" stores 2.
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gzBuffer, 0, 4);

            return Convert.ToBase64String(gzBuffer);
        }

        public static string Decompress(string compressedText)
        {
            var gzBuffer = Convert.FromBase64String(compressedText);
            using (var ms = new MemoryStream())
            {
                // The first four bytes are the original byte length. Only the bytes after them are
                // gzip data and go into ms.
                var msgLength = BitConverter.ToInt32(gzBuffer, 0);
                ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                var buffer = new byte[msgLength];

                // Rewind so decompression starts at the first gzip byte.
                ms.Position = 0;
                using (var zip = new GZipStream(ms, CompressionMode.Decompress))
                {
                    var totalRead = 0;
                    int nrOfBytesRead;
                    // Read may return fewer bytes than asked for, so the loop continues until the
                    // buffer is full or the stream ends.
                    while (totalRead < buffer.Length &&
                           (nrOfBytesRead = zip.Read(buffer, totalRead, buffer.Length - totalRead)) > 0)
                    {
                        totalRead += nrOfBytesRead;
                    }
                }

                return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }
        }

        public static void CopyStream(Stream input, Stream output)
        {
            // Copies in 4096-byte chunks until Read returns 0. Neither stream is repositioned, so
            // the caller must set the positions first.
            var buffer = new byte[4096];
            int nrOfBytesRead;
            while ((nrOfBytesRead = input.Read(buffer, 0, buffer.Length)) != 0)
            {
                output.Write(buffer, 0, nrOfBytesRead);
            }
        }
    }
}
