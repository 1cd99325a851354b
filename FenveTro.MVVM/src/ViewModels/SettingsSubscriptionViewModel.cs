namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The tier list reached from the subscription screen (SettingsSubscriptionView); the view works
    /// through BaseViewModel's tier, receipt and legal-text members.
    /// </summary>
    public class SettingsSubscriptionViewModel : BaseViewModel
    {
    }
}
