// Stand-in for Mono.Android's Android.Views input types (MotionEvent, KeyEvent, their action enums, Keycode) and
// GestureDetector: touch and key events the host can raise.
using System;
using Android.Runtime;

namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;

        public MotionEvent(MotionEventActions action, float x = 0, float y = 0)
        {
            Action = action;
            this.x = x;
            this.y = y;
        }

        public MotionEventActions Action { get; }

        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;

        public int PointerCount => 1;

        public float RawX => x;

        public float RawY => y;

        public float GetX() => x;

        public float GetY() => y;

        public float GetX(int pointerIndex) => x;

        public float GetY(int pointerIndex) => y;

        public int GetPointerId(int pointerIndex) => 0;
    }

    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        PointerDown = 5,
        PointerUp = 6,
        Mask = 255,
        PointerIdShift = 8,
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }

        public Keycode KeyCode { get; }
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    public enum Keycode
    {
        Back = 4,
        DpadUp = 19,
        DpadDown = 20,
        DpadLeft = 21,
        DpadRight = 22,
        DpadCenter = 23,
        Enter = 66,
    }

    /// <summary>Turns touches into gestures; the host raises no gestures, so it never calls the listener.</summary>
    public class GestureDetector : Java.Lang.Object
    {
        public GestureDetector(Android.Content.Context context, IOnGestureListener listener)
        {
        }

        public bool OnTouchEvent(MotionEvent e) => false;

        public interface IOnGestureListener : IJavaObject
        {
            bool OnDown(MotionEvent e);

            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);

            void OnLongPress(MotionEvent e);

            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);

            void OnShowPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);
        }
    }
}
