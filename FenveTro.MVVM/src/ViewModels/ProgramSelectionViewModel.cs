using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using FenveTro.MVVM.Helpers;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Choose or change the workout program: the programs (the user program's UpdatablePrograms,
    /// filtered by category into Programs), the user's current program and week, and the change.
    /// A program's SelectCommand / PlayVideoCommand publish OpenDialogMessage / OpenVideoMessage.
    /// </summary>
    public class ProgramSelectionViewModel : BaseViewModel
    {
        private List<DefaultWorkoutProgramModel> allPrograms = new List<DefaultWorkoutProgramModel>();
        private List<long> categoryFilter = new List<long>();
        private List<CategoryModel> programCategories = new List<CategoryModel>();
        private ObservableCollection<DefaultWorkoutProgramModel> programs = new ObservableCollection<DefaultWorkoutProgramModel>();

        /// <summary>Opened from the dashboard (navigation parameter FromDashboard): the change goes through UpdateProgramForSignupAsync.</summary>
        public bool IsFromDashboard { get; set; }

        /// <summary>True: the chosen program starts at week 1 this week; false: it goes on at the current week number.</summary>
        public bool Restart { get; set; } = true;

        public DefaultWorkoutProgramModel SelectedProgram { get; set; }

        /// <summary>The user's current program, its current week ("WEEK n") and fitness level, as GetProgramList found them.</summary>
        public int ProgramId { get; private set; }
        public string CurrentWeekName { get; private set; }
        public bool IsWeekOne { get; private set; }
        public int UserFitnessLevelDifficulty { get; private set; }

        public List<CategoryModel> ProgramCategories
        {
            get => programCategories;
            set => SetProperty(ref programCategories, value);
        }

        /// <summary>The programs in the chosen categories (all of them when none is chosen).</summary>
        public ObservableCollection<DefaultWorkoutProgramModel> Programs
        {
            get => programs;
            set => SetProperty(ref programs, value);
        }

        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            IsFromDashboard = dictionaryParams.TryGetValue("FromDashboard", out var value) && bool.TryParse(value, out var fromDashboard) && fromDashboard;
        }

        /// <summary>Loads ProgramCategories (blocks); clears HasException first and sets it on failure.</summary>
        public void GetProgramCategories()
        {
            HasException = false;
            SessionContext.StatusCode = 200;
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var response = client.Client.GetAsync("api/programs/getprogramcategories").Result;
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        SessionContext.StatusCode = (int)response.StatusCode;
                        throw new InvalidOperationException(response.StatusCode.ToString());
                    }
                    ProgramCategories = JsonBaseConverter.DeserializeObject<List<CategoryModel>>(response.Content.ReadAsStringAsync().Result);
                }
            }
            catch (Exception ex)
            {
                HasException = true;
                Logger.Report(ex, null, LoggerSeverity.Warning);
            }
        }

        /// <summary>Loads the programs and the user's current program (blocks); sets HasException on failure without clearing it.</summary>
        public void GetProgramList()
        {
            var program = GetUserProgram();
            if (program == null)
                return;
            allPrograms = program.UpdatablePrograms ?? new List<DefaultWorkoutProgramModel>();
            ProgramId = program.ProgramDetails?.ProgramId ?? 0;
            var currentWeek = program.ProgramDetails?.UserProgramWeeks?.FirstOrDefault(x => x.IsCurrent);
            CurrentWeekName = currentWeek?.WeekAsString;
            IsWeekOne = currentWeek == null || currentWeek.WeekNumber == 1;
            UserFitnessLevelDifficulty = program.UserFitnessLevelDifficulty;
            FilterProgramsByCategories(categoryFilter);
        }

        /// <summary>Shows in Programs the programs of any of the categories; all programs for none.</summary>
        public void FilterProgramsByCategories(List<long> categoryIds)
        {
            categoryFilter = categoryIds?.ToList() ?? new List<long>();
            Programs = new ObservableCollection<DefaultWorkoutProgramModel>(categoryFilter.Count == 0 ? allPrograms
                : allPrograms.Where(x => x.CategoryIds != null && x.CategoryIds.Any(categoryFilter.Contains)));
        }

        /// <summary>Puts the user on SelectedProgram, restarting or not as Restart says; HasException on failure.</summary>
        public async Task UpdateProgramAsync()
        {
            HasException = false;
            await Task.Run(() => ChangeProgram(SelectedProgram?.Id ?? 0, Restart));
        }

        /// <summary>Puts the user who came from the dashboard on SelectedProgram from week 1; HasException on failure.</summary>
        public async Task UpdateProgramForSignupAsync()
        {
            HasException = false;
            await Task.Run(() => ChangeProgram(SelectedProgram?.Id ?? 0, true));
        }
    }
}
