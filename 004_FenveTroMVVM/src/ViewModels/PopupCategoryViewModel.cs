namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Reorders and switches the categories of a list, opened with CategoryNavigation.</summary>
    public class PopupCategoryViewModel : BaseViewModel
    {
    }
}
