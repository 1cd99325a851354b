using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Reorders and switches the categories of a list, opened with CategoryNavigation: Categories
    /// are its STags in Ordinal order and UserTagOrderFor the list's kind. The screen's adapter
    /// changes the categories' Ordinal and IsActive in place; DoSave stores them for the user and
    /// ResetTagOrder goes back to the default order.
    /// </summary>
    public class PopupCategoryViewModel : BaseViewModel
    {
        public List<TagResult> Categories { get; private set; }

        public UserTagOrderFor UserTagOrderFor { get; private set; }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            try
            {
                HasException = false;
                UserTagOrderFor = (UserTagOrderFor)int.Parse(dictionaryParams["UserTagOrderFor"]);
                Categories = JsonBaseConverter.DeserializeObject<List<TagResult>>(dictionaryParams["STags"]).OrderBy(t => t.Ordinal).ToList();
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, severity: LoggerSeverity.Warning);
            }
        }

        /// <summary>Stores the categories' order and switches for the user; blocks until the service answers.</summary>
        public void DoSave()
        {
            var tags = Categories.Select(t => new { t.Id, t.Name, t.Ordinal, t.IsActive });
            Send("api/videos/savetagorder?userTagOrderFor=" + (int)UserTagOrderFor, tags).Wait();
        }

        /// <summary>Drops the user's order of the given list kind, so its default order applies again.</summary>
        public Task ResetTagOrder(int userTagOrderFor)
        {
            return Send("api/videos/resettagorder?userTagOrderFor=" + userTagOrderFor, null);
        }

        private async Task Send(string url, object body)
        {
            HasException = false;
            var (status, _) = await CallService(HttpMethod.Post, url, body);
            HasException = status != 200;
        }
    }
}
