namespace FenveTro.MVVM.ViewModels
{
    /// <summary>Base of the nutrition view models.</summary>
    public class NutritionBaseViewModel : BaseViewModel
    {
    }
}
