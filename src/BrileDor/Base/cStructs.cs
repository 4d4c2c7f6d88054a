using System;
using System.IO;
using BrileDor.Base.SecScanner;

namespace BrileDor.Base
{
    /// <summary>
    /// Data holders of the file system scanner: the loaded definitions together with the
    /// common folders they are looked for in.
    /// </summary>
    public class cStructs
    {
        /// <summary>
        /// What a file system scan matches against: the definitions and the common folders.
        /// </summary>
        public class cSecurityData
        {
            public ScanDefinition ScanDefinitions { get; set; }
            public cCommonDirs sCommonDirs { get; set; }

            public cSecurityData()
            {
                ScanDefinitions = new ScanDefinition();
                sCommonDirs = new cCommonDirs();
            }
        }

        /// <summary>
        /// The common folders of the current user and of the system, read once when created.
        /// </summary>
        public class cCommonDirs
        {
            public string StartupPath { get; set; }
            public string InitPath { get; set; }
            public string Cookies { get; set; }
            public string Startup { get; set; }
            public string AppData { get; set; }
            public string DeskTop { get; set; }
            public string CommonDesktop { get; set; }
            public string Downloads { get; set; }
            public string Fonts { get; set; }
            public string Support_software { get; set; }
            public string Recentfile { get; set; }
            public string Movies { get; set; }
            public string Gallery { get; set; }
            public string Microsoft { get; set; }
            public string Videos { get; set; }
            public string Music { get; set; }
            public string Temp { get; set; }
            public string ProgramFiles { get; set; }
            public string UserRoot { get; set; }
            public string SysWOW64 { get; set; }
            public string System { get; set; }

            public cCommonDirs()
            {
                try
                {
                    StartupPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup);
                    InitPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                    Cookies = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
                    Startup = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
                    AppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    DeskTop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                    CommonDesktop = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
                    Downloads = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                    Fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
                    Support_software = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    Recentfile = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
                    Movies = Environment.GetFolderPath(Environment.SpecialFolder.CommonVideos);
                    Gallery = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    Microsoft = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft");
                    Videos = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                    Music = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                    Temp = Path.GetTempPath();
                    ProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    UserRoot = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    SysWOW64 = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
                    System = Environment.GetFolderPath(Environment.SpecialFolder.System);
                }
                catch (Exception ex)
                {
                    GlobalObjects.AppLogger.LogException("cCommonDirs()", ex);
                }
            }
        }
    }
}
