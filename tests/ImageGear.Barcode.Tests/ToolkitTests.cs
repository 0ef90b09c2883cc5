using System;
using System.IO;
using ImageGear.Core;
using Internals;
using Xunit;

namespace ImageGear.Barcode.Tests
{
	public class ToolkitTests
	{
		[Fact]
		public void SettingsSavedWithWriteToStreamAreRestoredIntoAnotherToolkit()
		{
			string saved;
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				ImGearBarcodeReader reader = barcode.Reader;
				Assert.Equal(100, reader.MaximumBarcodes);
				Assert.Equal(ImGearBarcodeInkColorInfo.Black, reader.InkColor);
				Assert.Equal(ImGearBarcodeOrientationInfo.HorizontalVertical, reader.Orientation);
				Assert.Equal(0, reader.Area.Width);
				Assert.Contains(ImGearBarcodeType.Code128Barcode, reader.BarcodeTypes);
				Assert.DoesNotContain(ImGearBarcodeType.QRCodeBarcode, reader.BarcodeTypes);

				reader.MaximumBarcodes = 7;
				reader.InkColor = ImGearBarcodeInkColorInfo.White;
				reader.Orientation = ImGearBarcodeOrientationInfo.Vertical;
				reader.Area = new ImGearRectangle(1, 2, 30, 40);
				reader.AppendCheckSum = true;
				reader.IncludeControlCharacters = true;
				reader.ReturnPossibleBarcodes = true;
				reader.ScanDistance = 9;
				reader.CPUOptimizationEnabled = true;
				reader.AustralianPostCustomDecodeMode = ImGearBarcodeAustralianPostCustomDecodeType.TableC;
				saved = barcode.WriteToStream();
			}

			ImGearBarcode restored = new ImGearBarcode();
			restored.ReadFromStream(saved);
			ImGearBarcodeReader copy = restored.Reader;
			Assert.Equal(7, copy.MaximumBarcodes);
			Assert.Equal(ImGearBarcodeInkColorInfo.White, copy.InkColor);
			Assert.Equal(ImGearBarcodeOrientationInfo.Vertical, copy.Orientation);
			Assert.Equal(new ImGearRectangle(1, 2, 30, 40), copy.Area);
			Assert.True(copy.AppendCheckSum && copy.IncludeControlCharacters && copy.ReturnPossibleBarcodes && copy.CPUOptimizationEnabled);
			Assert.Equal(9, copy.ScanDistance);
			Assert.Equal(ImGearBarcodeAustralianPostCustomDecodeType.TableC, copy.AustralianPostCustomDecodeMode);
			Assert.Equal(saved, restored.WriteToStream());
			restored.Dispose();
			restored.Dispose();
		}

		[Fact]
		public void MalformedSettingsTextIsRefusedAndLeavesTheSettings()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				string saved = barcode.WriteToStream();
				Assert.Equal(9003, Assert.Throws<ImGearException>(() => barcode.ReadFromStream("MaximumBarcodes=5")).Id);
				Assert.Throws<ImGearException>(() => barcode.ReadFromStream(saved.Replace("MaximumBarcodes=100", "MaximumBarcodes=x")));
				Assert.Throws<ImGearException>(() => barcode.ReadFromStream(saved.Replace("InkColor=1", "InkColor=7")));
				Assert.Equal(saved, barcode.WriteToStream());
			}
		}

		[Fact]
		public void InvalidReaderSettingIsRefused()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				Assert.Throws<ImGearException>(() => barcode.Reader.MaximumBarcodes = 0);
				Assert.Throws<ImGearException>(() => barcode.Reader.InkColor = (ImGearBarcodeInkColorInfo)5);
				Assert.Equal(100, barcode.Reader.MaximumBarcodes);
			}
		}

		[Fact]
		public void TheWorkerIsExtractedFromTheAssemblyIntoItsFolder()
		{
			using (new ImGearBarcode())
			using (Stream resource = typeof(ImGearBarcode).Assembly.GetManifestResourceStream("Barcode.IG19BCW.DLL"))
			using (MemoryStream worker = new MemoryStream())
			{
				resource.CopyTo(worker);
				string path = new NativeLoader().GetLoadedPath();
				Assert.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), path);
				Assert.Equal(worker.ToArray(), File.ReadAllBytes(path));
			}
		}

		[Fact]
		public void NoFeatureIsLicensed()
		{
			using (ImGearBarcode barcode = new ImGearBarcode())
			{
				foreach (ImGearBarcodeLicenseFeature feature in Enum.GetValues(typeof(ImGearBarcodeLicenseFeature)))
					Assert.False(barcode.IsFeatureLicensed(feature));
			}
		}
	}
}
