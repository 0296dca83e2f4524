/*
 * Compresses text to base64-encoded Deflate data and back, either in memory through the string
 * extensions or in place on a file. The file methods read the whole file, pass its text through
 * Compress or Decompress, and write the result back over the same path. UTF-8 is used in both
 * directions, so text round-trips.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Zendania.A03.Framework.IO
{
    public static class FileCheck
    {
        /// <summary>
        /// De/compress strings to base64 encoded strings.
        /// </summary>
        public static string Compress(this string textToCompress)
        {
            // Null or empty input returns null, not an empty string.
            if (string.IsNullOrEmpty(textToCompress))
                return null;
            var outputStream = new MemoryStream();
            var inputStream = new MemoryStream(textToCompress.ToByteArray(Encoding.UTF8));
            // leaveOpen is true, so outputStream stays usable after the DeflateStream is disposed;
            // disposing flushes the last compressed block, so ToArray must run after this block.
            using (var zip = new DeflateStream(outputStream, CompressionMode.Compress, true))
            {
                inputStream.CopyTo(zip);
            }
            return Convert.ToBase64String(outputStream.ToArray());
        }

        public static string Decompress(this string compressedText)
        {
            if (string.IsNullOrEmpty(compressedText))
                return null;
            using (var outputStream = new MemoryStream())
            {
                // Input that is not valid base64 throws FormatException here; DecompressFile
                // catches it and shows it.
                using (var inputStream = new MemoryStream(Convert.FromBase64String(compressedText)))
                using (var zip = new DeflateStream(inputStream, CompressionMode.Decompress))
                    zip.CopyTo(outputStream);
                return outputStream.ToArray().FromByteArray(Encoding.UTF8);
            }
        }

        public static bool CompressFile(string fullFilePath)
        {
            try
            {
                string txt = File.ReadAllText(fullFilePath);
                string cmpTxt = FileCheck.Compress( txt );
                // The file is overwritten only after compression succeeds, so earlier failures
                // leave it unchanged.
                File.WriteAllText(fullFilePath, cmpTxt);
                return true;
            }
            catch (Exception exp)
            {
                // Errors are shown to the user and reported as false rather than rethrown.
                MessageBox.Show(exp.Message);
                return false;
            }
        }

        public static bool DecompressFile(string fullFilePath)
        {
            try
            {
                string cmpTxt = File.ReadAllText(fullFilePath);
                string txt = FileCheck.Decompress(cmpTxt);
                File.WriteAllText(fullFilePath, txt);
                return true;
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                return false;
            }
        }

        public static byte[] ToByteArray(this string str, Encoding encoding)
        {
            return encoding.GetBytes(str);
        }

        public static string FromByteArray(this byte[] bytes, Encoding encoding)
        {
            return encoding.GetString(bytes);
        }

    }
}
