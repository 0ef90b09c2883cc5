using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using ImageGear.Core;
using Xunit;

namespace ImageGear.Barcode.Tests
{
	public class ReaderTests
	{
		const string Notice = "2139348543";

		[Fact]
		public void FindsACode128OnA24BitPageWithItsDetails()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				ImGearPage page = Pages.Load(Pages.Join(PixelFormat.Format24bppRgb, Pages.Write(barcode, ImGearBarcodeType.Code128Barcode, "CODE-128")));
				Assert.Equal(24, page.DIB.BitDepth);

				ImGearBarcodeResult result = Assert.Single(barcode.Reader.Analyze(page));
				Assert.Equal(Notice + "CODE-128", result.BarcodeValue);
				Assert.Equal(Encoding.ASCII.GetBytes(Notice + "CODE-128"), result.BarcodeDataAsByte);
				Assert.Equal("CODE-128".ToCharArray(), result.BarcodeDataAsChar);
				Assert.Equal(8, result.Length);
				Assert.Equal(ImGearBarcodeType.Code128Barcode, result.BarcodeType);
				Assert.Equal("Code128", result.BarcodeName);
				Assert.True(result.IsCheckSumValid);
				Assert.Equal(1, result.NumberCheckSumChars);
				Assert.Equal(0, result.Skew);
				Assert.InRange(result.Confidence, 90, 100);

