namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Choosing a program, opened with FromDashboard (and ProgramId, WeekId from the change-program screen).</summary>
    public class ProgramSelectionViewModel : BaseViewModel
    {
    }
}
