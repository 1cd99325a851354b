// Stand-in for Mono.Android's Android.Widget.ProgressBar, SeekBar and NumberPicker: views holding a value in a
// range. Changing SeekBar.Progress raises ProgressChanged; the host can set a value as a user would.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ProgressBar : View
    {
        int progress;

        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int Max { get; set; } = 100;

        public int Min { get; set; }

        public int Progress
        {
            get => progress;
            set => SetProgress(value, false);
        }

        public bool Indeterminate { get; set; }

        /// <summary>Sets the progress (clamped to Min..Max); fromUser tells listeners a user moved it.</summary>
        internal void SetProgress(int value, bool fromUser)
        {
            value = Math.Clamp(value, Min, Math.Max(Min, Max));
            if (value == progress)
                return;
            progress = value;
            OnProgressChanged(fromUser);
        }

        private protected virtual void OnProgressChanged(bool fromUser)
        {
        }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context)
        {
        }

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;

        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        /// <summary>A user drags the thumb to a value: start, change, stop.</summary>
        public void Drag(int value)
        {
            StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
            SetProgress(value, true);
            StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
        }

        private protected override void OnProgressChanged(bool fromUser) =>
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, fromUser));

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; }

            public int Progress { get; }

            public bool FromUser { get; }
        }

        public class StartTrackingTouchEventArgs : EventArgs
        {
            public StartTrackingTouchEventArgs(SeekBar seekBar)
            {
                SeekBar = seekBar;
            }

            public SeekBar SeekBar { get; }
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
            public StopTrackingTouchEventArgs(SeekBar seekBar)
            {
                SeekBar = seekBar;
            }

            public SeekBar SeekBar { get; }
        }
    }

    public class NumberPicker : LinearLayout
    {
        int value;

        public NumberPicker(Context context) : base(context)
        {
        }

        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public bool WrapSelectorWheel { get; set; }

        /// <summary>The labels shown for MinValue..MaxValue (null: the numbers).</summary>
        public string[] DisplayedValues { get; private set; }

        public int Value
        {
            get => value;
            set
            {
                int old = this.value;
                this.value = Math.Clamp(value, MinValue, Math.Max(MinValue, MaxValue));
                if (old != this.value)
                    ValueChanged?.Invoke(this, new ValueChangeEventArgs(this, old, this.value));
            }
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        public void SetDisplayedValues(string[] displayedValues) => DisplayedValues = displayedValues;

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(NumberPicker picker, int oldVal, int newVal)
            {
                Picker = picker;
                OldVal = oldVal;
                NewVal = newVal;
            }

            public NumberPicker Picker { get; }

            public int OldVal { get; }

            public int NewVal { get; }
        }
    }
}
