/*
 * Builds a lowercase map from directory path to file names for an NTFS volume by reading its file
 * records through a raw volume handle, without walking folders. FindAllFiles opens the volume with
 * OpenHandle, allocates one 64 KB unmanaged buffer and calls DeviceIoControl repeatedly. Each
 * reply starts with an 8-byte continuation value, which is fed back as the next start reference,
 * and is followed by variable-length records that are decoded into FileMFT entries keyed by
 * reference number. A second pass walks each entry's parent chain to build full paths and fills
 * the caller's dictionary. The handle and buffer live in instance fields, so each instance runs
 * one scan at a time; CloseHandleAndDLL releases both, and bStopScan can end any loop early.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using BrileDor.Base;
using System.Collections.Generic;

namespace BrileDor.MFT
{
    public class cMFTFileScanner
    {
        #region Delegates

        public delegate void FileFound_Delegate(string sFileName, long lSize);
        public delegate void IsMatch_Delegate(string sFileName, Microsoft.VisualBasic.FileAttribute eAttributes, ref bool bIsMatch);
        public delegate void Progress_Delegate(string sMessage);
        #endregion


        /// <summary>
        /// Volume handle from OpenHandle; after closing it is set to -1, not zero.
        /// </summary>
        private IntPtr m_hVolume;
        /// <summary>
        /// Unmanaged reply buffer. A non-zero value marks a scan in progress on this instance and
        /// makes FindAllFiles return at once.
        /// </summary>
        private IntPtr m_pInputData;
        /// <summary>
        /// Size in bytes of m_pInputData, passed to DeviceIoControl as the output capacity.
        /// </summary>
        private int m_DataSize;
        private string m_sDrive;

        /// <summary>
        /// Opens the volume device for a drive such as "C:" as \\.\C:, asking for read access
        /// (int.MinValue is the GENERIC_READ bit), read/write sharing (3) and the open-existing
        /// disposition (3). A CreateFile failure comes back as its invalid handle value (-1), not
        /// as an exception.
        /// </summary>
        private IntPtr OpenHandle(string b)
        {
            IntPtr hVolume = IntPtr.Zero;
            try
            {
                m_sDrive = b;
                hVolume = CreateFile(@"\\.\" + b, int.MinValue, 3, IntPtr.Zero, 3, 0, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MFT_File_Scanner:OpenHandle", ex);
            }
            return hVolume;
        }

        /// <summary>
        /// Releases the volume handle and frees the reply buffer. Resetting m_pInputData to zero
        /// lets a later FindAllFiles on this instance run.
        /// </summary>
        private void CloseHandleAndDLL()
        {
            try
            {
                if (m_hVolume != IntPtr.Zero)
                {
                    CloseHandle(m_hVolume);
                    m_hVolume = new IntPtr(-1);
                }

                if (m_pInputData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(m_pInputData);
                    m_pInputData = IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MFT_File_Scanner:CloseHandleAndDLL", ex);
            }
        }

        /// <summary>
        /// Find all files on NTFS drives instantly.
        /// </summary>
        public void FindAllFiles(string sDriveLetter, ref Dictionary<string, List<string>> dicFiles)
        {
            Dictionary<long, FileMFT> lstFileInfos = null;
            // Set only after this call allocates the buffer, so the finally block never frees a
            // buffer that belongs to a scan already running on this instance.
            bool bOwnsScan = false;
            try
            {
                StartingPointerStruct sFileMftReference = new StartingPointerStruct();
                MFT_ENUM_DATA_V0 usnRecord = new MFT_ENUM_DATA_V0();
                int cbOutBuffer = 0;
                int nBytesRead = 0;
                bool bIsFile, bIsSystem;
                bIsFile = bIsSystem = false;

                lstFileInfos = new Dictionary<long, FileMFT>();

                if (m_pInputData != IntPtr.Zero)
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("MFT_File_Scanner:FindAllFiles:Invalid drive");
                    return;
                }

                bOwnsScan = true;
                m_DataSize = 0x10000;
                m_pInputData = Marshal.AllocHGlobal(m_DataSize);
                // A trailing backslash is dropped, so "C:\" becomes "C:"; the device path and the
                // built paths both expect this form.
                sDriveLetter = sDriveLetter.TrimEnd(new char[] { '\\' });
                m_hVolume = OpenHandle(sDriveLetter);
                // -1 is the value CreateFile returns on failure.
                if (m_hVolume == new IntPtr(-1))
                {
                    GlobalObjects.AppLogger.WriteLogVerbose("MFT_File_Scanner:FindAllFiles:Invalid drive");
                    CloseHandleAndDLL();
                    return;
                }

                // Starts at reference 0 with the widest USN range (0 to long.MaxValue), so no
                // record is filtered out by USN.
                sFileMftReference.StartFileReferenceNumber = 0L;
                sFileMftReference.LowUsn = 0L;
                sFileMftReference.HighUsn = 9223372036854775807L;
                do
                {
                    // The outer loop ends when a stop is requested or the call fails, which
                    // includes having no more records to return.
                    if (bStopScan || DeviceIoControl(m_hVolume, 590003, ref sFileMftReference, Marshal.SizeOf(sFileMftReference), m_pInputData, m_DataSize, ref cbOutBuffer, IntPtr.Zero) == false)
                    {
                        break;
                    }
                    
                    nBytesRead = cbOutBuffer;
                    // The first 8 bytes of the reply are the next start reference, and the records
                    // follow. Example: a 296-byte reply holding three 96-byte records leaves
                    // cbOutBuffer at 8 after the third record, which ends the inner loop.
                    IntPtr ptr = new IntPtr(m_pInputData.ToInt64() + 8);
                    while (cbOutBuffer > 8)
                    {
                        try
                        {
                            if (bStopScan)
                                break;

                            usnRecord = (MFT_ENUM_DATA_V0)Marshal.PtrToStructure(ptr, usnRecord.GetType());
                            // FileNameOffset counts from the start of the record, and
                            // FileNameLength is in bytes, so it is halved to get the number of
                            // UTF-16 characters.
                            string sFileName = Marshal.PtrToStringUni(new IntPtr(ptr.ToInt64() + usnRecord.FileNameOffset), usnRecord.FileNameLength / 2);
                            bIsFile = !((usnRecord.FileAttributes & Microsoft.VisualBasic.FileAttribute.Directory) == Microsoft.VisualBasic.FileAttribute.Directory);
                            // Only files can be flagged as system; directories always get false.
                            bIsSystem = (bIsFile) ? ((usnRecord.FileAttributes & Microsoft.VisualBasic.FileAttribute.System) == Microsoft.VisualBasic.FileAttribute.System) : false;
                            // Add throws on a repeated reference number. The catch below then logs
                            // it and abandons the rest of this reply's records.
                            lstFileInfos.Add(usnRecord.FileReferenceNumber, new FileMFT(usnRecord.FileReferenceNumber, usnRecord.ParentFileReferenceNumber, sFileName, bIsFile, bIsSystem));
                            ptr = new IntPtr(ptr.ToInt64() + usnRecord.RecordLength);
                            cbOutBuffer -= usnRecord.RecordLength;
                        }
                        catch (Exception ex)
                        {
                            GlobalObjects.AppLogger.LogException("MFT_File_Scanner:FindAllFiles:Process Files", ex);
                            break;
                        }
                    }
                    // Feeds the continuation value back in, so the next call resumes after the
                    // last returned record.
                    sFileMftReference.StartFileReferenceNumber = Marshal.ReadInt64(m_pInputData, 0);
                } while (nBytesRead > 8);

                // The second pass runs after every record is in the map, so parent lookups work
                // whatever the enumeration order.
                foreach (var item in lstFileInfos.Values)
                {
                    try
                    {
                        if (bStopScan)
                            break;

                        if (item.bIsFile)
                        {
                            string path = item.FileName;
                            FileMFT file = item;
                            // Walks up the parents and prepends each name, until a parent number
                            // is missing from the map (TryGetValue then sets file to null).
                            while (lstFileInfos.TryGetValue(file.parentMftNumber, out file))
                            {
                                path = file.FileName + "\\" + path;
                            }

                            // Example: "a.txt" under "Docs" gives "c:\docs\a.txt" and the
                            // directory key "c:\docs". A file directly under the root gives "c:",
                            // which the next check turns into "c:\".
                            path = (sDriveLetter + @"\" + path).ToLower();
                            string directoryName = path.Substring(0, path.LastIndexOf(@"\"));
                            if (directoryName.EndsWith(":"))
                            {
                                directoryName = directoryName + "\\";
                            }

                            // System files are left out of the listing. Names are stored lowercase
                            // under the lowercase directory key, and an existing key's list is
                            // appended to.
                            if (!item.bIsSystemFile)
                            {
                                if (dicFiles.ContainsKey(directoryName))
                                {
                                    dicFiles[directoryName].Add(item.FileName.ToLower());
                                }
                                else
                                {
                                    dicFiles.Add(directoryName, new List<string> { item.FileName.ToLower() });
                                }
                            }
                        }
                        else
                        {
                            // Directories get a key with an empty list, so empty folders still
                            // appear; a key that already exists keeps its files.
                            string directoryName = item.FileName;
                            FileMFT file = item;
                            while (lstFileInfos.TryGetValue(file.parentMftNumber, out file))
                            {
                                directoryName = file.FileName + "\\" + directoryName;
                            }

                            directoryName = (sDriveLetter + @"\" + directoryName).ToLower();
                            if (directoryName.EndsWith(":"))
                            {
                                directoryName = directoryName + "\\";
                            }

                            if (!dicFiles.ContainsKey(directoryName))
                            {
                                dicFiles.Add(directoryName, new List<string>());
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // A failure on one entry is logged, and the remaining entries are still
                        // processed.
                        GlobalObjects.AppLogger.LogException("MFT_File_Scanner:FindAllFiles:Create Path", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("MFT_File_Scanner:FindAllFiles", ex);
            }
            finally
            {
                lstFileInfos = null;
                // Frees the handle and buffer only if this call took ownership of the buffer.
                if (bOwnsScan)
                    CloseHandleAndDLL();
            }
        }

        /// <summary>
        /// Checked between DeviceIoControl calls, between records and between path entries. Setting
        /// it true ends the scan early, and the entries already added stay in the caller's
        /// dictionary.
        /// </summary>
        internal bool bStopScan = false;

        /// <summary>
        /// One decoded record; parentMftNumber points to the parent's mftNumber key, so full paths
        /// can be rebuilt.
        /// </summary>
        private class FileMFT
        {
            public long mftNumber;
            public long parentMftNumber;
            public string FileName;
            public bool bIsFile;
            public bool bIsSystemFile;

            public FileMFT(long mftNumber, long parentMftNumber, string fileName, bool isFile, bool isSystemFile)
            {
                this.mftNumber = mftNumber;
                this.parentMftNumber = parentMftNumber;
                this.FileName = fileName;
                this.bIsFile = isFile;
                this.bIsSystemFile = isSystemFile;
            }
        }

        [return: MarshalAs(UnmanagedType.Bool)]
        [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
        private static extern bool DeviceIoControl(IntPtr hDevice, int dwIoControlCode, ref StartingPointerStruct InBuffer, int nInBufferSize, IntPtr OutBuffer, int nOutBufferSize, ref int pBytesReturned, IntPtr pOverlapped);

        [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr CreateFile(string lpFileName, int dwDesiredAccess, int dwShareMode, IntPtr securityAttrs, int dwCreationDisposition, int dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
        private static extern int CloseHandle(IntPtr hHandle);

        [DllImport("ntdll.dll", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
        private static extern int NtCreateFile(ref IntPtr hOut, int aa, ref OBJECTATTRIBUTES attrs, ref IO_STATUS_BLOCK ioStatus, int par0, int sharing, int disposition, int opts, int par1, int pEa, int len);

        [DllImport("ntdll.dll", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
        private static extern int NtQueryInformationFile(IntPtr hFile, ref IO_STATUS_BLOCK ioStatus, IntPtr pCreateInfo, int len, int how);

        /// <summary>
        /// Input to DeviceIoControl: the reference to resume from and the USN range to include.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct StartingPointerStruct
        {
            public long StartFileReferenceNumber;
            public long LowUsn;
            public long HighUsn;
        }

        /// <summary>
        /// Sequential layout matching the fixed header of each returned record. RecordLength, which
        /// includes the name that follows the header, gives the offset to the next record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MFT_ENUM_DATA_V0
        {
            public int RecordLength;
            public short MajorVersion;
            public short MinorVersion;
            public long FileReferenceNumber;
            public long ParentFileReferenceNumber;
            public long Usn;
            public long TimeStamp;
            public int Reason;
            public int SourceInfo;
            public int SecurityId;
            public Microsoft.VisualBasic.FileAttribute FileAttributes;
            public short FileNameLength;
            public short FileNameOffset;
        }

        private struct OBJECTATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public int Attributes;
            public int SecurityDescriptor;
            public int SecurityQualityOfService;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct IO_STATUS_BLOCK
        {
            public int Status;
            public int Information;
        }
        [StructLayout(LayoutKind.Sequential)]
        private struct UNICODE_STRING
        {
            public short Length;
            public short MaximumLength;
            public IntPtr Buffer;
        }
    }
}
