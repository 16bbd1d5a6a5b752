/*
 * Converts between strings and UTF-8 bytes and compresses or decompresses GZip data in memory.
 * Compression writes through SharpZipLib's GZip stream, while decompression reads with the
 * framework's GZipStream; the two work together because both use the standard GZip format. The
 * detection helpers check only the two-byte GZip header, so callers can decide whether a buffer or
 * file needs decompressing first.
 */
using UnityEngine;
using System;
using ICSharpCode.SharpZipLib.GZip;
using System.IO;
using System.Text;
using System.IO.Compression;

namespace DravaRio
{
    public class VALNOLIAZipUtil
    {
        public static byte[] EncodeString(string inputString)
        {
            return Encoding.UTF8.GetBytes(inputString);
        }
        /// <summary>
        /// Decodes the whole array as UTF-8; invalid byte sequences become replacement characters
        /// rather than throwing.
        /// </summary>
        public static string DecodeToString(byte[] data)
        {
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }

        public static byte[] Compress(string source)
        {
            return Compress(EncodeString(source));
        }
        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream compressedStream = new MemoryStream())
            {
                using (GZipOutputStream gzip = new GZipOutputStream(compressedStream))
                {
                    gzip.Write(data, 0, data.Length);
                    // Close writes the GZip trailer into the memory stream, so it must come before
                    // ToArray; reading first would give an incomplete archive. ToArray still works
                    // after the memory stream has been closed.
                    gzip.Close();
                    return compressedStream.ToArray();
                }
            }
        }

        public static string DecompressAndDecode(byte[] data)
        {
            return DecodeToString(Decompress(data));
        }
        public static byte[] Decompress(byte[] data)
        {
            using (MemoryStream compressedStream = new MemoryStream(data))
            {

                // With leaveOpen set to false, disposing the GZip stream also disposes the input
                // stream; the outer using then disposes it again, which MemoryStream allows.
                using (GZipStream gzip = new GZipStream(compressedStream, CompressionMode.Decompress, false))
                {
                    using (MemoryStream result = new MemoryStream())
                    {
                        CopyTo(gzip, result);
                        return result.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0, which marks the end of the decompressed
        /// data.
        /// </summary>
        private static void CopyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];
            int cnt;
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }
        public static bool BufferIsGZipped(byte[] buffer)
        {
            // Every GZip stream begins with the bytes 0x1F 0x8B. A null buffer, or one shorter
            // than two bytes, returns false.
            if (buffer != null && buffer.Length >= 2 && buffer[0] == 0x1F && buffer[1] == 0x8B)
            {
                return true;
            }

            return false;
        }

        public static bool FileIsGZipped(string filePath)
        {
            using (FileStream openFile = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                Byte[] startBytes = new Byte[2];
                // In a file shorter than two bytes, the unread positions stay zero, so the file is
                // reported as not gzipped.
                openFile.Read(startBytes, 0, startBytes.Length);
                return BufferIsGZipped(startBytes);
            }
        }
    }
}
