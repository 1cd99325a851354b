// Stand-in for Mono.Android's Android.Views.Animations (Animation, RotateAnimation, AnimationUtils, Transformation,
// interpolators): view animations. Nothing moves here: a started animation applies its end state and ends at once,
// raising AnimationStart and AnimationEnd on the UI thread's next turn.
using System;
using Android.Content;

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }

        public bool FillAfter { get; set; }

        public bool FillBefore { get; set; }

        public bool FillEnabled { get; set; }

        public IInterpolator Interpolator { get; set; }

        public event EventHandler<AnimationStartEventArgs> AnimationStart;

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        /// <summary>
        /// Leaves Interpolator as it was; Android loads the resource and sets it.
        /// </summary>
        public void SetInterpolator(Context context, int resID)
        {
        }

        /// <summary>
        /// Android's base Animation returns true here.
        /// </summary>
        public virtual bool WillChangeBounds() => false;

        public void Start() => Run();

        protected virtual void ApplyTransformation(float interpolatedTime, Transformation t)
        {
        }

        /// <summary>Starts and ends the animation on the UI thread's next turn.</summary>
        internal void Run() => Android.OS.Looper.MainLooper.Enqueue(() =>
        {
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            ApplyTransformation(1, new Transformation());
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        });

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation)
            {
                Animation = animation;
            }

            public Animation Animation { get; }
        }
    }

    public class RotateAnimation : Animation
    {
        /// <summary>
        /// The arguments are dropped, so nothing rotates; Android rotates by them about the pivot.
        /// </summary>
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
        {
        }
    }

    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1,
        RelativeToParent = 2,
    }

    public sealed class Transformation : Java.Lang.Object
    {
    }

    public interface IInterpolator : Android.Runtime.IJavaObject
    {
    }

    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator
    {
    }

    public static class AnimationUtils
    {
        /// <summary>
        /// Ignores id; Android inflates that resource and throws if it is missing.
        /// </summary>
        public static Animation LoadAnimation(Context context, int id) => new Animation();
    }
}
