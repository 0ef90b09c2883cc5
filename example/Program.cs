using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ImageGear.Barcode;
using ImageGear.Core;
using ImageGear.Formats;

// Writes a Code 128, a QR Code and a PDF417 image of a value as PNG files, then loads each back
// and prints the barcodes that the reader finds in it.
class Program
{
	static int Main(string[] args)
	{
		if (args.Length < 1 || args[0].Length == 0)
		{
			Console.Error.WriteLine("usage: mono Example.exe VALUE [FOLDER]");
			return 1;
		}
		string folder = args.Length > 1 ? args[1] : ".";
		Directory.CreateDirectory(folder);

		using (ImGearBarcode barcode = new ImGearBarcode())
		using (ImGearBarcodeWriterPDF417 pdf417 = new ImGearBarcodeWriterPDF417(barcode))
		{
			barcode.Reader.BarcodeTypes.Add(ImGearBarcodeType.QRCodeBarcode);
			barcode.Reader.BarcodeTypes.Add(ImGearBarcodeType.PDF417Barcode);
			barcode.Writer.BarcodeValue = args[0];
			barcode.Writer.ShowText = ImGearBarcodeShowTextInfo.Value;
			pdf417.BarcodeValue = args[0];

			barcode.Writer.BarcodeType = ImGearBarcodeType.Code128Barcode;
			Show(barcode, barcode.Writer, Path.Combine(folder, "code128.png"));
			barcode.Writer.BarcodeType = ImGearBarcodeType.QRCodeBarcode;
			Show(barcode, barcode.Writer, Path.Combine(folder, "qrcode.png"));
			Show(barcode, pdf417, Path.Combine(folder, "pdf417.png"));
		}
		return 0;
	}

	static void Show(ImGearBarcode barcode, ImGearBarcodeWriterBase writer, string file)
	{
		Bitmap image;
		try
		{
			image = writer.Create();
		}
		catch (ImGearException error)
		{
			// Such as a value that the symbology cannot hold: BarcodeNotEncodable.
			Console.WriteLine("{0}: not written: {1}", file, error.Message);
			return;
		}
		using (image)
			image.Save(file, ImageFormat.Png);
		using (FileStream stream = File.OpenRead(file))
		{
			ImGearPage page = ImGearFileFormats.LoadPage(stream, 0);
			foreach (ImGearBarcodeResult result in barcode.Reader.Analyze(page))
			{
				ImGearRectangle area = result.Area;
				Console.WriteLine("{0}: {1} {2} at {3},{4} {5}x{6}", file, result.BarcodeName, result.BarcodeValue, area.Left, area.Top, area.Width, area.Height);
			}
		}
	}
}
