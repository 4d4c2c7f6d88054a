/*
 * Gathers the files of a drive, grouped by folder, through a cMFTFileScanner and turns the file
 * names into full paths. FindAllAllFiles creates a fresh scanner in FS for each call, lets it fill
 * a dictionary passed by ref, and clears FS in its finally block. StopSearch therefore has an
 * effect only while a scan is running, by setting that scanner's stop flag. GetDrivesList and
 * FindAllSpecificFiles return new empty lists. On an exception, each method writes the message to
 * Trace and returns whatever it had built so far.
 */
using System;
using System.Security;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using BrileDor.Utility;
using System.Diagnostics.Eventing.Reader;
using System.Security.Principal;

namespace BrileDor.MFT
{
    public class cMFTUtils
    {
        internal List<string> GetDrivesList(DriveInfo drive)
        {
            List<string> list = null;
            try
            {
                list = new List<string>();
                return list;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return list;
            }
            finally
            {
                // The return value is already evaluated here, so clearing the local does not empty
                // the list the caller receives.
                list = null;
                MemoryManagement.FlushMemory();
            }
        }

        internal List<string> FindAllSpecificFiles(DriveInfo drive, string[] query)
        {
            List<string> list = null;
            try
            {
                list = new List<string>();
                return list;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return list;
            }
            finally
            {
                list = null;
                MemoryManagement.FlushMemory();
            }
        }

        internal Dictionary<string, List<string>> FindAllAllFiles(DriveInfo drive, string[] query)
        {
            Dictionary<string, List<string>> dictionary = null;
            try
            {
                dictionary = new Dictionary<string, List<string>>();
                this.FS = new cMFTFileScanner();
                // The scanner starts at the drive root name, for example "C:\", and the query
                // array is not passed on.
                this.FS.FindAllFiles(drive.Name, ref dictionary);
                return dictionary;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return dictionary;
            }
            finally
            {
                dictionary = null;
                // Dropping the scanner here means a later StopSearch call finds no scan to stop.
                this.FS = null;
                MemoryManagement.FlushMemory();
            }
        }

        /// <summary>
        /// Reads every folder of the drive from the master file table and returns, per lower-cased
        /// folder path, the full paths of the files directly in it.
        /// </summary>
        internal Dictionary<string, List<string>> ReadEntriesFromFileSystem(DriveInfo drive, string[] query)
        {
            Dictionary<string, List<string>> dicEntries = null;
            try
            {
                dicEntries = new Dictionary<string, List<string>>();
                foreach (KeyValuePair<string, List<string>> kvFolder in FindAllAllFiles(drive, query))
                {
                    // Each name is joined to its folder key, so key "c:\docs" with "a.txt" gives
                    // "c:\docs\a.txt".
                    dicEntries[kvFolder.Key] = kvFolder.Value.ConvertAll(sFileName => Path.Combine(kvFolder.Key, sFileName));
                }
                return dicEntries;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return dicEntries;
            }
        }

        internal void StopSearch()
        {
            try
            {
                if (this.FS != null)
                {
                    this.FS.bStopScan = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Holds the scanner of the scan in progress, and is null otherwise.
        /// </summary>
        internal cMFTFileScanner FS;
    }
}
