/*
 * Keeps app-wide typefaces, decoded bitmaps, drawable IDs, the screen size class and navigation
 * flags in static properties, so every screen reads one shared copy, and builds the Uri values the
 * app opens. Each Setup method takes a Context to reach Resources or Assets. Every Setup method
 * except SetupDashboardImages fills its group only while a marker property is still null, so
 * repeat calls cost nothing after the first. SetupVideoDetailsImages picks its drawables by
 * ScreenLayout, which the splash screen sets just before it calls SetupFonts.
 */
using Newtonsoft.Json;
using FenveTro.MVVM;
using FenveTro.MVVM.Models;
using FenveTro.Android.Views;
using Android.Content;
using AndroidGraphics = Android.Graphics;
using AndroidNet = Android.Net;
using AndroidWidget = Android.Widget;
using System;

namespace FenveTro.Android
{
	public static class Session
	{
		/// <summary>
		/// Every typeface starts null and is filled by SetupFonts from a file in the app's assets
		/// folder, so code that reads one before SetupFonts has run gets null.
		/// </summary>
		public static AndroidGraphics.Typeface FontDcc { get; set; }
		public static AndroidGraphics.Typeface FontDDin { get; set; }
		public static AndroidGraphics.Typeface FontDincBold { get; set; }
		public static AndroidGraphics.Typeface FontAvenirRegular { get; set; }
		public static AndroidGraphics.Typeface FontAvenirItalic { get; set; }
		public static AndroidGraphics.Typeface FontAvenirBlack { get; set; }
		public static AndroidGraphics.Typeface FontAvenirNextLTPro { get; set; }
		public static AndroidGraphics.Typeface FontDaniel { get; set; }
		public static AndroidGraphics.Typeface FontPaintedLady { get; set; }
		public static TimeZoneInfo AppTimeZone { get; set; }
		public static global::Android.OS.Handler FullScreenMessageHandler { get; set; }

		/// <summary>
		/// Each bitmap stays null until the Setup method for its screen decodes it. Those methods
		/// test one member of a group as the marker for the whole group, so assigning a marker from
		/// elsewhere would stop the rest of its group from loading.
		/// </summary>
		public static AndroidGraphics.Bitmap OrangeLine { get; set; }
		public static AndroidGraphics.Bitmap GreyLargeLocked { get; set; }
		public static AndroidGraphics.Bitmap GreyLarge { get; set; }
		public static AndroidGraphics.Bitmap BlueLargeLocked { get; set; }
		public static AndroidGraphics.Bitmap BlueLarge { get; set; }
		public static AndroidGraphics.Bitmap GreyHeader { get; set; }
		public static AndroidGraphics.Bitmap GreyDark { get; set; }
		public static AndroidGraphics.Bitmap MsgBg { get; set; }
		public static AndroidGraphics.Bitmap SelectToPair { get; set; }
		public static AndroidGraphics.Bitmap SeeAll { get; set; }
		public static AndroidGraphics.Bitmap CollapsedSeeAll { get; set; }
		public static AndroidGraphics.Bitmap HeartRateDetected { get; set; }
		public static AndroidGraphics.Bitmap PurchaseHrm { get; set; }
		public static AndroidGraphics.Bitmap NoHrm { get; set; }
		public static AndroidGraphics.Bitmap HrDetected { get; set; }
		public static AndroidGraphics.Bitmap ScanningEllipse { get; set; }
		public static AndroidGraphics.Bitmap BigHeart { get; set; }
		public static AndroidGraphics.Bitmap CircleHeart { get; set; }
		public static AndroidGraphics.Bitmap SmallHeart { get; set; }
		/// <summary>
		/// Decoded by whichever of SetupVideoDetailsImages or SetupVideosImages runs first. Both
		/// test it apart from their own group, so it is loaded once either way.
		/// </summary>
		public static AndroidGraphics.Bitmap LockedImage { get; set; }
		public static AndroidGraphics.Bitmap LoadingImage { get; set; }
		public static AndroidGraphics.Bitmap Polaroid { get; set; }
		public static AndroidGraphics.Bitmap GreyTransparent { get; set; }
		public static AndroidGraphics.Bitmap Diamond1Large { get; set; }
		public static AndroidGraphics.Bitmap Diamond2Large { get; set; }
		public static AndroidGraphics.Bitmap Diamond3Large { get; set; }
		public static AndroidGraphics.Bitmap Diamond4Large { get; set; }
		public static AndroidGraphics.Bitmap Diamond5Large { get; set; }
		public static AndroidGraphics.Bitmap Diamond1Small { get; set; }
		public static AndroidGraphics.Bitmap Diamond2Small { get; set; }
		public static AndroidGraphics.Bitmap Diamond3Small { get; set; }
		public static AndroidGraphics.Bitmap Diamond4Small { get; set; }
		public static AndroidGraphics.Bitmap Diamond5Small { get; set; }
		public static AndroidGraphics.Bitmap Favorite { get; set; }
		public static AndroidGraphics.Bitmap NotFavorite { get; set; }
		/// <summary>
		/// Like and Unlike hold drawable resource IDs rather than bitmaps. SetupVideosImages sets
		/// them, and until then they are 0.
		/// </summary>
		public static int Like { get; set; }
		public static int Unlike { get; set; }

