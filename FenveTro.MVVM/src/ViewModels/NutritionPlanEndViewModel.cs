namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Shown when the user's plan is completed; ShowNutritionPlanSelectionCommand lets the user
    /// choose the next one.
    /// </summary>
    public class NutritionPlanEndViewModel : NutritionBaseViewModel
    {
        public string EatingPlanName => SessionContext.UserCurrentNutritionPlan?.EatingPlanName;
    }
}
