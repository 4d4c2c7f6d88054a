/*
 * Enumerates the driver operations and the stages an install passes through.
 */
namespace BrileDor.DriverEngine
{
    public enum OPERATION_TYPE
    {
        BACKUP,
        RESTORE,
        INSTALL,
        ROLLBACK,
        UNINSTALL
    }

    /// <summary>
    /// Stages are numbered implicitly from 0 in declaration order: CONNECT_TO_SERVER is 0 and
    /// FINISHED is 19. Inserting a stage renumbers every later one.
    /// </summary>
    public enum INSTALL_STAGES
    {
        CONNECT_TO_SERVER,
        DOWNLOADING,
        DOWNLOAD_SUCCESS,
        DOWNLOAD_FAILURE,
        ALREADY_DOWNLOADED,
        BACKUP_STARTED,
        BACKUP_PROGRESS,
        BACKUP_SUCCESS,
        BACKUP_FAILURE,
        BACKUP_FINISHED,
        CREATING_SYSTEM_RESTORE_POINT,
        FAILED_SYSTEM_RESTORE_POINT,
        CREATED_SYSTEM_RESTORE_POINT,
        INTEGRITY_CHECK_STARTED,
        INTEGRITY_CHECK_FINISHED,
        INSTALLING,
        INSTALL_SUCCESS,
        INSTALL_FAILURE,
        CLEANING,
        FINISHED
    }
}
