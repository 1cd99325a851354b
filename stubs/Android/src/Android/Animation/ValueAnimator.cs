// Stand-in for Mono.Android's Android.Animation.ValueAnimator and ObjectAnimator: animated values. A started animator
// jumps to its end value: one Update with the last value, then AnimationEnd, on the UI thread's next turn.
using System;

namespace Android.Animation
{
    public class ValueAnimator : Java.Lang.Object
    {
        internal object[] values;

        public Java.Lang.Object AnimatedValue { get; private set; }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public event EventHandler AnimationEnd;

        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { values = Array.ConvertAll(values, v => (object)v) };

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { values = Array.ConvertAll(values, v => (object)v) };

        public Java.Lang.Object GetAnimatedValue(string propertyName) => AnimatedValue;

        /// <summary>
        /// The duration is ignored here, unlike Android, which spreads the animation over it.
        /// </summary>
        public ValueAnimator SetDuration(long duration) => this;

        public void Start() => Android.OS.Looper.MainLooper.Enqueue(() =>
        {
            AnimatedValue = Java.Lang.Object.FromObject(values[values.Length - 1]);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        });

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }
    }

    public sealed class ObjectAnimator : ValueAnimator
    {
        /// <summary>
        /// Target and property name are ignored here, while Android writes the animated value to
        /// that property of the target.
        /// </summary>
        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) =>
            new ObjectAnimator { values = Array.ConvertAll(values, v => (object)v) };
    }
}
