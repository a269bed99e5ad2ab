/*
 * Static helpers that load Android bitmaps from drawable resources, files and content URIs, shrink
 * them as they are decoded, crop or re-encode them, and build QR codes, rounded drawables and
 * layered card backgrounds. Loading from a file goes through GetImageSize, which reads only the
 * header, and then ResizeImage, which picks a power-of-two decode sample with ComputeInSampleSize
 * and can centre-crop to an exact size. VerifyImage shrinks a file in place, pass after pass,
 * until it fits a byte limit, and copies EXIF tags across before the original is replaced. Callers
 * own every returned Bitmap; DestroyBitmap disposes one and clears the caller's reference.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Content.Res;
using Android.Support.V4.Graphics;
using Android.Support.V4.Graphics.Drawable;
using System;
using System.Collections.Generic;
using System.IO;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.UI;
using ZXing.Common;
using ZXing.Mobile;
using Canvas = Android.Graphics.Canvas;
using Color = Android.Graphics.Color;
using Matrix = Android.Graphics.Matrix;
using Path = Android.Graphics.Path;
using Rect = Android.Graphics.Rect;
using RectF = Android.Graphics.RectF;
using Size = System.Drawing.Size;
using SkiaSharp.Views.Android;
using SkiaSharp;

namespace Fenrovo.CompactFramework.Media {

	public static class ImageHelper {

		/// <summary>
		/// Resolves the name to a drawable id through ResourceHelper and decodes that resource at
		/// full size.
		/// </summary>
		public static Bitmap GetBitmap(Context context, string imageName) {
			return GetBitmap(context, ResourceHelper.GetDrawableID(imageName, context, true));
		}
		public static Bitmap GetBitmap(Context context, int drawableId) {
			return BitmapFactory.DecodeResource(context.Resources, drawableId);
		}
		/// <summary>
		/// Decodes the whole file with no downsampling.
		/// </summary>
		public static Bitmap GetBitmap(string imagePath) {
			BitmapFactory.Options options = new BitmapFactory.Options {
				InJustDecodeBounds = false,
				InPurgeable = true
			};
			return BitmapFactory.DecodeFile(imagePath, options);
		}
		/// <summary>
		/// maxSize reaches ResizeImage only when the image exceeds it on either side, and
		/// ResizeImage keeps the aspect ratio, so the shrink is a power-of-two decode sample.
		/// Example: a 3000x2000 image with maxSize 1000x1000 gets sample 2 and decodes at
		/// 1500x1000.
		/// </summary>
		public static Bitmap GetBitmap(string imagePath, Size maxSize) {
			Size imageSize = GetImageSize(imagePath);
			Size newSize = imageSize;
			if (imageSize.Width > maxSize.Width ||
				imageSize.Height > maxSize.Height) {
				newSize = maxSize;
			}
			return ResizeImage(imagePath, newSize);
		}
		/// <summary>
		/// The Android bitmap is disposed once CreateSKBitmap has copied it into a Skia bitmap.
		/// </summary>
		public static SKBitmap GetSKBitmap(Context context, string imageName) {
			using (Bitmap bitmap = GetBitmap(context, imageName)) {
				return CreateSKBitmap(bitmap);
			}
		}
		/// <summary>
		/// Taking the bitmap by ref lets this method null the caller's variable after disposal, so
		/// a second call does nothing.
		/// </summary>
		public static void DestroyBitmap(ref Bitmap bitmap) {
			if (bitmap != null) {
				bitmap.Dispose();
				bitmap = null;
			}
		}
		/// <summary>
		/// Both source bitmaps are disposed after merging; only the result is left for the caller
		/// to dispose.
		/// </summary>
		public static Bitmap CreateMergedBitmap(Context context, string firstImageName, string secondImageName) {
			Bitmap background = GetBitmap(context, firstImageName);
			Bitmap forground = GetBitmap(context, secondImageName);
			Bitmap result = CreateMergedBitmap(background, forground);
			DestroyBitmap(ref background);
			DestroyBitmap(ref forground);
			return result;
		}
		/// <summary>
		/// Picks the side from the text length before converting dp to pixels: over 512 characters
		/// gives 256dp, over 192 gives 192dp, and anything else gives 128dp. For example, 300
		/// characters gives a square 192dp code.
		/// </summary>
		public static Bitmap GenerateQRCode(string qrCode) {
			int codeLength = qrCode.Length;
			int size = 128;
			if (codeLength > 512) {
				size = 256;
			}
			else if (codeLength > 192) {
				size = 192;
			}
			size = MetricsHelper.ConvertDpToPx(Application.Context, size);
			return GenerateQRCode(qrCode, size, size);
		}
		/// <summary>
		/// ZXing.Mobile's BarcodeWriter renders straight to an Android Bitmap at the requested
		/// pixel size.
		/// </summary>
		public static Bitmap GenerateQRCode(string qrCode, int width, int height) {
			BarcodeWriter writer = new BarcodeWriter();
			writer.Format = ZXing.BarcodeFormat.QR_CODE;
			writer.Options = new EncodingOptions {
				Width = width,
				Height = height
			};
			return writer.Write(qrCode);
		}
		/// <summary>
		/// The result takes bitmap1's size; bitmap2 is drawn over it from the top-left corner, and
		/// any part of bitmap2 beyond that size is cut off.
		/// </summary>
		public static Bitmap CreateMergedBitmap(Bitmap bitmap1, Bitmap bitmap2) {
			Bitmap result = Bitmap.CreateBitmap(bitmap1.Width, bitmap1.Height, Bitmap.Config.Argb8888);
			using(Canvas canvas = new Canvas(result)) {
				canvas.DrawBitmap(bitmap1, 0, 0, null);
				canvas.DrawBitmap(bitmap2, 0, 0, null);
			}
			return result;
		}
		/// <summary>
		/// Moves the pixels between libraries by encoding them to PNG in memory and decoding that
		/// with Skia; PNG is lossless, so the quality argument of 100 has no effect.
		/// </summary>
		public static SKBitmap CreateSKBitmap(Bitmap bitmap) {
			using (var stream = new MemoryStream()) {
				bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
				return SKBitmap.Decode(stream.ToArray());
			}
		}

		public static Drawable GetDrawable(Context context, string drawableName) {
			return ContextCompat.GetDrawable(context, ResourceHelper.GetDrawableID(drawableName, context, true));
		}

		/// <summary>
		/// Every overload ends in the Bitmap overload, which makes the drawable circular.
		/// </summary>
		public static RoundedBitmapDrawable CreateRoundedDrawable(Context context, string drawableName) {
			return CreateRoundedDrawable(context, ResourceHelper.GetDrawableID(drawableName, context, true));
		}
		public static RoundedBitmapDrawable CreateRoundedDrawable(Context context, int drawableId) {
			using(Bitmap bitmap = BitmapFactory.DecodeResource(context.Resources, drawableId)) {
				return CreateRoundedDrawable(context, bitmap);
			}
		}
		/// <summary>
		/// The stream is decoded from its current position; this method neither rewinds it nor
		/// closes it.
		/// </summary>
		public static RoundedBitmapDrawable CreateRoundedDrawable(Context context, Stream drawableStream) {
			using(Bitmap bitmap = BitmapFactory.DecodeStream(drawableStream)) {
				return CreateRoundedDrawable(context, bitmap);
			}
		}
		/// <summary>
		/// Circular clips the image to a circle whose diameter is the bitmap's shorter side.
		/// </summary>
		public static RoundedBitmapDrawable CreateRoundedDrawable(Context context, Bitmap bitmap) {
			RoundedBitmapDrawable roundedDrawable = RoundedBitmapDrawableFactory.Create(context.Resources, bitmap);
			roundedDrawable.Circular = true;
			return roundedDrawable;
		}

		/// <summary>
		/// Two rectangles are stacked, with the line colour below and the card colour on top.
		/// Insets are in pixels, and the top layer starts lineWidth pixels further right than the
		/// line layer, which leaves a stripe on the left. With lineWidth 4 and padding 8, the line
		/// shows from x=8 to x=12.
		/// </summary>
		public static LayerDrawable CreateCardBackground(Context context, Color cardBackground, Color lineColor, int lineWidth = 4, int padding = 0) {
			ShapeDrawable lineBackground = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
			lineBackground.Paint.Color = lineColor;
			ShapeDrawable cardBackgroundDrawable = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
			cardBackgroundDrawable.Paint.Color = cardBackground;
			LayerDrawable drawable = new LayerDrawable(new Drawable[] { lineBackground, cardBackgroundDrawable });
			drawable.SetLayerInset(0, padding, 0, 0, 0);
			drawable.SetLayerInset(1, lineWidth + padding, 0, 0, 0);

			return drawable;
		}
		/// <summary>
		/// Same layout as CreateCardBackground, but the top layer is the theme's
		/// selectableItemBackground, so the card area shows the platform's press feedback in place
		/// of a solid colour.
		/// </summary>
		public static LayerDrawable CreateSelectableCardBackground(Context context, Color lineColor, int lineWidth = 4, int padding = 0) {
			ShapeDrawable lineBackground = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
			lineBackground.Paint.Color = lineColor;
			var attrs = context.Theme.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.SelectableItemBackground });
			Drawable selectableBackground = attrs.GetDrawable(0);
			LayerDrawable drawable = new LayerDrawable(new Drawable[] { lineBackground, selectableBackground });
			drawable.SetLayerInset(0, padding, 0, 0, 0);
			drawable.SetLayerInset(1, lineWidth + padding, 0, 0, 0);

			return drawable;
		}
		/// <summary>
		/// The background layer is inset by lineHeight at the bottom, and also at the top when
		/// drawUpperLine is set, so the line colour shows only in those strips; the line layer's
		/// left and right padding shorten the visible line.
		/// </summary>
		public static LayerDrawable CreateUnderlineBackground(Context context, Color backgroundColor, Color lineColor, int lineHeight = 1, int leftPadding = 0, int rightPadding = 0, bool drawUpperLine = false) {
			ShapeDrawable lineBackground = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
			lineBackground.Paint.Color = lineColor;
			ShapeDrawable cardBackgroundDrawable = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
			cardBackgroundDrawable.Paint.Color = backgroundColor;
			LayerDrawable drawable = new LayerDrawable(new Drawable[] { lineBackground, cardBackgroundDrawable });
			drawable.SetLayerInset(0, leftPadding, 0, rightPadding, 0);
			drawable.SetLayerInset(1, 0, drawUpperLine ? lineHeight : 0, 0, lineHeight);

			return drawable;
		}
		/// <summary>
		/// Extension on Context; a name that ResourceHelper resolves to 0 makes the id overload
		/// return null.
		/// </summary>
		public static Drawable TintDrawable(this Context context, string drawableName, Color tintColor) {
			return TintDrawable(context, ResourceHelper.GetDrawableID(drawableName, context, true), tintColor);
		}
		public static Drawable TintDrawable(this Context context, int drawableId, Color tintColor) {
			if (drawableId == 0) {
				return null;
			}
			var drawable = DrawableCompat.Wrap(ResourcesCompat.GetDrawable(context.Resources, drawableId, context.Theme));
			// Mutate gives this drawable its own state, so the tint does not carry over to other
			// drawables loaded from the same resource.
			drawable.Mutate();
			DrawableCompat.SetTint(drawable, tintColor);
			return drawable;
		}
		/// <summary>
		/// With InJustDecodeBounds set, DecodeFile allocates no pixels and only fills OutWidth and
		/// OutHeight from the file header.
		/// </summary>
		public static Size GetImageSize(string imagePath) {
			BitmapFactory.Options options = new BitmapFactory.Options {
				InJustDecodeBounds = true,
				InPurgeable = true
			};
			BitmapFactory.DecodeFile(imagePath, options);
			return new Size(options.OutWidth, options.OutHeight);
		}
		/// <summary>
		/// adjustToScreenScale is true, so thumbnailSize is read as dp. With keepAspectRatio false
		/// the image is centre-cropped to that exact size; otherwise it is only downsampled. Any
		/// file already at thumbnailPath is overwritten.
		/// </summary>
		public static void CreateThumbnail(string imagePath, string thumbnailPath, Size thumbnailSize, bool keepAspectRatio = true) {
			Bitmap thumbnail = ResizeImage(imagePath, thumbnailSize, keepAspectRatio, true);
			using(FileStream fileStream = new FileStream(thumbnailPath, FileMode.Create)) {
				thumbnail.Compress(Bitmap.CompressFormat.Jpeg, 100, fileStream);
			}
			DestroyBitmap(ref thumbnail);
		}
		/// <summary>
		/// Does nothing when maxBytesLength is zero or negative or the file is missing. Each pass
		/// over the limit scales both sides to 75%, about 56% of the pixels, and re-encodes as JPEG
		/// at compressionQuality times 100 (0.8 gives 80). It then calls itself again until the
		/// file fits.
		/// </summary>
		internal static void VerifyImage(string imagePath, float compressionQuality = 1f, long maxBytesLength = 0) {
			if (maxBytesLength <= 0 || !File.Exists(imagePath)) {
				return;
			}
			FileInfo fileInfo = new FileInfo(imagePath);
			if (fileInfo.Length > maxBytesLength) {
				Bitmap newBitmap = ScaleImage(imagePath, .75f);
				// The new image is written beside the original so that its EXIF tags can still be
				// read before the original is deleted.
				string newImageFile = imagePath + ".bak";
				using(FileStream fileStream = new FileStream(newImageFile, FileMode.Create)) {
					newBitmap.Compress(Bitmap.CompressFormat.Jpeg, Convert.ToInt32(compressionQuality * 100), fileStream);
				}
				DestroyBitmap(ref newBitmap);
				// This has to run before SafeDelete, because CopyExif reads the tags from
				// imagePath.
				CopyExif(imagePath, newImageFile);
				FileHelper.SafeDelete(imagePath);
				FileHelper.SafeMove(newImageFile, imagePath);
				VerifyImage(imagePath, compressionQuality, maxBytesLength);
			}
		}
		/// <summary>
		/// The sampled decode only gets within a power of two of the target, so CreateScaledBitmap
		/// then produces the exact size, without filtering. Example: 4000x3000 at 0.75 targets
		/// 3000x2250; the sample stays 1, so the full image is decoded and then scaled.
		/// </summary>
		private static Bitmap ScaleImage(string imagePath, float scaleFactor) {
			Size imageSize = GetImageSize(imagePath);
			Size newImageSize = new Size(Convert.ToInt32(imageSize.Width * scaleFactor), Convert.ToInt32(imageSize.Height * scaleFactor));
			Bitmap imageBitmap = ResizeImage(imagePath, newImageSize);
			Bitmap scaledBitmap = Bitmap.CreateScaledBitmap(imageBitmap, newImageSize.Width, newImageSize.Height, false);
			DestroyBitmap(ref imageBitmap);
			return scaledBitmap;
		}
		/// <summary>
		/// Decodes with a power-of-two sample from ComputeInSampleSize. With keepAspectRatio the
		/// result is that sampled bitmap, which can be larger than newSize; otherwise it is cropped
		/// to exactly newSize.
		/// </summary>
		private static Bitmap ResizeImage(string imagePath, Size newSize, bool keepAspectRatio = true, bool adjustToScreenScale = false) {
			Size imageSize = GetImageSize(imagePath);
			// newSize is read as dp here and converted to pixels with the application context's
			// density.
			if (adjustToScreenScale) {
				int width = MetricsHelper.ConvertDpToPx(Application.Context, newSize.Width);
				int height = MetricsHelper.ConvertDpToPx(Application.Context, newSize.Height);
				newSize = new Size(width, height);
			}
			BitmapFactory.Options options = new BitmapFactory.Options {
				InJustDecodeBounds = false,
				InSampleSize = ComputeInSampleSize(imageSize, newSize)
			};
			Bitmap resizedBitmap = BitmapFactory.DecodeFile(imagePath, options);
			// Cropping mode fills newSize by scaling the image until it covers the target and
			// centring the overflow. Both dimensions of newSize are used, so any target shape
			// works.
			if (!keepAspectRatio) {
				int originalWidth = resizedBitmap.Width;
				int originalHeight = resizedBitmap.Height;
				// Example: a 400x300 decode into 200x200 gives a scale of max(0.5, 0.667) = 0.667.
				// The source is wider in proportion, so its 66.7 px of extra width is split evenly
				// and the image is drawn from x = -33.3 to 233.3.
				float scale = Math.Max((float)newSize.Width / originalWidth, (float)newSize.Height / originalHeight);
				float excess;
				PointF center;
				// Cross-multiplying compares the two aspect ratios without division; the long
				// casts keep the products from overflowing int.
				if ((long)originalWidth * newSize.Height > (long)originalHeight * newSize.Width) {
					excess = scale * originalWidth - newSize.Width;
					center = new PointF(excess / 2f, 0);
				} else {
					excess = scale * originalHeight - newSize.Height;
					center = new PointF(0, excess / 2f);
				}

				RectF rectf = new RectF(-center.X, -center.Y, scale * originalWidth - center.X, scale * originalHeight - center.Y);
				// The new bitmap keeps the decoded bitmap's pixel config and takes the display's
				// density.
				Bitmap newBitmap = Bitmap.CreateBitmap(Application.Context.Resources.DisplayMetrics, newSize.Width, newSize.Height, resizedBitmap.GetConfig());
				using(Canvas canvas = new Canvas(newBitmap)) {
					canvas.DrawBitmap(resizedBitmap, null, rectf, null);
				}
				DestroyBitmap(ref resizedBitmap);
				resizedBitmap = newBitmap;
			}
			return resizedBitmap;
		}
		/// <summary>
		/// Doubles the sample while halving the image still leaves both sides at or above the
		/// target, so the decode never comes out smaller than newSize. Example: 4000x3000 to
		/// 1000x750 goes to 2, then 4, and stops because 1500/4 is below 750; the decode is
		/// 1000x750.
		/// </summary>
		private static int ComputeInSampleSize(Size imageSize, Size newSize) {
			int inSampleSize = 1;
			if (imageSize.Width > newSize.Width || imageSize.Height > newSize.Height) {
				int halfWidth = imageSize.Width / 2;
				int halfHeight = imageSize.Height / 2;

				while ((halfHeight / inSampleSize) >= newSize.Height &&
					(halfWidth / inSampleSize) >= newSize.Width) {
					inSampleSize *= 2;
				}
			}

			return inSampleSize;
		}
		/// <summary>
		/// Copies each listed tag that the source has; tags missing from the source are left as
		/// they are in the target. Nothing reaches the target file until SaveAttributes runs.
		/// </summary>
		private static void CopyExif(string imageFile, string newImageFile) {
			ExifInterface exifInterface = new ExifInterface(imageFile);
			string[] tags = new string[] {
				ExifInterface.TagDatetime,
				ExifInterface.TagExposureTime,
				ExifInterface.TagFlash,
				ExifInterface.TagFocalLength,
				ExifInterface.TagGpsAltitude,
				ExifInterface.TagGpsAltitudeRef,
				ExifInterface.TagGpsDatestamp,
				ExifInterface.TagGpsLatitude,
				ExifInterface.TagGpsLatitudeRef,
				ExifInterface.TagGpsLongitude,
				ExifInterface.TagGpsLongitudeRef,
				ExifInterface.TagGpsProcessingMethod,
				ExifInterface.TagGpsTimestamp,
				ExifInterface.TagImageLength,
				ExifInterface.TagImageWidth,
				ExifInterface.TagIsoSpeedRatings,
				ExifInterface.TagMake,
				ExifInterface.TagModel,
				ExifInterface.TagOrientation,
				ExifInterface.TagWhiteBalance
			};
			string[] tagsFromApi24 = new string[] {
				ExifInterface.TagFNumber,
				ExifInterface.TagDatetimeOriginal,
				ExifInterface.TagDatetimeDigitized,
				ExifInterface.TagExposureMode,
				ExifInterface.TagExposureProgram,
				ExifInterface.TagExposureIndex,
				ExifInterface.TagExposureBiasValue,
				ExifInterface.TagGpsDifferential,
				ExifInterface.TagGpsMeasureMode,
				ExifInterface.TagGpsSatellites,
				ExifInterface.TagGpsSpeed,
				ExifInterface.TagGpsStatus,
				ExifInterface.TagGpsTrack,
				ExifInterface.TagImageDescription,
				ExifInterface.TagIsoSpeedRatings,
				ExifInterface.TagSharpness,
				ExifInterface.TagShutterSpeedValue,
				ExifInterface.TagSubsecTime,
				ExifInterface.TagSoftware,
				ExifInterface.TagUserComment,
				ExifInterface.TagXResolution,
				ExifInterface.TagYResolution
			};
			ExifInterface newExifInterface = new ExifInterface(newImageFile);
			for (int i = 0; i < tags.Length; i++) {
				string attribute = exifInterface.GetAttribute(tags[i]);
				if (attribute != null) {
					newExifInterface.SetAttribute(tags[i], attribute);
				}
			}
			// The second list is copied only on Android 7.0 (API 24) and later.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.N) {
				for (int i = 0; i < tagsFromApi24.Length; i++) {
					string attribute = exifInterface.GetAttribute(tagsFromApi24[i]);
					if (attribute != null) {
						newExifInterface.SetAttribute(tagsFromApi24[i], attribute);
					}
				}
			}
			newExifInterface.SaveAttributes();
		}

		/// <summary>
		/// mediaUri is parsed as an Android URI and opened through the ContentResolver, so content
		/// URIs work. File.Create runs before the null check, so any file at filePath is truncated,
		/// and it stays empty if OpenInputStream returns null.
		/// </summary>
		public static void SaveMediaImage(string mediaUri, string filePath) {
			using(Android.Net.Uri fileUri = Android.Net.Uri.Parse(mediaUri)) {
				using(Stream inputStream = Application.Context.ContentResolver.OpenInputStream(fileUri))
				using(FileStream outputStream = File.Create(filePath)) {
					if (inputStream != null && outputStream != null) {
						inputStream.CopyTo(outputStream);
						outputStream.Close();
					}
				}
			}
		}
	}
}
