using System;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace JALVEMEX.Support.OpenFileDialogUni
{
    /// <summary>
    /// Used exactly like the built-in Windows FileOpenDialog, except that it supports
    /// much longer strings and international (i.e. Chinese, Japanese, Hindi) characters.
    /// </summary>
    internal class FolderOpenDialog
    {
        /// <summary>A FileOpenDialog (NOT FOLDER) --used internally</summary>
        private OpenFileDialog _fileOpenDialog = new OpenFileDialog();

        /// <summary>Internal OpenFileDialog. For properties see MSDN OpenFileDialog.</summary>
        public OpenFileDialog DialogInternal
        {
            get { return _fileOpenDialog; }
            set { _fileOpenDialog = value; }
        }

        /// <summary>
        /// Shows the OpenFileExplorer for FOLDERS ONLY. All other parameters are ignored.
        /// This method is overloaded; calls ShowDialog(IWin32Window)
        /// </summary>
        /// <returns>User choice on Dialog</returns>
        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>
        /// Shows the OpenFileExplorer for nodes only. All other parameters are ignored.
        /// </summary>
        /// <returns>User choice on Dialog</returns>
        public DialogResult ShowDialog(IWin32Window window)
        {
            // Reset restores the dialog's defaults; the FileName set through Path is kept so the
            // block below can read it.
            string fileName = _fileOpenDialog.FileName;
            _fileOpenDialog.Reset();
            _fileOpenDialog.FileName = fileName;

            // With name validation and the file-exists check off, the dialog accepts the
            // placeholder name below, letting the user confirm a folder instead of a file.
            _fileOpenDialog.ValidateNames = false;
            _fileOpenDialog.CheckFileExists = false;
            _fileOpenDialog.CheckPathExists = true;
            // Falls back to the Windows system folder when no usable FileName is found.
            _fileOpenDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);

            try
            {
                // A directory is used as the start folder directly; any other value uses its
                // parent directory. Exceptions from malformed paths leave the system folder in
                // place.
                if (_fileOpenDialog.FileName != null && _fileOpenDialog.FileName != "")
                {
                    if (Directory.Exists(_fileOpenDialog.FileName))
                    {
                        _fileOpenDialog.InitialDirectory = _fileOpenDialog.FileName;
                    }
                    else
                    { _fileOpenDialog.InitialDirectory = System.IO.Path.GetDirectoryName(_fileOpenDialog.FileName); }
                }
            }
            catch (Exception)
            {
            }

            _fileOpenDialog.FileName = "Select Folder"; //user can't type invalid characters here, so invalid folder can't be chosen

            return (window == null) ?
                _fileOpenDialog.ShowDialog() :
                _fileOpenDialog.ShowDialog(window);
        }

        /// <summary>
        /// Stores the path that the user selects OR sets the path that will be displayed when the Dialog is opened.
        /// </summary>
        public string Path
        {
            get
            {
                try
                {
                    // A result ending in the placeholder, or naming a nonexistent file that is not
                    // a directory, is reduced to its parent. For example, C:\Data\Select Folder
                    // yields C:\Data.
                    if (_fileOpenDialog.FileName != null && (_fileOpenDialog.FileName.EndsWith("\\Select Folder") || !File.Exists(_fileOpenDialog.FileName)))
                    {
                        if (!Directory.Exists(_fileOpenDialog.FileName))
                        {
                            return System.IO.Path.GetDirectoryName(_fileOpenDialog.FileName);
                        }
                    }
                }
                catch (Exception)
                {
                    // If the path cannot be parsed, the raw FileName is returned.
                    return _fileOpenDialog.FileName;
                }

                return _fileOpenDialog.FileName;
            }
            set
            {
                // Null and empty values are ignored, so the previous FileName stays.
                if (value != null && value != "")
                {
                    _fileOpenDialog.FileName = value;
                }
            }
        }

        /// <summary>
        /// Joins selected names that exist as files, each followed by a tab; returns null when
        /// fewer than two names are selected.
        /// </summary>
        public string Paths
        {
            get
            {
                if (_fileOpenDialog.FileNames != null
                    && _fileOpenDialog.FileNames.Length > 1)
                {
                    StringBuilder _sValue = new StringBuilder();
                    foreach (string s in _fileOpenDialog.FileNames)
                    {
                        try
                        {
                            if (File.Exists(s))
                            {
                                _sValue.Append(s + "\t");
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                    return _sValue.ToString();
                }

                return null;
            }
        }
    }
}
