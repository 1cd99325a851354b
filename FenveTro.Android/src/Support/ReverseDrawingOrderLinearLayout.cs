/*
 * A LinearLayout that draws its children in reverse order, so the first child is painted last and
 * appears on top of any overlapping siblings.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace FenveTro.Android.Support
{
    public class ReverseDrawingOrderLinearLayout : LinearLayout
    {
        protected ReverseDrawingOrderLinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // Every constructor turns on ChildrenDrawingOrderEnabled; without it the framework
            // ignores GetChildDrawingOrder.
            ChildrenDrawingOrderEnabled = true;
        }

        public ReverseDrawingOrderLinearLayout(Context context) : base(context)
        {
            ChildrenDrawingOrderEnabled = true;
        }

        public ReverseDrawingOrderLinearLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ChildrenDrawingOrderEnabled = true;
        }

        public ReverseDrawingOrderLinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            ChildrenDrawingOrderEnabled = true;
        }

        public ReverseDrawingOrderLinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            ChildrenDrawingOrderEnabled = true;
        }

        protected override int GetChildDrawingOrder(int childCount, int drawingPosition)
        {
            // Maps each drawing step to a child index: with 3 children, steps 0, 1 and 2 draw
            // children 2, 1 and 0.
            return childCount - drawingPosition - 1;
        }
    }
}
