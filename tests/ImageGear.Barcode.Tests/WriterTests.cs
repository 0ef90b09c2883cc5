using System.Drawing;
using System.Drawing.Imaging;
using ImageGear.Core;
using Xunit;

namespace ImageGear.Barcode.Tests
{
	public class WriterTests
	{
		const string Notice = "2139348543";

		[Fact]
		public void ACreatedCode128ReadsBackWithItsValue()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				Bitmap image = Pages.Write(barcode, ImGearBarcodeType.Code128Barcode, "Written 128");
				Assert.Equal(ImGearBarcodeType.Code128Barcode, barcode.Writer.BarcodeType);
				ImGearBarcodeResult result = Assert.Single(barcode.Reader.Analyze(Pages.Load(image)));
				Assert.Equal(Notice + "Written 128", result.BarcodeValue);
				Assert.Equal(ImGearBarcodeType.Code128Barcode, result.BarcodeType);
			}
		}

		[Fact]
		public void ShownTextMakesTheImageTallerAndKeepsItReadable()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				int plain = Pages.Write(barcode, ImGearBarcodeType.EAN13Barcode, "590123412345").Height;

				barcode.Writer.ShowText = ImGearBarcodeShowTextInfo.Value;
				Bitmap value = barcode.Writer.Create();
				Assert.True(value.Height > plain);

				barcode.Writer.VerticalTextGap = 10;
				Assert.Equal(value.Height + 10, barcode.Writer.Create().Height);

				barcode.Writer.ShowText = ImGearBarcodeShowTextInfo.All;
				Bitmap all = barcode.Writer.Create();
				Assert.True(all.Height > value.Height + 10);
				Assert.Equal(Notice + "5901234123457", Assert.Single(barcode.Reader.Analyze(Pages.Load(all))).BarcodeValue);
			}
		}

		[Fact]
		public void APDF417ReportsTheRowsColumnsAndLevelItWasMadeWith()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			using (ImGearBarcodeWriterPDF417 writer = new ImGearBarcodeWriterPDF417(barcode))
			{
				writer.BarcodeValue = "PDF417 with level five";
				writer.ErrorCorrectionLevel = ImGearBarcodePDF417ErrorCorrectionLevel.ErrorCorrection5;
				Bitmap image = writer.Create();
				Assert.Equal(ImGearBarcodePDF417ErrorCorrectionLevel.ErrorCorrection5, writer.ErrorCorrectionLevelUsed);
				Assert.InRange(writer.RowsCreated, 3, 90);
				Assert.InRange(writer.ColumnsCreated, 1, 30);
				// Each row is 17 modules a column plus 69 for the start, stop and indicators, at 2
				// pixels a module, inside a 30 module margin.
				Assert.Equal(2 * (17 * writer.ColumnsCreated + 69 + 60), image.Width);

				barcode.Reader.BarcodeTypes.Add(ImGearBarcodeType.PDF417Barcode);
				ImGearBarcodeResult result = Assert.Single(barcode.Reader.Analyze(Pages.Load(image)));
				Assert.Equal(Notice + "PDF417 with level five", result.BarcodeValue);

				writer.ErrorCorrectionLevel = ImGearBarcodePDF417ErrorCorrectionLevel.ErrorCorrectionAuto;
				writer.Create();
				Assert.Equal(ImGearBarcodePDF417ErrorCorrectionLevel.ErrorCorrection2, writer.ErrorCorrectionLevelUsed);

				writer.BarcodeValue = "PDF417 text, made for the check: 0123456789";
				writer.Rows = 10;
				writer.Columns = 5;
				image = writer.Create();
				Assert.Equal(10, writer.RowsCreated);
				Assert.Equal(5, writer.ColumnsCreated);
				result = Assert.Single(barcode.Reader.Analyze(Pages.Load(image)));
				Assert.Equal(Notice + "PDF417 text, made for the check: 0123456789", result.BarcodeValue);

				writer.Rows = 3;
				writer.Columns = 1;
				Assert.Equal("BarcodeNotEncodable", Assert.Throws<ImGearException>(() => writer.Create()).Message);
			}
		}

		[Fact]
		public void RowsAndColumnsOutOfRangeAreRefusedAndKeepTheOldValue()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			using (ImGearBarcodeWriterPDF417 writer = new ImGearBarcodeWriterPDF417(barcode))
			{
				writer.Rows = 10;
				writer.Columns = 4;
				Assert.Equal("BarcodeChecksumError", Assert.Throws<ImGearException>(() => writer.Rows = 91).Message);
				Assert.Equal("BarcodeCodewordError", Assert.Throws<ImGearException>(() => writer.Columns = 0).Message);
				Assert.Equal(10, writer.Rows);
				Assert.Equal(4, writer.Columns);
				writer.Rows = -1;
				Assert.Equal(-1, writer.Rows);
			}
		}

		[Fact]
		public void AValueOrTypeThatCannotBeWrittenIsRefused()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				Assert.Equal("BarcodeNotEncodable", Assert.Throws<ImGearException>(() => Pages.Write(barcode, ImGearBarcodeType.EAN13Barcode, "NOT DIGITS")).Message);
				Assert.Equal(9003, Assert.Throws<ImGearException>(() => Pages.Write(barcode, ImGearBarcodeType.PostNetBarcode, "12345")).Id);
				Assert.Equal(9003, Assert.Throws<ImGearException>(() => Pages.Write(barcode, ImGearBarcodeType.UnknownBarcode, "12345")).Id);
			}
		}
	}
}
