namespace FenveTro.MVVM.Model
{
    /// <summary>The store a product list is asked for (GetProductList's platform).</summary>
    public enum SubscriptionPlatform
    {
        Android = 2
    }
}
