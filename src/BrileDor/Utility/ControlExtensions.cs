/*
 * Static extension helpers that run actions on a WinForms control's UI thread, deduplicate
 * sequences, hash strings and files with MD5 and a CRC-64 routine, serialize objects with
 * BinaryFormatter, and convert dates through GlobalObjects.oCultureInfo. The encrypted
 * serialization pair wraps the plain pair with cEncryptDecrypt and GlobalObjects.ENCRYPTION_KEY,
 * so bytes made by one must be read back by its partner. The methods keep no state of their own
 * and only read GlobalObjects. The hashing and date methods catch every exception and return 0, an
 * empty string or DateTime.MinValue instead, so callers must treat those values as possible
 * failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using BrileDor.Base;
using JOVeF9ieGdOoZdieyk5M;

namespace BrileDor.Utility
{
    public static class ControlExtensions
    {
        #region For Update GUI and DataTable from Another Thread

        /// <summary>
        /// Invoke blocks the calling worker thread until the action has finished on the UI thread.
        /// When no marshalling is needed, the action runs at once on the caller's thread.
        /// </summary>
        public static void UIThread(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
        /// <summary>
        /// BeginInvoke queues the action and returns at once, so the caller must not rely on its
        /// effects being visible afterwards. Off the worker path it still runs synchronously.
        /// </summary>
        public static void UIThreadAsync(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.BeginInvoke(action);
            else
                action();
        }
        #endregion

        #region IEnumber Extensions

        /// <summary>
        /// Lazily yields the first element seen for each key and drops later ones, using the key
        /// type's default equality. For example, the words "apple", "avocado" and "banana" keyed by
        /// first letter yield "apple" and "banana". The key set lives only for one enumeration, so
        /// enumerating twice re-runs the selector.
        /// </summary>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source,
                                                                     Func<TSource, TKey> keySelector)
        {
            var knownKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                if (knownKeys.Add(keySelector(element)))
                    yield return element;
            }
        }

        #endregion

        #region All Extensions method For String

        /// <summary>
        /// A null input becomes an empty string instead of throwing. Lowercasing uses the current
        /// culture.
        /// </summary>
        public static string ToLowerOrDefault(this string input)
        {
            return (input ?? string.Empty).ToLower();
        }
        /// <summary>
        /// Counts exact char matches. A null input throws from LINQ.
        /// </summary>
        public static int CountChar(this string input, char nCharToCompare)
        {
            return input.Count(f => f == nCharToCompare);
        }
        /// <summary>
        /// Encodes the string as UTF-8 and then as Base64, and Base64Decode reverses this. For
        /// example, "hi" encodes to "aGk=".
        /// </summary>
        public static string Base64Encode(this string plainText)
        {
            var textBytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(textBytes);
        }
        public static string Base64Decode(this string base64EncodedData)
        {
            var data = Convert.FromBase64String(base64EncodedData);
            return Encoding.UTF8.GetString(data);
        }
        /// <summary>
        /// A null object yields a null array rather than an exception. The object graph must be
        /// serializable for BinaryFormatter.
        /// </summary>
        public static byte[] ObjectToByteArray(this object obj)
        {
            if (obj == null)
                return null;
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            formatter.Serialize(ms, obj);
            return ms.ToArray();
        }
        /// <summary>
        /// The bytes are copied into the stream and the position is rewound to 0, because
        /// Deserialize reads from the current position and would find nothing at the end.
        /// </summary>
        public static object ByteArrayToObject(this byte[] arrBytes)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            ms.Write(arrBytes, 0, arrBytes.Length);
            ms.Seek(0, SeekOrigin.Begin);
            return formatter.Deserialize(ms);
        }
        /// <summary>
        /// Serializes first and then encrypts. ByteArrayToObjectEnc undoes these two steps in
        /// reverse order with the same key.
        /// </summary>
        public static byte[] ObjectToByteArrayEnc(this object obj)
        {
            return cEncryptDecrypt.Encrypt(ObjectToByteArray(obj), GlobalObjects.ENCRYPTION_KEY);
        }
        public static object ByteArrayToObjectEnc(this byte[] arrBytes)
        {
            return ByteArrayToObject(cEncryptDecrypt.Decrypt(arrBytes, GlobalObjects.ENCRYPTION_KEY));
        }
        /// <summary>
        /// Hashes the UTF-16 bytes of the string and casts the unsigned result to long, so results
        /// above long.MaxValue come out negative. A null input, or any other failure, returns 0.
        /// GetCrcInt64OfString computes the same value.
        /// </summary>
        public static long GetCrcInt64(this string input)
        {
            byte[] b = null;
            long hash = 0;
            try
            {
                b = Encoding.Unicode.GetBytes(input);
                hash = (long)Crc64Hasing.Compute(0, b);
            }
            catch (Exception)
            {

            }
            return hash;
        }
        /// <summary>
        /// Reads the whole file into memory. A missing or locked file returns 0.
        /// </summary>
        public static long GetCrcInt64OfFile(this string sFilePath)
        {
            long hash = 0;
            try
            {
                hash = (long)Crc64Hasing.Compute(0, File.ReadAllBytes(sFilePath));
            }
            catch (Exception)
            {

            }
            return hash;
        }
        /// <summary>
        /// Same input bytes as GetCrcInt64, but keeps the full unsigned value, so the two agree
        /// only when the top bit is clear.
        /// </summary>
        public static ulong GetCrcUInt64(this string input)
        {
            byte[] b = null;
            ulong hash = 0;
            try
            {
                b = Encoding.Unicode.GetBytes(input);
                hash = Crc64Hasing.Compute(0, b);
            }
            catch (Exception)
            {

            }
            return hash;
        }

        private static byte[] GetBytes(string b)
        {
            return new UnicodeEncoding().GetBytes(b);
        }

        /// <summary>
        /// Opens the file read-only while allowing other processes to keep reading and writing it,
        /// so files that are in use can still be hashed.
        /// </summary>
        private static FileStream GetFileStream(string b)
        {
            return new FileStream(b, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }
        /// <summary>
        /// Hashes the full file contents loaded into memory and appends each of the 16 bytes using
        /// the returned format string. Any failure, such as a missing file, returns an empty
        /// string.
        /// </summary>
        public static string GetMD5Hash(this string filename)
        {
            try
            {
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    var md5Hash = md5.ComputeHash(File.ReadAllBytes(filename));
                    var sb = new StringBuilder();
                    for (int i = 0; i < md5Hash.Length; i++)
                    {
                        sb.Append(md5Hash[i].ToString(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(1556276151 + 1841624845) ^ -897274074)));
                    }
                    return sb.ToString();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Uses ASCII bytes, so any non-ASCII character becomes '?' before hashing. For the same
        /// text this gives a different hash from GetMD5HashResult, which hashes UTF-16 bytes.
        /// </summary>
        public static string GetStringMD5Hash(this string InputString)
        {
            try
            {
                using (MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider())
                {
                    byte[] data = md5Hasher.ComputeHash(Encoding.ASCII.GetBytes(InputString));
                    StringBuilder sBuilder = new StringBuilder();
                    for (int i = 0; i < data.Length; i++)
                    {
                        sBuilder.Append(data[i].ToString(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-564830737 ^ -564778995)));
                    }
                    return sBuilder.ToString();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Streams the file through the hasher instead of loading it whole. The hex text from
        /// BitConverter.ToString has every occurrence of the returned separator string removed.
        /// </summary>
        public static string GetMD5Hash2(this string pathName)
        {
            string result = "";
            FileStream fileStream = null;
            MD5CryptoServiceProvider cryptHandler = new MD5CryptoServiceProvider();
            try
            {
                fileStream = GetFileStream(pathName);
                byte[] reVal = cryptHandler.ComputeHash(fileStream);
                fileStream.Close();
                result = BitConverter.ToString(reVal).Replace(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-2065905046 >> 2 ^ -516451432), "");
            }
            catch (Exception)
            {
                return "";
            }
            return result;
        }

        /// <summary>
        /// Parses the existing query, adds the pair and rebuilds the URI. Add keeps any existing
        /// values for the same name rather than replacing them.
        /// </summary>
        public static Uri AddQuery(this Uri uri, string name, string value)
        {
            var ub = new UriBuilder(uri);
            var httpValueCollection = HttpUtility.ParseQueryString(uri.Query);
            httpValueCollection.Add(name, value);
            ub.Query = httpValueCollection.ToString();
            return ub.Uri;
        }
        #endregion

        /// <summary>
        /// Lazy, shallow per item: each enumeration calls Clone again and produces new copies.
        /// </summary>
        public static IEnumerable<T> Clone<T>(this IEnumerable<T> collection) where T : ICloneable
        {
            return collection.Select(item => (T)item.Clone());
        }

        /// <summary>
        /// Round-trips the value through BinaryFormatter, so every object it reaches must be
        /// serializable. The rewind to position 0 is required before Deserialize.
        /// </summary>
        public static T DeepClone<T>(this T o)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, o);
                ms.Position = 0;

                return (T)formatter.Deserialize(ms);
            }
        }

        /// <summary>
        /// Text of 128 characters or more throws. Otherwise reflection writes the text into a
        /// non-public instance field of NotifyIcon. If a non-public boolean field is true, it then
        /// calls a non-public method with true so the change takes effect.
        /// </summary>
        public static void SetNotifyIconText(this NotifyIcon ni, string text)
        {
            if (text.Length >= 128)
            {
                throw new ArgumentOutOfRangeException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(-646849268 - -1354530150) ^ 707604376));
            }
            Type t = typeof(NotifyIcon);
            BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            t.GetField(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1566178740 >> 5 ^ 48871879), hidden).SetValue(ni, text);
            if ((bool)t.GetField(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-284480884 ^ 424395189 ^ -163341041), hidden).GetValue(ni))
                t.GetMethod(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1608681664 ^ -1608646396), hidden).Invoke(ni, new object[] { true });
        }

        /// <summary>
        /// Returns onMissing when the key is absent, or when the stored value is an empty string. A
        /// stored null string fails the 'is string' test, so it is returned as null rather than
        /// onMissing.
        /// </summary>
        public static V GetValueOrDefault<K, V>(this Dictionary<K, V> dict, K key, V onMissing = default(V))
        {
            V value = !dict.TryGetValue(key, out value) ? onMissing : value;
            if (value is string && string.IsNullOrEmpty(value as string))
                value = onMissing;
            return value;
        }

        /// <summary>
        /// Uses the culture's default date and time pattern. On failure it logs the error and
        /// returns an empty string.
        /// </summary>
        public static string GetDateTimeToString(this DateTime oDateTime)
        {
            try
            {
                return oDateTime.ToString(GlobalObjects.oCultureInfo);
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1748563058 ^ -1748730000), exp);
                return "";
            }
        }
        public static string GetDateTimeToFormateString(this DateTime oDateTime)
        {
            try
            {
                return oDateTime.ToString(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(~841016856 ^ -841191493), GlobalObjects.oCultureInfo);
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1724381386 >> 2 ^ -431130695), exp);
                return "";
            }
        }

        /// <summary>
        /// An empty or null input formats DateTime.MinValue with the culture and parses it back,
        /// giving DateTime.MinValue. Other input must match the exact format string. A mismatch is
        /// logged and also yields DateTime.MinValue, so callers cannot tell empty input from bad
        /// input.
        /// </summary>
        public static DateTime GetDriverStringToDateTime(this string sDateTime)
        {
            try
            {
                return string.IsNullOrEmpty(sDateTime) ? DateTime.Parse(DateTime.MinValue.ToString(GlobalObjects.oCultureInfo), GlobalObjects.oCultureInfo) : DateTime.ParseExact(sDateTime, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(952702796 ^ 952787358), GlobalObjects.oCultureInfo);
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1838746956 ^ 1838840632), exp);
                return DateTime.MinValue;
            }
        }
        public static DateTime GetStringToDateTimeFormateString(this string sDateTime)
        {
            try
            {
                return string.IsNullOrEmpty(sDateTime) ? DateTime.Parse(DateTime.MinValue.ToString(GlobalObjects.oCultureInfo), GlobalObjects.oCultureInfo) : DateTime.ParseExact(sDateTime, nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1993175524 ^ -1993213888), GlobalObjects.oCultureInfo);
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1111646107 ^ 1111566831), exp);
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Unlike the two ParseExact variants, this accepts any layout the culture can parse.
        /// </summary>
        public static DateTime GetStringToDateTime(this string sDateTime)
        {
            try
            {
                return string.IsNullOrEmpty(sDateTime) ? DateTime.Parse(DateTime.MinValue.ToString(GlobalObjects.oCultureInfo), GlobalObjects.oCultureInfo) : DateTime.Parse(sDateTime, GlobalObjects.oCultureInfo);
            }
            catch (Exception exp)
            {
                GlobalObjects.AppLogger.LogException(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(1178576254 ^ 1178391426), exp);
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// If the input names an existing file, its contents are hashed. Otherwise the UTF-16 bytes
        /// of the string itself are hashed. The same text can therefore give different results
        /// depending on what is on disk. Any exception returns an empty string.
        /// </summary>
        public static string GetMD5HashResult(this string input)
        {
            try
            {
                if (cFileSystemHelper.FileExistsManaged(input))
                {
                    using (var md5 = new MD5CryptoServiceProvider())
                    {
                        var md5Hash = md5.ComputeHash(File.ReadAllBytes(input));
                        var sb = new StringBuilder();
                        for (int i = 0; i < md5Hash.Length; i++)
                        {
                            sb.Append(md5Hash[i].ToString(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(unchecked(2091185427 - 1245675710) ^ 845545911)));
                        }
                        return sb.ToString();
                    }
                }
                using (MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider())
                {
                    byte[] hash = hasher.ComputeHash(Encoding.Unicode.GetBytes(input));

                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < hash.Length; i++)
                    {
                        sb.Append(hash[i].ToString(nf6JhiieKAHTBbDgE1qe.UMPiTFmHVBI(-1608681664 ^ -1608645982)));
                    }
                    return sb.ToString();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
        public static long GetCrcInt64OfString(this string sInput)
        {
            long hash = 0;
            try
            {
                hash = (long)Crc64Hasing.Compute(0, Encoding.Unicode.GetBytes(sInput));
            }
            catch (Exception)
            {

            }
            return hash;
        }
        /// <summary>
        /// Computes a CRC over the UTF-16 bytes of the file's MD5 hex string. A missing file makes
        /// GetMD5Hash return an empty string, and its CRC is still computed rather than returning
        /// 0.
        /// </summary>
        public static long GetCrcInt64OfFileMd5(this string sFilePath)
        {
            long hash = 0;
            try
            {
                hash = (long)Crc64Hasing.Compute(0, Encoding.Unicode.GetBytes(GetMD5Hash(sFilePath)));
            }
            catch (Exception)
            {

            }
            return hash;
        }
        #region Files

        /// <summary>
        /// Files under sDirectory and all its sub-folders whose file name matches the regular
        /// expression sPattern (case-insensitive), e.g. GlobalObjects.GetPEFilePattern().
        /// </summary>
        public static List<string> ScanMultipleFiles(string sDirectory, string sPattern)
        {
            List<string> lsFiles = new List<string>();
            try
            {
                System.Text.RegularExpressions.Regex oPattern = new System.Text.RegularExpressions.Regex(sPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                // GetFilesList fills lsFiles through ref and returns the list. Only the file name
                // is tested against the pattern, not the folder path. An invalid pattern throws in
                // the Regex constructor, is logged, and leaves an empty list.
                lsFiles = cFileSystemHelper.GetFilesList(sDirectory, ref lsFiles).Where(sFile => oPattern.IsMatch(Path.GetFileName(sFile))).ToList();
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("ScanMultipleFiles", ex);
            }
            return lsFiles;
        }

        #endregion

        /// <summary>
        /// The name match ignores case. An unknown name, or a T that is not an enum, throws.
        /// </summary>
        public static T ParseEnum<T>(this string sEnumName)
        {
            return (T)Enum.Parse(typeof(T), sEnumName, true);
        }

        /// <summary>
        /// Converts a count of seconds to milliseconds, for example 5 becomes 5000.
        /// </summary>
        public static int IntTimeToSeconds(this int nIntTime)
        {
            return 1000 * nIntTime;
        }
        public static int IntTimeToMinutes(this int nIntTime)
        {
            return 60000 * nIntTime;
        }
        /// <summary>
        /// Converts hours to milliseconds, for example 2 becomes 7,200,000. Inputs above 596 exceed
        /// the Int32 range.
        /// </summary>
        public static int IntTimeToHours(this int nIntTime)
        {
            return 3600000 * nIntTime;
        }

    }

}
