namespace FenveTro.MVVM.Models.Nutrition;

public interface IViewMoreMenuTableViewItems
{
    /// <summary>
    /// Only Ordinal is settable. Image and item names are fixed for each item.
    /// </summary>
    int Ordinal { get; set; }

    string ImageName { get; }

    string ItemName { get; }

    // No other parameters requested except model
    void DoAction(object model = null);
}
