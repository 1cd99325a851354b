namespace FenveTro.MVVM.Models
{
    /// <summary>A store product offered for purchase.</summary>
    public class FetchedProduct
    {
    }
}
