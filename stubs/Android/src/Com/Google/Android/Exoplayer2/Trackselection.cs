// Stand-in for ExoPlayer 2's track selection (Com.Google.Android.Exoplayer2.Trackselection): nothing is decoded, so
// no tracks are ever mapped (CurrentMappedTrackInfo stays null).
using Android.Content;
using Com.Google.Android.Exoplayer2.Source;

namespace Com.Google.Android.Exoplayer2.Trackselection
{
    public interface IExoTrackSelectionFactory : global::Android.Runtime.IJavaObject
    {
    }

    public sealed class AdaptiveTrackSelection : Java.Lang.Object
    {
        public sealed class Factory : Java.Lang.Object, IExoTrackSelectionFactory
        {
        }
    }

    public abstract class MappingTrackSelector : Java.Lang.Object
    {
        /// <summary>The tracks of the current media per renderer; null while none are known.</summary>
        public MappedTrackInfo CurrentMappedTrackInfo => null;

        public sealed class MappedTrackInfo : Java.Lang.Object
        {
            MappedTrackInfo()
            {
            }

            public int RendererCount => 0;

            public TrackGroupArray GetTrackGroups(int rendererIndex) => new TrackGroupArray();
        }
    }

    public sealed class DefaultTrackSelector : MappingTrackSelector
    {
        public DefaultTrackSelector(Context context, IExoTrackSelectionFactory trackSelectionFactory)
        {
        }

        public void SetParameters(ParametersBuilder parametersBuilder)
        {
        }

        public sealed class ParametersBuilder : Java.Lang.Object
        {
            public ParametersBuilder(Context context)
            {
            }
        }
    }

    public sealed class TrackSelectionArray : Java.Lang.Object
    {
    }

    public sealed class TrackSelectionParameters : Java.Lang.Object
    {
    }
}
