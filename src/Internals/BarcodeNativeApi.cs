/*
 * Declares the entry points of the barcode worker as platform-invoke imports, grouped into toolkit
 * setup, reader settings, scanning results and writers. Handles travel as IntPtr values: a call
 * fills one through an out parameter, and later calls take it as their first argument, as
 * ImGearBarcodeWriterBase does with its writer handle. Strings go in as UTF-16 where
 * CharSet.Unicode is set, while text coming back arrives as a raw pointer that the caller
 * converts. The wrapper checks the returned number after each call before it reads any out value.
 */
#define CODE_ANALYSIS

using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Internals
{
	/// <summary>
	/// The calls into the barcode worker, IG19BCW.DLL. Every call returns a worker error number,
	/// 0 on success, which ErrorReporter maps.
	/// </summary>
	internal static class BarcodeNativeApi
	{
		/// <summary>
		/// Every import and Initialize name the worker through this one constant, so the file that
		/// NativeLoader prepares is the file the imports bind to; changing the name here keeps all
		/// of them in step.
		/// </summary>
		private const string Worker = "IG19BCW.DLL";

		/// <summary>
		/// The marshalled function pointer does not keep a delegate of this type alive, so whoever
		/// registers one must hold a reference for as long as the worker may call it. The bool
		/// return is marshalled as a 4-byte Win32 BOOL.
		/// </summary>
		internal delegate bool NativeCallback(IntPtr handle);

		/// <summary>
		/// Makes the worker ready: NativeLoader extracts it from this assembly and loads it.
		/// </summary>
		internal static void Initialize()
		{
			// Run this before the first call to any import here, because each import binds to the
			// worker by file name on its first call; the assembly's version string goes to the
			// loader with the name.
			new NativeLoader().EnsureNativeLibrary(Worker, typeof(BarcodeNativeApi).Assembly.GetName().Version.ToString(), null);
		}

		#region Toolkit

		/// <summary>
		/// Fills the toolkit handle that the other toolkit calls take; name is sent as UTF-16.
		/// </summary>
		[DllImport(Worker, CharSet = CharSet.Unicode)]
		internal static extern int OpenToolkitLibrary(out IntPtr toolkit, string name, int flags);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeTransferToHdl(IntPtr toolkit, out IntPtr barcode);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeLicenseGenerateFixedAppendable(IntPtr barcode, int key1, int key2, int key3, int key4);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeLicenseActivate(IntPtr barcode, int mode);

		[DllImport(Worker)]
		internal static extern int ImGWorkLoaderSetErrorCallback(IntPtr toolkit, NativeCallback callback, int flags);

		[DllImport(Worker)]
		internal static extern int ImGWorkLoaderResetErrorCallback();

		[DllImport(Worker)]
		internal static extern int ImGBarcodeCreateFromUnlocked(IntPtr toolkit, out IntPtr barcode);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeDelete(IntPtr barcode);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeLicenseClose(IntPtr toolkit);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeGetReaders(IntPtr barcode, out IntPtr readers);

		[DllImport(Worker, CharSet = CharSet.Unicode)]
		internal static extern int ImGBarcodeSetReaders(IntPtr barcode, string readers);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeGetLineScanningAlgorithm(IntPtr barcode, out int algorithm);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeSetLineScanningAlgorithm(IntPtr barcode, int algorithm);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeGetGlobalRecognitionMode(IntPtr barcode, out int mode);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeSetGlobalRecognitionMode(IntPtr barcode, int mode);

		[DllImport(Worker)]
		internal static extern int ImGBarcodeWriteToStream(IntPtr barcode, out IntPtr stream);

		[DllImport(Worker, CharSet = CharSet.Unicode)]
		internal static extern int ImGBarcodeReadFromStream(IntPtr barcode, string stream);

		#endregion

		#region Reader settings

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderFlagValue(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderFlagValue(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderMaximumBarcodes(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderMaximumBarcodes(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderInkColor(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderInkColor(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderNoControlChars(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderNoControlChars(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderOrientation(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderOrientation(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderReturnPossibleBarcode(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderReturnPossibleBarcode(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderAoIRect(IntPtr reader, out int left, out int top, out int width, out int height);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderAoIRect(IntPtr reader, int left, int top, int width, int height);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderOptimizationOnCPU(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderOptimizationOnCPU(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetAustralianPostBarcodeReaderCustomDecodeType(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetAustralianPostBarcodeReaderCustomDecodeType(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderScanDistance(IntPtr reader, out int value);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderScanDistance(IntPtr reader, int value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderPerformance(IntPtr reader, out IntPtr performance);

		/// <summary>
		/// The types value is a mask of ImGearBarcodeType bits: QR Code (0x02000000) together with
		/// PDF417 (0x00200000) gives 0x02200000, and UnknownBarcode adds nothing to it.
		/// </summary>
		[DllImport(Worker)]
		internal static extern int IGGetBarcodeReaderBarcodeTypes(IntPtr reader, out int types);

		[DllImport(Worker)]
		internal static extern int IGSetBarcodeReaderBarcodeTypes(IntPtr reader, int types);

		#endregion

		#region Scanning and results

		/// <summary>
		/// Height comes before width here, the reverse of the rectangle calls; count returns how
		/// many barcodes were found, and the result calls below take an index. paletteLength gives
		/// the number of entries in palette.
		/// </summary>
		[DllImport(Worker)]
		internal static extern int IGProcessResourceEx(IntPtr reader, int height, int width, int stride, int negative, IntPtr pixels, out int count, int bitDepth, int[] palette, int paletteLength);

		[DllImport(Worker)]
		internal static extern int IGProcessGDIResource(IntPtr reader, IntPtr hBitmap, out int count);

		/// <summary>
		/// The area comes back as left, top, width and height, the order in which the example
		/// program prints it.
		/// </summary>
		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultArea(IntPtr reader, int index, out int x, out int y, out int width, out int height);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultPoint1(IntPtr reader, int index, out int x, out int y);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultPoint2(IntPtr reader, int index, out int x, out int y);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultPoint3(IntPtr reader, int index, out int x, out int y);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultPoint4(IntPtr reader, int index, out int x, out int y);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultSkew(IntPtr reader, int index, out int skew);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultConfidence(IntPtr reader, int index, out int confidence);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultCheckSumValid(IntPtr reader, int index, out int valid);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultCheckSumChars(IntPtr reader, int index, out int count);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultLength(IntPtr reader, int index, out int length);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultType(IntPtr reader, int index, out int type);

		/// <summary>
		/// Value and name come back as raw pointers, not marshalled strings; the caller converts
		/// them, as GetWriterResults does for the created text with Marshal.PtrToStringUni.
		/// </summary>
		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultValue(IntPtr reader, int index, out IntPtr value);

		/// <summary>
		/// With CharSet.Unicode the out char is one UTF-16 code unit; IGGetBarcodeResultByte reads
		/// the result as bytes instead.
		/// </summary>
		[DllImport(Worker, CharSet = CharSet.Unicode)]
		internal static extern int IGGetBarcodeResultChar(IntPtr reader, int index, int charIndex, out char value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultByte(IntPtr reader, int index, int byteIndex, out byte value);

		[DllImport(Worker)]
		internal static extern int IGGetBarcodeResultName(IntPtr reader, int index, out IntPtr name);

		#endregion

		#region Writers

		/// <summary>
		/// ImGearBarcodeWriterBase calls these in a fixed order: create the writer; set type, value
		/// and check sum; ImGearBcWriterCreateBarcode; then symbol size and created text; then the
		/// modules. Dispose ends with ImGearBcWriterDelete and zeroes the handle, so a second
		/// Dispose makes no call.
		/// </summary>
		[DllImport(Worker)]
		internal static extern int ImGearBcWriterCreate(IntPtr barcode, out IntPtr writer);

		[DllImport(Worker)]
		internal static extern int ImGearBcWriterDelete(IntPtr writer);

		[DllImport(Worker)]
		internal static extern int ImGearBcWritersetBarcodeType(IntPtr writer, int type);

		[DllImport(Worker, CharSet = CharSet.Unicode)]
		internal static extern int ImGearBcWritersetValue(IntPtr writer, string value);

		[DllImport(Worker)]
		internal static extern int ImGearBcWritersetCheckSum(IntPtr writer, int enable);

		[DllImport(Worker)]
		internal static extern int ImGearBcWriterCreateBarcode(IntPtr writer);

		[DllImport(Worker)]
		internal static extern int ImGearBcWritergetSymbolSize(IntPtr writer, out int width, out int height);

		[DllImport(Worker)]
		internal static extern int ImGearBcWritergetTextCreated(IntPtr writer, out IntPtr text);

		/// <summary>
		/// The modules buffer holds one byte per module, row by row, width times height long, and a
		/// nonzero byte is drawn black. A Code 128 symbol has height 1, so its buffer is a single
		/// row, while a 21 by 21 QR Code needs 441 bytes.
		/// </summary>
		[DllImport(Worker)]
		internal static extern int ImGearBcWritergetModules(IntPtr writer, byte[] modules, int length);

		/// <summary>
		/// The PDF417 setters belong before ImGearBcWriterCreateBarcode, and the get calls after it
		/// report the rows, columns and error correction level that the created symbol uses.
		/// </summary>
		[DllImport(Worker)]
		internal static extern int ImGearBcWriterPDF417setRows(IntPtr writer, int rows);

		[DllImport(Worker)]
		internal static extern int ImGearBcWriterPDF417setColumns(IntPtr writer, int columns);

		[DllImport(Worker)]
		internal static extern int ImGearBcWriterPDF417setErrorCorrectionLevel(IntPtr writer, int level);

		[DllImport(Worker)]
		internal static extern int ImGearBcWriterPDF417getRowsCreated(IntPtr writer, out int rows);

		[DllImport(Worker)]
		internal static extern int ImGearBcWriterPDF417getColumnsCreated(IntPtr writer, out int columns);

		[DllImport(Worker)]
		internal static extern int ImGearBcWriterPDF417getErrorCorrectionLevelUsed(IntPtr writer, out int level);

		#endregion
	}
}
