using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Adapters;
using FenveTro.MVVM.Models.MyProgram;

namespace FenveTro.Android
{
    /// <summary>
    /// A list whose rows can be dragged to a new place: pressing a row picks it up, moving over
    /// other rows swaps it past each of them in turn through the adapter
    /// (IDraggableListAdapter.SwapItems), and lifting the finger drops it. A week's workouts are
    /// re-sorted by day after each swap, so one is swapped once, onto the row it is dropped on,
    /// and takes that row's day. Taps still raise ItemClick.
    /// </summary>
    public class DraggableListView : ListView
    {
        private int draggedPosition = -1;

        public DraggableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (Adapter is not IDraggableListAdapter adapter)
                return false;
            var position = PointToPosition((int)e.GetX(), (int)e.GetY());
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    draggedPosition = position;
                    break;
                case MotionEventActions.Move when draggedPosition >= 0 && position >= 0 && !IsWeek(adapter):
                    // One row at a time, as the finger passes each row on its way.
                    while (draggedPosition != position)
                    {
                        var next = draggedPosition + (position > draggedPosition ? 1 : -1);
                        adapter.SwapItems(draggedPosition, next);
                        draggedPosition = next;
                    }
                    break;
                case MotionEventActions.Up:
                    if (draggedPosition >= 0 && position >= 0 && position != draggedPosition && IsWeek(adapter))
                        adapter.SwapItems(draggedPosition, position);
                    draggedPosition = -1;
                    break;
                case MotionEventActions.Cancel:
                    draggedPosition = -1;
                    break;
            }
            return true;
        }

        private static bool IsWeek(IDraggableListAdapter adapter) => adapter is DraggableListAdapter { Items: IEnumerable<UserProgramVideos> };
    }
}
