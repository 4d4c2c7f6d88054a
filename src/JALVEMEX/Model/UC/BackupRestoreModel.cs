/*
 * Builds the three cards shown for driver backup, driver restore and system restore point. Each
 * card is an AppFeatureModel filled with localized text, an image name, a zero item count and a
 * count color. The constructor calls one builder per card in a fixed order. Each builder catches
 * and logs its own exception, so a failure leaves only that card's property null while the other
 * cards are still built. The last-backup and date strings start null and notify bindings whenever
 * they are set.
 */
using System;
using JALVEMEX.Model.Common;
using JALVEMEX.ViewModel.Utils;
using System.Windows;
using BrileDor.Base;
using JALVEMEX.Views.FRMS;

namespace JALVEMEX.Model.UC
{
    public class BackupRestoreModel : BaseNotifyViewModel
    {
        public BackupRestoreModel()
        {
            try {

                // Because each builder swallows its own errors, the outer catch only sees
                // exceptions raised outside them.
                Create_BackupFeature();
                Create_DriverRestoreFeature();
                Create_SystemrestoreFeature();

            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("BackupRestoreModel", ex);
            }
        }
        private string _LastBackup;
        public string LastBackup
        {
            get { return _LastBackup; }
            set { _LastBackup = value;OnPropertyChanged("LastBackup");}
        }

        private string _BackupDate;
        public string BackupDate
        {
            get { return _BackupDate; }
            set { _BackupDate = value; OnPropertyChanged("BackupDate"); }
        }

        private string _LastSystemRestoeBackup;
        public string LastSystemRestoreBackup
        {
            get { return _LastSystemRestoeBackup; }
            set { _LastSystemRestoeBackup = value; OnPropertyChanged("LastSystemRestoreBackup"); }
        }

        private string _SystemRestoreBackupDate;
        public string SystemRestoreBackupDate
        {
            get { return _SystemRestoreBackupDate; }
            set { _SystemRestoreBackupDate = value; OnPropertyChanged("SystemRestoreBackupDate"); }
        }

        AppFeatureModel _oBackupDrivers;
        /// <summary>
        /// The feature properties raise no change notification, so replacing a card after a view
        /// has bound to it does not refresh that view. The builders assign them only during
        /// construction.
        /// </summary>
        public AppFeatureModel oBackupDrivers
        {
            get { return _oBackupDrivers; }
            set { _oBackupDrivers = value; }
        }

        AppFeatureModel _oDriverRestore;
        public AppFeatureModel oDriverRestore
        {
            get { return _oDriverRestore; }
            set { _oDriverRestore = value; }
        }

        AppFeatureModel _oSystemRestorePoint;
        public AppFeatureModel oSystemRestorePoint
        {
            get { return _oSystemRestorePoint; }
            set { _oSystemRestorePoint = value; }
        }

        private void Create_BackupFeature()
        {
            try {
                // Each call creates a new model, so rerunning the builder replaces the card rather
                // than updating it in place.
                oBackupDrivers = new AppFeatureModel();
                oBackupDrivers.Heading = StringLoader.GetString("I_BACKUP");
                oBackupDrivers.ResourceImage = "drivers.backup.png";
                // The count is held as text, starting at "0".
                oBackupDrivers.ItemCount = "0";
                // The count color depends on IsAppEsteemFlow: true picks
                // MainWindow.UC_GRID_NOTISTATUSCOUNTCOLOR and false picks
                // AGV_GRID_NOTISTATUSCOUNTCOLOR, which cUIConverters then turns into a brush.
                oBackupDrivers.ItemCountColor = cUIConverters.ToSolidColorBrush(GlobalObjects.IsAppEsteemFlow() ? MainWindow.UC_GRID_NOTISTATUSCOUNTCOLOR : MainWindow.AGV_GRID_NOTISTATUSCOUNTCOLOR);
                oBackupDrivers.ItemText = StringLoader.GetString("I_DRIVERS");
                // I_PROGRESS_TITLE is a format template whose {0} receives the fixed value 25, not
                // any live progress.
                oBackupDrivers.ScanStatus = string.Format(StringLoader.GetString("I_PROGRESS_TITLE"), 25);
                oBackupDrivers.Title = StringLoader.GetString("I_BACKUP_DRIVERS");
                oBackupDrivers.Description = StringLoader.GetString("I_BACKUPDRIVERS_DESC");
                // The card starts with no scan running.
                oBackupDrivers.IsScanRunning = false;
                oBackupDrivers.ButtonContent = StringLoader.GetString("I_BACKUP");
                oBackupDrivers.ButtonCommandParam = "";

            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("..OజRྔளFᗹfD꽠춟墕붋0롦", ex);
            }
        }


