/*
 * Android implementation of IPictureService that shrinks progress photos and writes images to the
 * device gallery. Resizing first decodes only the image bounds, then picks a power-of-two sample
 * size, then decodes and recompresses to JPEG. Gallery saving inserts a MediaStore row and streams
 * a JPEG into it, removing the row again if decoding or writing fails.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Provider;
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using Microsoft.Maui.Storage;
using MvvmCross;
using Application = Android.App.Application;
using Path = System.IO.Path;
namespace FenveTro.Android
{
	public class PictureService : IPictureService
	{
		readonly Context context;

		public PictureService()
		{
			// The application context supplies the ContentResolver used by SaveImageToGallery.
			context = Application.Context;
			Mvx.IoCProvider.Resolve<IDatabaseService>();
		}

		public byte[] ReduceProgressImageSize(byte[] orgImg, int maxPixelDimension, int jpegQuality)
		{
			BitmapFactory.Options options = new BitmapFactory.Options
			{
				InJustDecodeBounds = true
			};
			// This first pass only fills options.OutWidth and OutHeight; no pixels are allocated.
			BitmapFactory.DecodeByteArray(orgImg, 0, orgImg.Length, options);
			options.InJustDecodeBounds = false;
			// The same value is passed for both limits, so maxPixelDimension bounds width and
			// height alike.
			options.InSampleSize = CalculateInSampleSize(options, maxPixelDimension, maxPixelDimension);

			// The second pass decodes at the chosen sample size, and the result is recompressed at
			// jpegQuality.
			Bitmap resizedImg = BitmapFactory.DecodeByteArray(orgImg, 0, orgImg.Length, options);

			using (var stream = new System.IO.MemoryStream())
			{
				resizedImg.Compress(Bitmap.CompressFormat.Jpeg, jpegQuality, stream);
				byte[] converted = stream.ToArray();
				return converted;
			}
		}

		public string GetImageFromLocal(ProgressPicture cachedImg)
		{
			// Always throws NotSupportedException.
			throw new System.NotSupportedException();
		}

		public void SaveImageToGallery(byte[] img)
		{
			var resolver = context.ContentResolver;
			var resultBitmap = BitmapFactory.DecodeByteArray(img, 0, img.Length);

			// The row's title is the current time in milliseconds, as text.
			var date = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			var valuesClient = new ContentValues();
			valuesClient.Put("title", date.ToString());
			global::Android.Net.Uri uri = null;

			try
			{
				uri = resolver.Insert(MediaStore.Images.Media.ExternalContentUri, valuesClient);

				// If the bytes do not decode to a bitmap, the row that was just inserted is
				// deleted again.
				if (resultBitmap != null)
				{
					var stream = resolver.OpenOutputStream(uri);
					try
					{
						resultBitmap.Compress(Bitmap.CompressFormat.Jpeg, 72, stream);
					}
					finally
					{
						stream.Close();
					}
				}
				else
				{
					resolver.Delete(uri, null, null);
					uri = null;
				}
			}
			catch (Exception)
			{
				// Any failure deletes a row that was already inserted. The exception is not
				// rethrown, so callers see no error.
				if (uri != null)
				{
					resolver.Delete(uri, null, null);
				}
			}
		}

		public void SaveImageToDB(byte[] img, ProgressPicModel picInfo)
		{
		}

		/// <summary>
		/// Returns the largest power of two that still leaves both decoded dimensions above the
		/// requested ones. Example: a 4000×3000 image with 1000 limits has halves 2000 and 1500,
		/// both above 1000 at size 1, so the size doubles to 2. Then 2000 / 2 is not above 1000, so
		/// 2 is returned. Images already within the limits get 1.
		/// </summary>
		private int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			float height = options.OutHeight;
			float width = options.OutWidth;
			double inSampleSize = 1D;

			if (height > reqHeight || width > reqWidth)
			{
				int halfHeight = (int)(height / 2);
				int halfWidth = (int)(width / 2);

				while ((halfHeight / inSampleSize) > reqHeight
					&& (halfWidth / inSampleSize) > reqWidth)
				{
					inSampleSize *= 2;
				}
			}

			return (int)inSampleSize;
		}

		public byte[] FixImageOrientation(FileResult file)
		{
			return new byte[0];
		}
	}
}
