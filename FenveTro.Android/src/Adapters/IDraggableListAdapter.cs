/*
 * Contract for adapters that track a moving cell and swap items.
 */
namespace FenveTro.Android.Adapters
{
    public interface IDraggableListAdapter
    {
        int mMobileCellPosition { get; set; }
        void SwapItems(int from, int to);
    }
}
