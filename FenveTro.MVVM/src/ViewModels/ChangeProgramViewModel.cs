using System.Threading.Tasks;
using FenveTro.MVVM.Models;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The finished program (ProgramCompletionData, which the dashboard left in
    /// SessionContext.ProgramComletionData) and the change to the next one. The navigation
    /// parameter says whether the screen was opened from the dashboard.
    /// </summary>
    public class ChangeProgramViewModel : BaseViewModel, IMvxViewModel<bool>
    {
        public bool IsFromDashboard { get; set; }

        public ProgramCompletionInfo ProgramCompletionData { get; set; }

        /// <summary>The program to go on with; 0 keeps the current one (SecurityContext.ProgramId).</summary>
        public int NextProgramId { get; set; }

        /// <summary>True: the next program starts at week 1 this week; false: it goes on at the current week number.</summary>
        public bool Restart { get; set; } = true;

        public void Prepare(bool isFromDashboard)
        {
            IsFromDashboard = isFromDashboard;
            ProgramCompletionData = SessionContext.ProgramComletionData;
        }

        /// <summary>Puts the user on NextProgramId; HasException on failure.</summary>
        public async Task UpdateProgram()
        {
            HasException = false;
            await Task.Run(() => ChangeProgram(NextProgramId != 0 ? NextProgramId : SecurityContext.ProgramId, Restart));
        }
    }
}
