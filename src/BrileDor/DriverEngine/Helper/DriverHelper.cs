/*
 * Offers independent Windows helper routines, with no state shared between them. They build an
 * architecture/OS-version key, pack text as base64 of a length-prefixed gzip stream, and unpack a
 * 64-bit number into a Version. They also grant the current account full control of a folder, map
 * numeric codes to folder paths, and run 7zr.exe and cscript.exe as hidden child processes. The
 * rest reformat version strings, pick keys out of a URL and convert Unix seconds. Two pairs must
 * be used together: Decompress only reads what Compress writes, and ExtractBackup unpacks the
 * archive whose name CompressBackup derives from the same path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Management;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Web;
using System.Text.RegularExpressions;
using System.Threading;
using System.Text;
using System.IO.Compression;
using Microsoft.Win32;

namespace BrileDor.DriverEngine.Helper
{
  public class DriverHelper
  {
    #region System Specific Helpers
    /// <summary>
    /// Get processor architecture
    /// </summary>
    public string ProcessorArchitecture
    {
      get
      {
        // Reads the machine-level value, not the process value; if the variable is absent there,
        // the call returns null and ToLowerInvariant throws NullReferenceException.
        return Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine).ToLowerInvariant();
      }
    }
    public string GetTargetOSVersion
    {
      get
      {
        // Only the first two dot-separated parts are kept: with architecture "amd64" and an OS
        // version of "6.1.7601", the result is "amd64/6/1".
        return ProcessorArchitecture + "/" + string.Join("/", BrileDor.Base.GlobalObjects.GetOSVersion().Split('.').Take(2).ToArray());
      }
    }
    #endregion

    #region Helpers
    public string Compress(string text)
    {
      // zip the text string
      byte[] data = Encoding.UTF8.GetBytes(text);
      MemoryStream compressedFileStream = new MemoryStream();
      // leaveOpen is true so that disposing the gzip stream (which flushes its final block) does
      // not close the memory stream read below.
      using (GZipStream compress = new GZipStream(compressedFileStream, CompressionMode.Compress, true))
      {
        compress.Write(data, 0, data.Length);
      }
      compressedFileStream.Position = 0;
      // base64 encode the compressed data 
      MemoryStream outStream = new MemoryStream();
      byte[] compressedFileData = new byte[compressedFileStream.Length];
      compressedFileStream.Read(compressedFileData, 0, compressedFileData.Length);

      // The output is a 4-byte length prefix followed by the gzip bytes; Decompress relies on
      // exactly this layout.
      var combinedData = new byte[compressedFileData.Length + 4];
      Buffer.BlockCopy(compressedFileData, 0, combinedData, 4, compressedFileData.Length);
      // The prefix holds the UTF-8 byte count, not the character count: "abc" gives 3, stored in
      // the machine byte order of BitConverter.
      Buffer.BlockCopy(BitConverter.GetBytes(data.Length), 0, combinedData, 0, 4);
      return Convert.ToBase64String(combinedData);
    }

    public string Decompress(string compressedText)
    {
      // convert the base64 encoded string to bytes       
      byte[] b64encoded = Convert.FromBase64String(compressedText);

      using (MemoryStream outStream = new MemoryStream())
      {
        // The 4-byte prefix written by Compress sizes the output buffer; input not produced by
        // Compress yields a wrong size or a gzip error.
        var uncompressedFileLength = BitConverter.ToInt32(b64encoded, 0);
        // Skips the prefix so the gzip stream starts at offset 0 of outStream once the position is
        // reset.
        outStream.Write(b64encoded, 4, (b64encoded.Length - 4));
        // Uncompress the gzip compressed bytes. 
        byte[] uncompressedFileData = new byte[uncompressedFileLength];
        outStream.Position = 0;
        using (GZipStream decompress = new GZipStream(outStream, CompressionMode.Decompress))
        {
          // A read may return fewer bytes than asked, so read until the whole length is filled.
          int iOffset = 0, iRead;
          // Stops when the buffer is full or the stream ends; if the stream ends early, the
          // unfilled tail stays zero bytes and decodes as NUL characters.
          while (iOffset < uncompressedFileData.Length && (iRead = decompress.Read(uncompressedFileData, iOffset, uncompressedFileData.Length - iOffset)) > 0)
            iOffset += iRead;
        }
        // Convert the uncompressed bytes to the original string representation.       
        return UTF8Encoding.UTF8.GetString(uncompressedFileData);
      }
    }

    /// <summary>
    /// Get version
    /// </summary>
    /// <param name="DriverVersion"></param>
    /// <returns></returns>
    public Version GetVersion(long DriverVersion)
    {
      // Each field takes 16 bits, from the low end up: 0x0001000200030004 gives 1.2.3.4.
      int revision = (int)(DriverVersion & 0xFFFF);
      int build = (int)((DriverVersion >> 16) & 0xFFFF);
      int minor = (int)((DriverVersion >> 32) & 0xFFFF);
      // Major is shifted without a mask, so a negative input gives a negative major, which the
      // Version constructor rejects with ArgumentOutOfRangeException.
      int major = (int)(DriverVersion >> 48);

      Version version = new Version(major, minor, build, revision);
      return version;
    }


    /// <summary>
    /// Need to have admin rights
    /// </summary>
    /// <param name="DirectoryPath"></param>
    public void SetPermssDrvStorePath(string DirectoryPath)
    {
      WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
      // Adds an allow rule to the existing ACL rather than replacing it; the rule has no
      // inheritance flags, so it applies to the directory itself, not to its files or subfolders.
      DirectorySecurity dirInfo = Directory.GetAccessControl(DirectoryPath);
      dirInfo.AddAccessRule(new FileSystemAccessRule(pricipal.Identity.Name,
                        FileSystemRights.FullControl,
                        AccessControlType.Allow));
      // Writing the ACL needs permission to change the directory's permissions; without it this
      // throws UnauthorizedAccessException.
      Directory.SetAccessControl(DirectoryPath, dirInfo);
    }

    /// <summary>
    /// Maps a numeric code to a directory path. Codes not listed, and listed codes with no
    /// assignment, return an empty string. Codes that combine an unset environment variable make
    /// Path.Combine throw ArgumentNullException.
    /// </summary>
    public string GetDirectoryPath(int PathNumber)
    {
      string strDirPath = string.Empty;

      switch (PathNumber)
      {
        case 10:
          strDirPath = Environment.GetEnvironmentVariable("SystemRoot");
          break;

        case 11:
          strDirPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
          break;

        case 12:
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "DriverStore");
          break;

        case 13:
          break;

        case 14:
          break;

        case 15:
          break;

        case 16:
          break;

        case 17:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("windir"), "repair");
          break;

        case 18:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("systemdrive"), "Backup_Drivers");
          break;

        case 19:
          break;

        case 20:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("windir"), "INF");
          break;

        case 21:
          break;

        case 22:
          break;

        case 23:
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers");
          break;

        case 24:
          // Yields only the drive root of the system folder, for example "C:\" when that folder is
          // "C:\Windows\system32".
          strDirPath = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
          break;

        case 50:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("temp"), "DriversBackup");
          break;

        case 51:
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "config");
          break;

        case 52:
          // The second argument holds two levels, so the result is the nested config\RegBack
          // folder under the system folder.
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "config\\RegBack");
          break;

        case 53:
          strDirPath = Environment.GetEnvironmentVariable("windir");
          break;

        case 54:
          break;

        case 55:
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "WDI");
          break;

        case 16406:
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Microsoft\Windows\WER");
          break;

        case 16407:
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Intel");
          break;

        case 16408:
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"AMD");
          break;

        case 16409:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("systemdrive"), "Driver");
          break;

        case 16410:
          break;

        case 16411:
          break;

        case 16412:
          break;

        case 16413:
          break;

        case 16414:
          break;

        case 16415:
          strDirPath = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
          break;

        case 16416:
          break;

        case 16417:
          break;

        case 16418:
          break;

        case 16419:
          strDirPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
          break;

        case 16420:
          break;

        case 16421:
          break;

        case 16422:
          // Built from the root of the drive that holds the system folder, not from an environment
          // variable.
          strDirPath = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory), @"AMD\Temp");
          break;

        case 16423:
          break;

        case 16424:
          break;

        case 16425:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("temp"), "Bolt");
          break;

        case 16426:
          // Returned raw, without Path.Combine, so an unset variable gives null here instead of an
          // exception.
          strDirPath = Environment.GetEnvironmentVariable("CCC_INSTPATH");
          break;

        case 16427:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("appdata"), @"NVIDIA\NvBackend");
          break;

        case 16428:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("appdata"), @"Nvidia Corporation");
          break;

        case 16429:
          strDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NVIDIA");
          break;

        case 16430:
          strDirPath = Path.Combine(Environment.GetEnvironmentVariable("LOCALAPPDATA"), "CrashDumps");
          break;
      }

      return strDirPath;
    }

    /// <summary>
    /// 7-Zip: the files of folder sourceName into the archive strBackupDrvPath + ".cpt", which
    /// ExtractBackup(strBackupDrvPath) unpacks into strBackupDrvPath.
    /// </summary>
    /// <param name="strBackupDrvPath"></param>
    /// <param name="sourceName"></param>
    public void CompressBackup(string strBackupDrvPath, string sourceName)
    {
      // Trailing backslashes are trimmed so "C:\Backup\" becomes "C:\Backup.cpt" rather than
      // "C:\Backup\.cpt".
      string strFilePath = strBackupDrvPath.TrimEnd(new char[] { '\\' }) + ".cpt";

      System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
      startInfo.FileName = @"7zr.exe";
      // The switches are a for add, -mx=7 for the compression level and -r for recursion; the "*"
      // pattern stores the folder's contents, not the folder itself.
      startInfo.Arguments = @"a -mx=7 " + QuoteArgument(strFilePath) + " " + QuoteArgument(Path.Combine(sourceName, "*")) + " -r";
      startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
      startInfo.RedirectStandardOutput = true;
      startInfo.RedirectStandardError = true;
      startInfo.UseShellExecute = false;
      startInfo.CreateNoWindow = true;

      System.Diagnostics.Process processTemp = System.Diagnostics.Process.Start(startInfo);
      // Stderr is drained asynchronously while stdout is read synchronously, so neither pipe can
      // fill and stall the child.
      processTemp.BeginErrorReadLine();

      // Reading stdout to the end before WaitForExit keeps the two calls from blocking each other.
      // Neither the output nor the exit code is passed to the caller.
      string strOutput = processTemp.StandardOutput.ReadToEnd();
      processTemp.WaitForExit();
    }


    /// <summary>
    /// Extract backup
    /// </summary>
    public void ExtractBackup(string strBackupDrvPath)
    {
      string strFilePath = strBackupDrvPath.TrimEnd(new char[] { '\\' }) + ".cpt";
      // x extracts with stored folder paths; the quoted output folder follows -o with no space, as
      // 7zr expects.
      string strExtractArguments = string.Format(@"x {0} -o{1} -r", QuoteArgument(strFilePath), QuoteArgument(strBackupDrvPath));

      System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
      startInfo.FileName = "7zr.exe";
      startInfo.Arguments = strExtractArguments;
      startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
      startInfo.RedirectStandardOutput = true;
      startInfo.RedirectStandardError = true;
      startInfo.UseShellExecute = false;
      startInfo.CreateNoWindow = true;

      System.Diagnostics.Process processTemp = System.Diagnostics.Process.Start(startInfo);
      processTemp.BeginErrorReadLine();

      string strOutput = processTemp.StandardOutput.ReadToEnd();
      processTemp.WaitForExit();
    }

    /// <summary>
    /// Wraps a path in quotes so it is passed as a single command line argument
    /// </summary>
    private static string QuoteArgument(string value)
    {
      // Null becomes an empty string and an empty value is returned unquoted.
      if (string.IsNullOrEmpty(value))
        return value ?? string.Empty;
      // Embedded quotes are removed rather than escaped.
      string strEscaped = value.Replace("\"", string.Empty);
      // A trailing backslash is doubled so it does not escape the closing quote: C:\dir\ becomes
      // "C:\dir\\".
      if (strEscaped.EndsWith("\\"))
        strEscaped += "\\";
      return "\"" + strEscaped + "\"";
    }

    /// <summary>
    /// Is file trusted
    /// </summary>
    /// <param name="catFilePath"></param>
    public bool bIsCatFileTrusted(string catFilePath)
    {
      bool bRetVal = false;
      string strTemp = catFilePath;
      System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
      startInfo.FileName = @"cscript.exe";
      // The path is used as the whole cscript argument string, unquoted, so a path containing
      // spaces is split into several arguments.
      startInfo.Arguments = strTemp;
      startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
      startInfo.RedirectStandardOutput = true;
      startInfo.RedirectStandardError = true;
      startInfo.UseShellExecute = false;
      startInfo.CreateNoWindow = true;

      System.Diagnostics.Process processTemp = System.Diagnostics.Process.Start(startInfo);
      processTemp.BeginErrorReadLine();

      string strOutput = processTemp.StandardOutput.ReadToEnd();
      processTemp.WaitForExit();

      // The result is true only if the script's stdout contains "Self-sign"; any other output,
      // including errors, gives false.
      if (strOutput.Contains("Self-sign"))
        bRetVal = true;

      return bRetVal;
    }

    public string FormatVersionString(string oV, bool bFormat)
    {
      try
      {
        if (string.IsNullOrEmpty(oV))
          return "1.0.0.0";
        if (bFormat)
          return string.Join(".", oV.Split('.').Select(x => string.Format("{0:00}", int.Parse("0" + x.Trim()))).ToArray());
        else
          return string.Join(".", oV.Split('.').Select(x => (int.Parse(x) == 0) ? "0" : x.TrimStart(new char[] { '0' })).ToArray());
      }
      catch (Exception)
      {
        return oV;
      }
    }

    /// <summary>
    /// Extracts certain URL format qualities (e.g. first three query string parameters and the file portion).
    /// </summary>
    /// <param name="query">The URL query string.</param>
    /// <returns>A dictionary that provides the matched query string keys and their decoded values.</returns>
    public Dictionary<string, string> ParseQueryString2(string query)
    {
      // Matches "file" only after ? or &, while "category" and "amp%3bosversion" match anywhere. A
      // value runs up to the next & or <. Matching is case-sensitive, and the literal matched text
      // is the key: "?file=a%20b.zip&category=x" gives file="a b.zip" and category="x". A key that
      // matches twice makes ToDictionary throw ArgumentException.
      return Regex.Matches(query, @"(?:\?|&(?=amp;)|&(?=amp%3b)|&(?=(?!amp;)(?!amp%3b)))(?<key>(?:file))((?:=)(?<value>[^&<]*))|(?<key>(?:category))((?:=)(?<value>[^&<]*))|(?<key>(?:amp%3bosversion))((?:=)(?<value>[^&<]*))")
        .Cast<Match>()
        .ToDictionary(x => x.Groups["key"].Value, x => HttpUtility.UrlDecode(x.Groups["value"].Value));
    }

    /// <summary>
    /// Convert unix time stamp to date time
    /// </summary>
    /// <param name="unixTimeStamp"></param>
    /// <returns></returns>
    public DateTime UnixTimeStampToDateTime(double unixTimeStamp)
    {
      DateTime dtRetVal = new DateTime
      (1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
      // Seconds are counted from the UTC epoch and the result has Kind Utc: 86400 gives one day
      // after the epoch, and negative values land before it.
      dtRetVal = dtRetVal.AddSeconds(unixTimeStamp);
      return dtRetVal;
    }
    #endregion

  }
}
