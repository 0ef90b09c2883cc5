// Stand-in for the imaging toolkit's core (namespace ImageGear.Core): pages that hold a
// System.Drawing bitmap, geometry, colours, errors and the toolkit licence.
using System;
using System.Drawing;

namespace ImageGear.Core
{
	/// <summary>A rectangle in image coordinates.</summary>
	public struct ImGearRectangle
	{
		public ImGearRectangle(int left, int top, int width, int height)
		{
			Left = left;
			Top = top;
			Width = width;
			Height = height;
		}

		public int Left { get; }
		public int Top { get; }
		public int Width { get; }
		public int Height { get; }
	}

	/// <summary>A point in image coordinates.</summary>
	public struct ImGearPoint
	{
		public ImGearPoint(int x, int y)
		{
			X = x;
			Y = y;
		}

		public int X { get; }
		public int Y { get; }
	}

	/// <summary>One page of an image; its pixels are a System.Drawing bitmap.</summary>
	public class ImGearPage
	{
		internal ImGearPage(Bitmap bitmap)
		{
			Bitmap = bitmap;
			DIB = new ImGearDIB(bitmap);
		}

		internal Bitmap Bitmap { get; }

		public ImGearDIB DIB { get; }
	}

	/// <summary>The pixel data of a page.</summary>
	public class ImGearDIB
	{
		private readonly Bitmap bitmap;

		internal ImGearDIB(Bitmap bitmap)
		{
			this.bitmap = bitmap;
		}

		public int BitDepth
		{
			get { return Image.GetPixelFormatSize(bitmap.PixelFormat); }
		}

		public ImGearRectangle VisibleRect
		{
			get { return new ImGearRectangle(0, 0, bitmap.Width, bitmap.Height); }
		}
	}

	/// <summary>An RGB colour.</summary>
	public class ImGearColorRGB
	{
		private ImGearColorRGB(int red, int green, int blue)
		{
			Red = red;
			Green = green;
			Blue = blue;
		}

		public int Red { get; }
		public int Green { get; }
		public int Blue { get; }

		public static ImGearColorRGB FromArgb(int red, int green, int blue)
		{
			return new ImGearColorRGB(red, green, blue);
		}
	}

	/// <summary>Options that change how the toolkit converts pages.</summary>
	public enum ImGearOptionsFlags
	{
		Normal = 0
	}

	/// <summary>The toolkit's error codes; callers pass the toolkit's own numbers.</summary>
	public enum ImGearErrorCodes
	{
	}

	/// <summary>An error raised by the toolkit.</summary>
	[Serializable]
	public class ImGearException : Exception
	{
		private ImGearException(ImGearErrorCodes errorCode, string message, int id) : base(message)
		{
			ErrorCode = errorCode;
			Id = id;
		}

		public ImGearErrorCodes ErrorCode { get; }

		public int Id { get; }

		public static void ThrowError(ImGearErrorCodes errorCode, string message, int id)
		{
			throw new ImGearException(errorCode, message, id);
		}
	}

	/// <summary>
	/// The toolkit licence. No licence can be had or made for this stand-in: the toolkit always
	/// answers unlicensed, so its callers run in evaluation mode.
	/// </summary>
	public static class ImGearLicense
	{
		/// <summary>Whether the toolkit is licensed.</summary>
		public static bool ႳႨ()
		{
			return false;
		}
	}
}
