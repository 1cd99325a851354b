using System;
using Android.Graphics;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace FenveTro.Android.Bindings
{
    /// <summary>"ShowMe": true shows the view, false removes it from the layout.</summary>
    public class ViewScalingCustomBinding : MvxConvertingTargetBinding<View, bool>
    {
        public ViewScalingCustomBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, bool value)
        {
            target.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
        }
    }

    /// <summary>"BgColor": the background colour, as "#rrggbb" or "#aarrggbb".</summary>
    public class BackgroundColorCustomBinding : MvxConvertingTargetBinding<View, string>
    {
        public BackgroundColorCustomBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, string value)
        {
            if (!string.IsNullOrEmpty(value))
                target.SetBackgroundColor(Color.ParseColor(value));
        }
    }

    /// <summary>A binding that gives the view a square size in dp (the base of the resize bindings).</summary>
    public abstract class SizeCustomBinding : MvxConvertingTargetBinding<View, int>
    {
        protected SizeCustomBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, int value)
        {
            var pixels = (int)(value * target.Resources.DisplayMetrics.Density);
            target.LayoutParameters.Width = pixels;
            target.LayoutParameters.Height = pixels;
            target.RequestLayout();
        }
    }

    /// <summary>"ScaleMe": the view's size in dp.</summary>
    public class ViewSizingCustomBinding : SizeCustomBinding
    {
        public ViewSizingCustomBinding(View target) : base(target)
        {
        }
    }

    /// <summary>"ImageResize": an image's size in dp.</summary>
    public class ImageResizeCustomBinding : SizeCustomBinding
    {
        public ImageResizeCustomBinding(View target) : base(target)
        {
        }
    }

    /// <summary>"InAppImageResize": a store item's image size in dp.</summary>
    public class InAppImageResizeCustomBinding : SizeCustomBinding
    {
        public InAppImageResizeCustomBinding(View target) : base(target)
        {
        }
    }

    /// <summary>"ProfResize": the profile picture's size in dp.</summary>
    public class ProfResizeCustomBinding : SizeCustomBinding
    {
        public ProfResizeCustomBinding(View target) : base(target)
        {
        }
    }

    /// <summary>"PrizeResize": a prize image's size in dp.</summary>
    public class PrizeResizeCustomBinding : SizeCustomBinding
    {
        public PrizeResizeCustomBinding(View target) : base(target)
        {
        }
    }

    /// <summary>"PrizeDetailResize": the prize detail image's size in dp.</summary>
    public class PrizeDetailResizeCustomBinding : SizeCustomBinding
    {
        public PrizeDetailResizeCustomBinding(View target) : base(target)
        {
        }
    }

    /// <summary>"CustomFont": the typeface of a text view from the font file in the assets.</summary>
    public class FontCustomBinding : MvxConvertingTargetBinding<View, string>
    {
        public FontCustomBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, string value)
        {
            if (target is TextView text && !string.IsNullOrEmpty(value))
                text.SetTypeface(Typeface.CreateFromAsset(target.Context.Assets, value), TypefaceStyle.Normal);
        }
    }

    /// <summary>"CustomStateFont": a selected text view (true) in the black typeface, else the regular one.</summary>
    public class StateFontCustomBinding : MvxConvertingTargetBinding<View, bool>
    {
        public StateFontCustomBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, bool value)
        {
            if (target is TextView text)
                text.SetTypeface(value ? Session.FontAvenirBlack : Session.FontAvenirRegular, TypefaceStyle.Normal);
        }
    }

    /// <summary>"OtherCustomFont": a text view in the DIN typeface, bold when true.</summary>
    public class FontDincCustomBinding : MvxConvertingTargetBinding<View, bool>
    {
        public FontDincCustomBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, bool value)
        {
            if (target is TextView text)
                text.SetTypeface(value ? Session.FontDincBold : Session.FontDDin, TypefaceStyle.Normal);
        }
    }

    /// <summary>"ByteArrayToBitmap": an image view shows the picture in the bytes (nothing for none).</summary>
    public class ByteArrayToBitmapCustomBinding : MvxConvertingTargetBinding<View, byte[]>
    {
        public ByteArrayToBitmapCustomBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, byte[] value)
        {
            if (target is ImageView image)
                image.SetImageBitmap(value == null || value.Length == 0 ? null : BitmapFactory.DecodeByteArray(value, 0, value.Length));
        }
    }

    /// <summary>"FocusChange": true gives the view the focus, false takes it away; the view's focus goes back.</summary>
    public class FocusChangeBinding : MvxConvertingTargetBinding<View, bool>
    {
        public FocusChangeBinding(View target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        public override void SubscribeToEvents()
        {
            Target.FocusChange += OnFocusChange;
        }

        protected override void SetValueImpl(View target, bool value)
        {
            if (value)
                target.RequestFocus();
            else
                target.ClearFocus();
        }

        private void OnFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            FireValueChanged(e.HasFocus);
        }
    }

    /// <summary>"TextUnderline": a text view shows the text underlined.</summary>
    public class TextUnderlineBinding : MvxConvertingTargetBinding<View, string>
    {
        public TextUnderlineBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, string value)
        {
            if (target is TextView text)
            {
                text.PaintFlags |= PaintFlags.UnderlineText;
                text.Text = value;
            }
        }
    }

    /// <summary>"EatingPlanBackground": the background drawable (a resource id) of an eating plan's cell.</summary>
    public class EatingPlanBackgroundBinding : MvxConvertingTargetBinding<View, int>
    {
        public EatingPlanBackgroundBinding(View target) : base(target)
        {
        }

        protected override void SetValueImpl(View target, int value)
        {
            target.SetBackgroundResource(value);
        }
    }
}
