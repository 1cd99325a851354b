using System.Collections.Generic;
using System.IO;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Helpers;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The downloads page of the settings: the limit downloads may take (at first all the free
    /// space), what they take now, the downloaded videos, and clearing them all. The screen's
    /// buttons use BaseViewModel's Show*Commands.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>The downloaded workout and TV videos, as LoadDownloads read them.</summary>
        public List<DownloadedContent> Downloads { get; private set; } = new List<DownloadedContent>();

        /// <summary>Bytes the downloads take, as LoadDownloads measured them.</summary>
        public long CurrentUsage { get; private set; }

        /// <summary>The most bytes downloads may take; the stored DownloadLimit row, made from the free space when there is none.</summary>
        public long Limit
        {
            get
            {
                var limit = DBService.GetItem<DownloadLimit>();
                if (limit == null)
                {
                    limit = new DownloadLimit { Limit = new DriveInfo(Path.GetFullPath(SessionContext.DownloadedContentBasePath ?? ".")).AvailableFreeSpace };
                    DBService.InsertUpdateItem(limit);
                }
                return limit.Limit;
            }
            set
            {
                var limit = DBService.GetItem<DownloadLimit>() ?? new DownloadLimit();
                limit.Limit = value;
                DBService.InsertUpdateItem(limit);
                RaisePropertyChanged();
            }
        }

        /// <summary>Reads Downloads and CurrentUsage from the database and the files.</summary>
        public void LoadDownloads()
        {
            Downloads = DBService.GetItems<DownloadedContent>();
            CurrentUsage = DownloadHelper.GetCurrentStorageUsage(DBService);
            RaisePropertyChanged(nameof(Downloads));
            RaisePropertyChanged(nameof(CurrentUsage));
        }

        /// <summary>
        /// Forgets every download (workout, TV and nutrition rows and their tags) and deletes the
        /// files in SessionContext.DownloadedContentBasePath, except those ending in "sql" (a
        /// database may share the folder). The limit stays.
        /// </summary>
        public void ClearDownloads()
        {
            DBService.DeleteItems<DownloadedContent>();
            DBService.DeleteItems<NutritionDownloadedContent>();
            DBService.DeleteItems<DownloadedTag>();
            var folder = SessionContext.DownloadedContentBasePath;
            if (folder != null && Directory.Exists(folder))
                foreach (var file in Directory.GetFiles(folder))
                    if (!file.EndsWith("sql"))
                        File.Delete(file);
            LoadDownloads();
        }
    }
}
