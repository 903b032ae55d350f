/*
 * Derives a MIME type from a file's first bytes. It reads up to five bytes, turns every byte after
 * the first into a character until a CR or LF, lowercases the result and maps it through
 * GetMimeType. Any exception yields null, and the stream is closed in finally.
 */
using Android.Content;
using Android.Net;
using Android.Nfc;
using VALBETRA.Core.Common.Extensions;
using Java.IO;
using System;
using Android.Database;
using Android.OS;
using Android.Provider;
using Java.Lang;
using Java.Net;
using Java.Util.Zip;
using Exception = System.Exception;

namespace VALBETRA.Droid.Extensions
{
    public static class FileExtensions
    {
        public static string GetFileExtensionFromPath(this string path)
        {
            FileInputStream fileInputStream = null;
            try
            {
                using var file = new File(path);
                fileInputStream = new FileInputStream(file);
                // Characters come only from indices 1 to 4, and index 0 is always skipped.
                // Example: a file beginning "XABCD" gives "ABCD", which is lowered to "abcd".
                byte[] buffer = new byte[5];
                // Read may fill fewer than five bytes. Unfilled slots stay zero and are appended
                // as '\0', because only CR and LF stop the loop.
                fileInputStream.Read(buffer, 0, buffer.Length);
            
                var stringBuilder = new System.Text.StringBuilder(buffer.Length);
                for (int i = 1; i < buffer.Length && buffer[i] != '\r' && buffer[i] != '\n'; i++)
                {
                    stringBuilder.Append((char) buffer[i]);
                }
                
                return stringBuilder.ToString().ToLower().GetMimeType();
            }

            catch (Exception)
            {
            }
            finally
            {
                // Close is wrapped on its own so an IOException here cannot replace the value
                // already returned from the try block.
                try
                {
                    if (fileInputStream != null)
                    {
                        fileInputStream.Close();
                    }
                }

                catch (IOException)
                {
                }
            }
            // Reached only after an exception was swallowed in the try block.
            return null;
        }
        
    }
}