				// The image is drawn at 20,20; its bars, 2 pixels a module, start after a 5 module
				// quiet zone and stand 60 pixels high.
				Assert.Equal(new ImGearRectangle(30, 20, 246, 60), result.Area);
				Assert.Equal(new ImGearPoint(30, 20), result.Point1);
				Assert.Equal(new ImGearPoint(275, 20), result.Point2);
				Assert.Equal(new ImGearPoint(275, 79), result.Point3);
				Assert.Equal(new ImGearPoint(30, 79), result.Point4);
				Assert.Contains("<BarcodesFound>1</BarcodesFound>", barcode.Reader.Performance);
			}
		}

		[Fact]
		public void MaximumBarcodesLimitsTheResults()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				ImGearPage page = Pages.Load(Pages.Join(PixelFormat.Format24bppRgb,
					Pages.Write(barcode, ImGearBarcodeType.Code128Barcode, "FIRST"), Pages.Write(barcode, ImGearBarcodeType.Code39Barcode, "SECOND")));
				Assert.Equal(2, barcode.Reader.Analyze(page).Count);

				barcode.Reader.MaximumBarcodes = 1;
				Assert.Single(barcode.Reader.Analyze(page));
			}
		}

		[Fact]
		public void A2DCodeIsFoundOnlyOnceItsTypeIsEnabled()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				ImGearPage page = Pages.Load(Pages.Join(PixelFormat.Format24bppRgb, Pages.Write(barcode, ImGearBarcodeType.QRCodeBarcode, "QR 2D")));
				Assert.Empty(barcode.Reader.Analyze(page));

				barcode.Reader.BarcodeTypes.Add(ImGearBarcodeType.QRCodeBarcode);
				ImGearBarcodeResult result = Assert.Single(barcode.Reader.Analyze(page));
				Assert.Equal(ImGearBarcodeType.QRCodeBarcode, result.BarcodeType);
				Assert.Equal(Notice + "QR 2D", result.BarcodeValue);

				barcode.Reader.BarcodeTypes.Clear();
				barcode.Reader.BarcodeTypes.Add(ImGearBarcodeType.PostNetBarcode);
				Assert.Empty(barcode.Reader.Analyze(page));
			}
		}

		[Fact]
		public void WhiteInkIsReadFromTheInvertedImage()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				Bitmap image = Pages.Join(PixelFormat.Format24bppRgb, Pages.Write(barcode, ImGearBarcodeType.Code128Barcode, "WHITE"));
				for (int y = 0; y < image.Height; y++)
					for (int x = 0; x < image.Width; x++)
						image.SetPixel(x, y, image.GetPixel(x, y).R > 128 ? Color.Black : Color.White);
				ImGearPage page = Pages.Load(image);
				Assert.Empty(barcode.Reader.Analyze(page));

				barcode.Reader.InkColor = ImGearBarcodeInkColorInfo.White;
				Assert.Equal(Notice + "WHITE", Assert.Single(barcode.Reader.Analyze(page)).BarcodeValue);

				barcode.Reader.InkColor = ImGearBarcodeInkColorInfo.Unknown;
				Assert.Empty(barcode.Reader.Analyze(page));
			}
		}

		[Fact]
		public void OnlyTheAreaIsSearchedAndResultsKeepPageCoordinates()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				Bitmap first = Pages.Write(barcode, ImGearBarcodeType.Code128Barcode, "LEFT");
				ImGearPage page = Pages.Load(Pages.Join(PixelFormat.Format24bppRgb, first, Pages.Write(barcode, ImGearBarcodeType.Code128Barcode, "RIGHT")));

				barcode.Reader.Area = new ImGearRectangle(first.Width + 40, 0, 400, 120);
				ImGearBarcodeResult result = Assert.Single(barcode.Reader.Analyze(page));
				Assert.Equal(Notice + "RIGHT", result.BarcodeValue);
				Assert.True(result.Area.Left > first.Width + 40);

				barcode.Reader.Area = new ImGearRectangle(0, 0, 15, 120);
				Assert.Empty(barcode.Reader.Analyze(page));
			}
		}

		[Fact]
		public void OneEightAnd32BitPagesAreRead()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				Bitmap image = Pages.Join(PixelFormat.Format24bppRgb, Pages.Write(barcode, ImGearBarcodeType.Code39Barcode, "ONE BIT"));
				ImGearPage oneBit = Pages.Load(Pages.OneBit(image));
				Assert.Equal(1, oneBit.DIB.BitDepth);
				Assert.Equal(Notice + "ONE BIT", Assert.Single(barcode.Reader.Analyze(oneBit)).BarcodeValue);

				ImGearPage eightBit = Pages.Load(Pages.EightBit(image));
				Assert.Equal(8, eightBit.DIB.BitDepth);
				Assert.Equal(Notice + "ONE BIT", Assert.Single(barcode.Reader.Analyze(eightBit)).BarcodeValue);

				ImGearPage argb = Pages.Load(Pages.Join(PixelFormat.Format32bppArgb, image));
				Assert.Equal(32, argb.DIB.BitDepth);
				Assert.Equal(ImGearBarcodeType.Code39Barcode, Assert.Single(barcode.Reader.Analyze(argb)).BarcodeType);
			}
		}

		[Fact]
		public void RepeatedScansReleaseTheBitmapsTheyMake()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				Bitmap image = new Bitmap(2000, 2000, PixelFormat.Format24bppRgb);
				using (Graphics graphics = Graphics.FromImage(image))
					graphics.Clear(Color.White);
				ImGearPage page = Pages.Load(image);
				barcode.Reader.Analyze(page);

				// Each scan copies the page into a 12 MB bitmap; ten copies kept would pass the bound.
				Process process = Process.GetCurrentProcess();
				long before = process.WorkingSet64;
				for (int scan = 0; scan < 10; scan++)
					Assert.Empty(barcode.Reader.Analyze(page));
				process.Refresh();
				Assert.InRange(process.WorkingSet64 - before, long.MinValue, 60L << 20);
			}
		}

		[Fact]
		public void OrientationSelectsHorizontalOrVerticalCodes()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				Bitmap upright = Pages.Join(PixelFormat.Format24bppRgb, Pages.Write(barcode, ImGearBarcodeType.Code128Barcode, "UPRIGHT"));
				Bitmap image = new Bitmap(upright.Height, upright.Width, PixelFormat.Format24bppRgb);
				using (Graphics graphics = Graphics.FromImage(image))
				{
					graphics.TranslateTransform(upright.Height, 0);
					graphics.RotateTransform(90);
					graphics.DrawImageUnscaled(upright, 0, 0);
				}
				ImGearPage page = Pages.Load(image);
				Assert.Equal(90, System.Math.Abs(Assert.Single(barcode.Reader.Analyze(page)).Skew));

				barcode.Reader.Orientation = ImGearBarcodeOrientationInfo.Horizontal;
				Assert.Empty(barcode.Reader.Analyze(page));

				barcode.Reader.Orientation = ImGearBarcodeOrientationInfo.Vertical;
				Assert.Single(barcode.Reader.Analyze(page));
			}
		}

		[Fact]
		public void CheckSumValidationAndPossibleBarcodes()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				barcode.Writer.EnableCheckSum = 1;
				ImGearPage valid = Pages.Load(Pages.Join(PixelFormat.Format24bppRgb, Pages.Write(barcode, ImGearBarcodeType.Code39Barcode, "CHECKED")));
				barcode.Writer.EnableCheckSum = 0;
				ImGearPage wrong = Pages.Load(Pages.Join(PixelFormat.Format24bppRgb, Pages.Write(barcode, ImGearBarcodeType.Code39Barcode, "CHECKEDX")));

				barcode.Reader.AppendCheckSum = true;
				ImGearBarcodeResult result = Assert.Single(barcode.Reader.Analyze(valid));
				Assert.True(result.IsCheckSumValid);
				Assert.Equal(1, result.NumberCheckSumChars);
				Assert.Empty(barcode.Reader.Analyze(wrong));

				barcode.Reader.ReturnPossibleBarcodes = true;
				result = Assert.Single(barcode.Reader.Analyze(wrong));
				Assert.False(result.IsCheckSumValid);

				barcode.Reader.AppendCheckSum = false;
				Assert.True(Assert.Single(barcode.Reader.Analyze(wrong)).IsCheckSumValid);
			}
		}

		[Fact]
		public void ControlCharactersAreRemovedUnlessIncluded()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				ImGearPage page = Pages.Load(Pages.Join(PixelFormat.Format24bppRgb, Pages.Write(barcode, ImGearBarcodeType.Code128Barcode, "A\tB")));
				Assert.Equal(Notice + "AB", Assert.Single(barcode.Reader.Analyze(page)).BarcodeValue);

				barcode.Reader.IncludeControlCharacters = true;
				Assert.Equal(Notice + "A\tB", Assert.Single(barcode.Reader.Analyze(page)).BarcodeValue);
			}
		}
	}
}
