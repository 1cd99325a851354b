namespace FenveTro.MVVM.Models
{
    /// <summary>Response of api/usermanagement/GetUserSubscriptionInfo.</summary>
    public class SubscriptionResult
    {
    }
}
