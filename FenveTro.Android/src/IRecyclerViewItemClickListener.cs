/*
 * Callback receiving row clicks, tagged with the adapter that sent them.
 */
using FenveTro.MVVM.Enums;

namespace FenveTro.Android
{
    public interface IRecyclerViewItemClickListener
    {
        void OnItemClick(AdapterTypes adapterType, int position);
    }
}