		public static AndroidGraphics.Bitmap CustomListBg { get; set; }
		public static AndroidGraphics.Bitmap LockIcon { get; set; }
		public static AndroidGraphics.Bitmap Partially { get; set; }
		public static AndroidGraphics.Bitmap Complete { get; set; }
		public static AndroidGraphics.Bitmap ProfilePicture { get; set; }
		public static AndroidGraphics.Bitmap LoadingImageSub { get; set; }
		public static AndroidGraphics.Bitmap Completed { get; set; }
		public static AndroidGraphics.Bitmap PartiallyCompleted { get; set; }
		public static AndroidGraphics.Bitmap Missed { get; set; }
		public static AndroidGraphics.Bitmap PrgListBg { get; set; }
		public static AndroidGraphics.Bitmap LoadingPrize { get; set; }
		/// <summary>
		/// Holds only the size bits of the configuration's screen layout, because the splash screen
		/// masks it with SizeMask. While it is unset its value is 0, the undefined size, which
		/// SetupVideoDetailsImages treats like any size other than SizeNormal.
		/// </summary>
		public static global::Android.Content.Res.ScreenLayout ScreenLayout { get; set; }

		public const string FacebookAppId = "YOUR_FACEBOOK_APP_ID";
		public const string FacebookAppSecret = "YOUR_FACEBOOK_APP_SECRET";
		public static bool AreImagesCreated { get; set; }
		public static bool AnimateScorecard { get; set; }
		public static bool GoToRedeem { get; set; }
		public static bool FromSelection { get; set; }
		public static bool ServicePaused { get; set; }
		public static bool FromDashboard { get; set; }

		/// <summary>
		/// Decodes the message background on the first call only; later calls find MsgBg set and
		/// return without work.
		/// </summary>
		public static void SetupMessageImages(Context context)
		{
			if (Session.MsgBg == null)
			{
				Session.MsgBg = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.bg_message);
			}
		}

