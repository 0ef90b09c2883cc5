// Stand-in for the imaging toolkit's file formats (namespace ImageGear.Formats): loading a page
// from an image file and saving a page to a System.Drawing bitmap.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using ImageGear.Core;
using ImageGear.Processing;

namespace ImageGear.Formats
{
	public static class ImGearFileFormats
	{
		/// <summary>Loads page pageIndex (from 0) of an image file.</summary>
		public static ImGearPage LoadPage(Stream stream, int pageIndex)
		{
			using (Image image = Image.FromStream(stream))
			{
				if (pageIndex > 0)
					image.SelectActiveFrame(FrameDimension.Page, pageIndex);
				Bitmap source = (Bitmap)image;
				return new ImGearPage(source.Clone(new Rectangle(0, 0, source.Width, source.Height), source.PixelFormat));
			}
		}

		/// <summary>Gives the page as a bitmap in its own depth: its own bitmap when shared, else a copy.</summary>
		public static Bitmap SaveToBitmap(ImGearPage page, bool shared)
		{
			Bitmap bitmap = page.Bitmap;
			return shared ? bitmap : bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), bitmap.PixelFormat);
		}

		/// <summary>
		/// Converts the rect of the page into a new 24-bit bitmap, drawn over the background colour
		/// with the given interpolation, at the given resolution. palette, colorProfile and progress
		/// are not used by this stand-in.
		/// </summary>
		public static Bitmap SaveToBitmap(ImGearPage page, ImGearRectangle rect, bool shared, object palette, object colorProfile, object progress, ImGearInterpolationOptions interpolation, ImGearOptionsFlags flags, ImGearColorRGB background, int xResolution, int yResolution)
		{
			Bitmap result = new Bitmap(rect.Width, rect.Height, PixelFormat.Format24bppRgb);
			result.SetResolution(xResolution, yResolution);
			using (Graphics graphics = Graphics.FromImage(result))
			{
				graphics.Clear(Color.FromArgb(background.Red, background.Green, background.Blue));
				graphics.InterpolationMode = interpolation.Interpolation == ImGearInterpolations.NearestNeighbor ? InterpolationMode.NearestNeighbor
					: interpolation.Interpolation == ImGearInterpolations.Bicubic ? InterpolationMode.HighQualityBicubic : InterpolationMode.Bilinear;
				graphics.DrawImage(page.Bitmap, new Rectangle(0, 0, rect.Width, rect.Height), new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height), GraphicsUnit.Pixel);
			}
			return result;
		}
	}
}
