// Stand-in for OxyPlot.Xamarin.Android's PlotView: a view that shows a PlotModel of the served OxyPlot.Core. Nothing
// is drawn; invalidating the plot updates the model as a render would.
using Android.Content;
using Android.Util;
using Android.Views;

namespace OxyPlot.Xamarin.Android
{
    public class PlotView : View
    {
        public PlotView(Context context) : base(context)
        {
        }

        public PlotView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public PlotModel Model { get; set; }

        public void InvalidatePlot(bool updateData = true) => ((IPlotModel)Model)?.Update(updateData);
    }
}

namespace OxyPlot.Xamarin.Android.Controls
{
    /// <summary>Names the namespace, which FenveTro.Android imports without using a type of it.</summary>
    internal static class NamespaceMarker
    {
    }
}
