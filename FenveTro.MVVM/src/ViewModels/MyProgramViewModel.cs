using System.Threading.Tasks;
using FenveTro.MVVM.Models.MyProgram;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>My program: the user's program week by week, opening a week's editor and the program selection.</summary>
    public class MyProgramViewModel : BaseViewModel
    {
        private UserProgramModel userProgramModel;

        public UserProgramModel UserProgramModel
        {
            get => userProgramModel;
            set => SetProperty(ref userProgramModel, value);
        }

        /// <summary>Loads the user's program into UserProgramModel; on failure HasException is set and the program stays as it was.</summary>
        public async Task GetMyProgramAsync()
        {
            HasException = false;
            SessionContext.StatusCode = 200;
            var program = await Task.Run(GetUserProgram);
            if (program != null)
                UserProgramModel = program;
        }

        /// <summary>Opens the week editor (WorkoutsWeekPopupViewModel) on the week; parameter { id = weekId }.</summary>
        public void OpenPopup(int weekId)
        {
            NavigationService.Navigate<WorkoutsWeekPopupViewModel, object>(new { id = weekId });
        }

        /// <summary>Opens the program selection; parameter { FromDashboard = false }.</summary>
        public void ShowProgramSelection()
        {
            NavigationService.Navigate<ProgramSelectionViewModel, object>(new { FromDashboard = false });
        }
    }
}
