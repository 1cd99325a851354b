/*
 * Provides the cast helper for video playback. Its factory builds a CastHelperAndroid, stores the
 * cast button, listener, content URI and title data on it, and installs an error handler. The base
 * members are virtual. They log, track OnRemoteMedia and return a disconnected state or -1
 * positions. On TV devices the cast button is hidden and the helper is returned before any wiring,
 * so its listener, URI and titles stay unset. Release clears the listener, so a callback has to be
 * captured beforehand, as the error handler does.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Widget;
using AndroidX.MediaRouter.App;
using Com.Google.Android.Exoplayer2.UI;
using FenveTro.MVVM;
using Microsoft.Maui.Devices;
using Java.Lang;
using FenveTro.MVVM.Database;
using MvvmCross;

namespace FenveTro.Android.Support
{
    public class CastHelper : Java.Lang.Object
    {
        protected Activity activity;
        protected ICastHelperStateListener castHelperStateListener;
        protected MediaRouteButton mediaRouteButtonAndroidX;
        protected string _contentUri;
        protected string title;
        protected string formattedTitle;
        protected string metadataImageUrl;

        public bool OnRemoteMedia { get; protected set; }
        public CastState CastState { get; protected set; }
        public CastPlayerState CastPlayerState { get; protected set; }
        public Action<System.Exception> onExceptionThrown;

        public static CastHelper GetInstance(Activity activity,
                                             MediaRouteButton mediaRouteButtonAndroidX,
                                             PlayerView playerView,
                                             ViewGroup mediaControllerLayout,
                                             ViewGroup videoLayout,
                                             string uri,
                                             string title,
                                             string formattedTitle,
                                             string metadataImageUrl)
        {
            CastHelper castHelper = null;

            castHelper = new CastHelperAndroid(activity);
            if (DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                mediaRouteButtonAndroidX.Visibility = ViewStates.Gone;
                return castHelper;
            }
            // The activity must implement ICastHelperStateListener; otherwise this cast throws and
            // no helper is returned.
            castHelper.castHelperStateListener = (ICastHelperStateListener)activity;
            castHelper.mediaRouteButtonAndroidX = mediaRouteButtonAndroidX;
            castHelper._contentUri = uri;
            castHelper.title = title;
            castHelper.formattedTitle = formattedTitle;
            castHelper.metadataImageUrl = metadataImageUrl;
            // CastPlayerState starts as Idle only on this path; the TV path leaves it at its
            // default.
            castHelper.CastPlayerState = CastPlayerState.Idle;

            // On any cast error the helper is released before the listener is told. Release nulls
            // the field, so the listener is kept in a local first and still receives OnCastStopped.
            castHelper.onExceptionThrown = (e) =>
            {
                PopupHelper.ShowToast(activity, "There is a network error. Please try casting again.", ToastLength.Long);
                var stateListener = castHelper.castHelperStateListener;
                castHelper.Release();
                stateListener?.OnCastStopped(false);
            };

            // Called last, so the button setup sees every field set above and runs the override
            // when the instance provides one.
            castHelper.SetupMediaRouteButton();

            return castHelper;
        }

        public virtual void StopDiscovery()
        {
            System.Console.WriteLine("CastHelper: StopDiscovery()");
        }

        /// <summary>
        /// The base Play only marks the helper as being on remote media; Stop and Release clear
        /// that flag.
        /// </summary>
        public virtual void Play()
        {
            OnRemoteMedia = true;
            System.Console.WriteLine("CastHelper: Play()");
        }

        public virtual void SeekTo(long position)
        {
            System.Console.WriteLine("CastHelper: SeekTo(" + position + ")");
        }

        public virtual void Pause()
        {
            System.Console.WriteLine("CastHelper: Pause()");
        }

        public virtual void Stop()
        {
            OnRemoteMedia = false;
            System.Console.WriteLine("CastHelper: Stop()");
        }

        /// <summary>
        /// Base defaults: the state is always Disconnected, and the position and length below are
        /// -1.
        /// </summary>
        public virtual CastState GetCurrentCastState()
        {
            return CastState.Disconnected;
        }

        public virtual long GetRemotePlayerCurrentPosition()
        {
            return -1;
        }

        public virtual long GetRemotePlayerTotalLength()
        {
            return -1;
        }

        public virtual void SetupMediaRouteButton()
        {
            System.Console.WriteLine("CastHelper: SetupMediaRouteButton()");
        }

        /// <summary>
        /// Dropping the listener here means no further state callbacks reach the activity through
        /// this field.
        /// </summary>
        public virtual void Release()
        {
            castHelperStateListener = null;
            OnRemoteMedia = false;

            System.Console.WriteLine("CastHelper: Release()");
        }
    }
}