        /// <summary>
        /// Follows the same steps as Create_BackupFeature but uses the restore keys and image, and
        /// labels its button with I_CUSTOMIZE_RESTORE instead of the heading text.
        /// </summary>
        private void Create_DriverRestoreFeature()
        {
            try {
                oDriverRestore = new AppFeatureModel();
                oDriverRestore.Heading = StringLoader.GetString("I_RESTORE");
                oDriverRestore.ResourceImage = "driver.restore.png";
                oDriverRestore.ItemCount = "0";
                oDriverRestore.ItemCountColor = cUIConverters.ToSolidColorBrush(GlobalObjects.IsAppEsteemFlow() ? MainWindow.UC_GRID_NOTISTATUSCOUNTCOLOR : MainWindow.AGV_GRID_NOTISTATUSCOUNTCOLOR);
                oDriverRestore.ItemText = StringLoader.GetString("I_DRIVERS");
                oDriverRestore.ScanStatus = string.Format(StringLoader.GetString("I_PROGRESS_TITLE"), 25);
                oDriverRestore.Title = StringLoader.GetString("I_RESTORE_DRIVERS");
                oDriverRestore.Description = StringLoader.GetString("I_RESTOREDRIVERS_DESC");
                oDriverRestore.IsScanRunning = false;
                oDriverRestore.ButtonContent = StringLoader.GetString("I_CUSTOMIZE_RESTORE");
                oDriverRestore.ButtonCommandParam = "";

            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("Create_DriverRestoreFeature", ex);
            }
        }


         /// <summary>
         /// Same pattern for the restore point card: the item text uses I_DEFAULTS and the button
         /// uses I_CREATE.
         /// </summary>
         private void Create_SystemrestoreFeature()
         {
            try {
                oSystemRestorePoint = new AppFeatureModel();
                oSystemRestorePoint.Heading = StringLoader.GetString("I_SYSTEM_RESTORE");
                oSystemRestorePoint.ResourceImage = "system.restore.png";
                oSystemRestorePoint.ItemCount = "0";
                oSystemRestorePoint.ItemCountColor = cUIConverters.ToSolidColorBrush(GlobalObjects.IsAppEsteemFlow() ? MainWindow.UC_GRID_NOTISTATUSCOUNTCOLOR : MainWindow.AGV_GRID_NOTISTATUSCOUNTCOLOR);
                oSystemRestorePoint.ItemText = StringLoader.GetString("I_DEFAULTS");
                // The string "25" formats the same as the integer 25 used by the other two cards,
                // since both render as 25.
                oSystemRestorePoint.ScanStatus = string.Format(StringLoader.GetString("I_PROGRESS_TITLE"), "25");
                oSystemRestorePoint.Title = StringLoader.GetString("I_SYSTEM_RESTOREPOINT");
                oSystemRestorePoint.Description = StringLoader.GetString("I_SYSTEMRESTORE_DESC");
                oSystemRestorePoint.IsScanRunning = false;
                oSystemRestorePoint.ButtonContent = StringLoader.GetString("I_CREATE");
                oSystemRestorePoint.ButtonCommandParam = "";

            } catch (Exception ex) {
                GlobalObjects.AppLogger.LogException("Create_SystemrestoreFeature", ex);
            }
        }
    }
}
