using System;
using Android.Text.Style;

namespace FenveTro.Android.Support
{
    /// <summary>A link span in a text that runs the given action when tapped.</summary>
    public class CustomClickableSpan : ClickableSpan
    {
        private readonly Action onClick;

        public CustomClickableSpan(Action onClick)
        {
            this.onClick = onClick;
        }

        public override void OnClick(global::Android.Views.View widget) => onClick?.Invoke();
    }
}
