/*
 * File access contract: the root directory, a named database's path and existence, and backing up,
 * restoring or deleting its backup.
 */
namespace FenveTro.MVVM.Services
{
    public interface IFileAccessService
    {
        string GetRootDirectory();
        string GetDatabasePath(string dbName);
        bool CheckDatabaseExist(string dbName);
        bool BackupDatabase(string dbName);
        void RestoreDatabase(string dbName);
        void DeleteBackupDatabase(string dbName);
    }
}