		/// <summary>
		/// Each font is tested and loaded on its own, so a call after some fonts were already
		/// assigned fills only the missing ones. The string is the file name inside the assets
		/// folder and must match it exactly.
		/// </summary>
		public static void SetupFonts(Context context)
		{
			if (FontDDin == null)
				FontDDin = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "DDinCondensed.otf");
			if (FontDincBold == null)
				FontDincBold = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "DinBoldAlternate.otf");
			if (FontDcc == null)
				FontDcc = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "DCCAsh.otf");
			if (FontAvenirRegular == null)
				FontAvenirRegular = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "AvenirRegular.otf");
			if (FontAvenirItalic == null)
				FontAvenirItalic = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "AvenirItalic.otf");
			if (FontAvenirBlack == null)
				FontAvenirBlack = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "AvenirBlack.ttf");
			if (FontAvenirNextLTPro == null)
				FontAvenirNextLTPro = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "AvenirNextLTPro-Demi.otf");
			if (FontDaniel == null)
				FontDaniel = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "danielbk.ttf");
			if (FontPaintedLady == null)
				FontPaintedLady = AndroidGraphics.Typeface.CreateFromAsset(context.Assets, "PaintedLady.otf");
		}

		/// <summary>
		/// Has no null guard, so every call decodes all eleven bitmaps again and replaces the
		/// references held before.
		/// </summary>
		public static void SetupDashboardImages(Context context)
		{
			OrangeLine = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.dashboard_line);
			GreyHeader = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.grey_header);
			GreyDark = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.grey_dark);
			BlueLarge = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.image_blue);
			GreyLargeLocked = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.image_grey_locked);
			GreyLarge = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.image_grey);
			BlueLargeLocked = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.image_lock);
			LoadingImage = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.loading_image);
			PartiallyCompleted = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.partially_completed);
			Completed = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.complete);
			Missed = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.missed);
			// Also stores the app's private files directory in the shared SessionContext as the
			// base path for downloaded content. Code that reads that path sees this value only
			// after this method has run.
			SessionContext.DownloadedContentBasePath = context.FilesDir.AbsolutePath;
		}

		public static void SetupVideoDetailsImages(Context context)
		{
			// SelectToPair is the marker for the nine heart-rate bitmaps. Once it is set the whole
			// group is skipped, so a later change to ScreenLayout does not swap them.
			if (Session.SelectToPair == null)
			{
				// Small, large, xlarge, or 0 while ScreenLayout is unset all take the plain
				// drawables, and only SizeNormal takes the 10in set. For example, a large screen
				// gets select_to_pair. PurchaseHrm uses the same drawable in both branches.
				if (Session.ScreenLayout != global::Android.Content.Res.ScreenLayout.SizeNormal)
				{
					Session.SelectToPair = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.select_to_pair);
					Session.HeartRateDetected = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.heart_rate_detected);
					Session.PurchaseHrm = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.purchase_hrm);
					Session.NoHrm = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.no_hrm);
					Session.HrDetected = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.hr_detected);
					Session.ScanningEllipse = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.scanning_ellipse);
					Session.BigHeart = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.big_heart);
					Session.CircleHeart = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.circle_heart);
					Session.SmallHeart = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.smallHeart);
				}
				else
				{
					// A SizeNormal screen reaches this branch and loads the 10in variants, except
					// for purchase_hrm.
					Session.SelectToPair = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.select_to_pair10in);
					Session.HeartRateDetected = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.heart_rate_detected10in);
					Session.PurchaseHrm = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.purchase_hrm);
					Session.NoHrm = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.no_hrm10in);
					Session.HrDetected = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.hr_detected10in);
					Session.ScanningEllipse = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.scanning_ellipse10in);
					Session.BigHeart = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.big_heart10in);
					Session.CircleHeart = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.circle_heart10in);
					Session.SmallHeart = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.smallHeart10in);
				}
			}
			// Tested outside the marker block, so LockedImage still loads when the heart-rate
			// group was already in place.
			if (LockedImage == null)
			{
				LockedImage = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.locked_image);
			}
		}

		public static void SetupVideosImages(Context context)
		{
			// Favorite is the marker, so NotFavorite, Like and Unlike are all set in the same pass
			// as Favorite on the first call.
			if (Session.Favorite == null)
			{
				Session.Favorite = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.favorite);
				Session.NotFavorite = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.not_favorite);
				Session.Like = Resource.Drawable.like;
				Unlike = Resource.Drawable.unlike;
			}
			// The same guard as in SetupVideoDetailsImages, so whichever screen comes first
			// decodes the shared bitmap.
			if (LockedImage == null)
			{
				LockedImage = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.locked_image);
			}
		}

		public static void SetupCustomSummaryImages(Context context)
		{
			if (Session.CustomListBg == null)
			{
				Session.CustomListBg = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.custom_list_bg);
			}
		}

		public static void SetupChangeProgramImages(Context context)
		{
			if (Session.PrgListBg == null)
			{
				Session.PrgListBg = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.prgm_list_bg);
			}
		}

		public static void SetupProgressImages(Context context)
		{
			// The marker is CollapsedSeeAll even though SeeAll is assigned first. All three
			// bitmaps are set in one pass, so any of them would serve as the marker.
			if (Session.CollapsedSeeAll == null)
			{
				Session.SeeAll = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.see_all);
				Session.CollapsedSeeAll = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.collapsed_seeall);
				Session.Polaroid = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.polaroid);
			}
		}

		public static void SetupStatsImages(Context context)
		{
			// Diamond1Large guards all ten diamond bitmaps, five large and five small, which are
			// decoded together in one pass.
			if (Session.Diamond1Large == null)
			{
				Session.Diamond1Large = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond1_large);
				Session.Diamond2Large = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond2_large);
				Session.Diamond3Large = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond3_large);
				Session.Diamond4Large = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond4_large);
				Session.Diamond5Large = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond5_large);
				Session.Diamond1Small = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond1_small);
				Session.Diamond2Small = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond2_small);
				Session.Diamond3Small = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond3_small);
				Session.Diamond4Small = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond4_small);
				Session.Diamond5Small = AndroidGraphics.BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.diamond5_small);
			}
		}

		/// <summary>
		/// Passes the string straight to Android's Uri.Parse and adds no checks of its own.
		/// </summary>
		public static AndroidNet.Uri ParseUri(string url)
		{
			return AndroidNet.Uri.Parse(url);
		}

		public static AndroidNet.Uri GetResourceUri(Context context, int resourceId)
		{
			return AndroidNet.Uri.Parse("android.resource://" + context.PackageName + Java.IO.File.Separator + resourceId.ToString());
		}

		/// <summary>
		/// Prefixes the name with //android_asset/ and turns that path into a file Uri. For
		/// example, logo.png gives the path //android_asset/logo.png.
		/// </summary>
		public static AndroidNet.Uri GetAssetUri(Context context, string fileName)
		{
			return AndroidNet.Uri.FromFile(new Java.IO.File("//android_asset/" + fileName));
		}

		/// <summary>
		/// Points to the store listing of the running app itself, because the id query is this
		/// package's own name.
		/// </summary>
		public static AndroidNet.Uri GetGooglePlayStoreUri(Context context)
		{
			return AndroidNet.Uri.Parse("market://details?id=" + context.PackageName);
		}

		public static AndroidNet.Uri GetSupportUri(Context context)
		{
			return AndroidNet.Uri.Parse("https://help.flexstudio.example/hc/en-us/requests/new");
		}

		public static AndroidNet.Uri GetPurchaseHrmUri(Context context)
		{
			return AndroidNet.Uri.Parse("https://shop.flexstudio.example/collections/mats-accessories/hrms?sort_by=manual");
		}
	}
}
