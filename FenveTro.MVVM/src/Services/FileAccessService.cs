/*
 * Resolves where a named database file lives and manages a single backup copy of it.
 * GetDatabasePath is the shared resolver: it starts from the user's documents folder, swaps in a
 * sibling Library/Databases folder on iOS, and creates that folder on demand. The backup, restore
 * and delete-backup methods all pair that path with a same-named file in a sibling Library/Backups
 * folder. Each of these three logs any file-system exception as a warning instead of letting it
 * escape.
 */
using System;
using System.IO;
using FenveTro.MVVM.Helpers;
using Microsoft.Maui.Devices;

namespace FenveTro.MVVM.Services;
public class FileAccessService : IFileAccessService
{
    //**********************************************************************
    public string GetRootDirectory()
    {
        return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    }

    //**********************************************************************
    public string GetDatabasePath(string dbName)
    {
        string path;

        path = GetRootDirectory();
        // On iOS the documents folder is swapped for its sibling Library/Databases folder, so the
        // database never sits in the documents folder there.
        if (DeviceInfo.Platform == DevicePlatform.iOS)
        { path = System.IO.Path.Combine(path, "..", "Library", "Databases"); }
        if (!Directory.Exists(path))
        { Directory.CreateDirectory(path); }

        // A null name returns just the folder path, already created.
        if (dbName != null)
        { path = System.IO.Path.Combine(path, dbName); }
        return path;
    }

    //**********************************************************************
    public bool CheckDatabaseExist(string dbName)
    {
        string destinationPath;

        destinationPath = GetDatabasePath(dbName);
        if (!File.Exists(destinationPath))
        {
            // The stream that File.Create returns is disposed straight away, so the new empty file
            // is not left open. False means the file had to be created here.
            File.Create(destinationPath).Dispose();
            return false;
        }
        return true;
    }

    //**********************************************************************
    public bool BackupDatabase(string dbName)
    {
        string source;
        string folder;
        string destination;
        try
        {
            source = GetDatabasePath(dbName);
            // This backup folder is used on every platform, not only on iOS.
            folder = System.IO.Path.Combine(GetRootDirectory(), "..", "Library", "Backups");
            destination = System.IO.Path.Combine(folder, dbName);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // File.Copy without overwrite throws if the target exists, so any old backup is
            // deleted first.
            if (File.Exists(destination))
            {
                File.Delete(destination);
            }
            if (File.Exists(source))
            {
                File.Copy(source, destination);
            }
            // Also reached when no source file exists and nothing was copied. A null name makes
            // Path.Combine throw, which ends in false.
            return true;
        }
        catch (Exception ex)
        {
            Logger.Report(ex, severity: LoggerSeverity.Warning);
        }

        return false;
    }

    //**********************************************************************
    public void RestoreDatabase(string dbName)
    {
        try
        {
            string source = GetDatabasePath(dbName);
            string backupFolder = System.IO.Path.Combine(GetRootDirectory(), "..", "Library", "Backups");
            string destination = System.IO.Path.Combine(backupFolder, dbName);

            // Same reason as in the backup: the live file must be gone before the copy. With no
            // backup present, the live file is still deleted.
            if (File.Exists(source))
            {
                File.Delete(source);
            }
            if (File.Exists(destination))
            {
                File.Copy(destination, source);
            }
        }
        catch (Exception ex)
        {
            Logger.Report(ex, severity: LoggerSeverity.Warning);
        }
    }

    //**********************************************************************
    public void DeleteBackupDatabase(string dbName)
    {
        try
        {
            string folder;
            string destination;

            folder = System.IO.Path.Combine(GetRootDirectory(), "..", "Library", "Backups");
            destination = System.IO.Path.Combine(folder, dbName);
            if (File.Exists(destination))
            {
                File.Delete(destination);
            }
        }
        catch (Exception ex)
        {
            Logger.Report(ex, severity: LoggerSeverity.Warning);
        }
    }
}
