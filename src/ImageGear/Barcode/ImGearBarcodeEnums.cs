using System;
using System.Security.Permissions;

using ImageGear.Barcode;
using Internals;

namespace ImageGear.Barcode
{
	/// <summary>
	/// Custom decode options for the Australian Post barcode
	/// </summary>
	[System.ComponentModel.Browsable(true)]
	public enum ImGearBarcodeAustralianPostCustomDecodeType
	{
		/// <summary>
		/// Decode using bar states. This is the default setting.
		/// </summary>
		BarStates,

		/// <summary>
		/// Decode using table N.
		/// </summary>
		TableN,

		/// <summary>
		/// Decode using table C.
		/// </summary>
		TableC,

		/// <summary>
		/// Do not use custom decode.
		/// </summary>
		NoCustomDecode,
	}

	/// <summary>
	/// Represents the ErrorCorrectionLevel for the PDF417 symbology implementation.
	/// Determines how resilient the symbol is to being smudged or damaged.
	/// </summary>
	public enum ImGearBarcodePDF417ErrorCorrectionLevel
	{
		/// <summary>
		/// Enables the algorithm to automatically pick the best suited level
		/// of error correction.
		/// </summary>
		ErrorCorrectionAuto = -1,

		/// <summary>
		/// This level of error correction gives the least robustness of the symbol
		/// to damage but results in the greatest pdf417 symbol capacity.
		/// </summary>
		ErrorCorrection0,

		/// <con-holder name="ErrorCorrection1"></con-holder>
		ErrorCorrection1,

		/// <con-holder name="ErrorCorrection2"></con-holder>
		ErrorCorrection2,

		/// <con-holder name="ErrorCorrection3"></con-holder>
		ErrorCorrection3,

		/// <con-holder name="ErrorCorrection4"></con-holder>
		ErrorCorrection4,

		/// <con-holder name="ErrorCorrection5"></con-holder>
		ErrorCorrection5,

		/// <con-holder name="ErrorCorrection6"></con-holder>
		ErrorCorrection6,

		/// <con-holder name="ErrorCorrection7"></con-holder>
		ErrorCorrection7,

		/// <con-holder name="ErrorCorrection8"></con-holder>
		ErrorCorrection8
	}

	/// <summary>
	/// Represents the enumeration of the data matrix sizes.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "reviewed and acceptable")]
	public enum ImGearBarcodeDataMatrixSizes
	{
		/// <summary>
		/// The rows and columns are calculated automatically.
		/// </summary>
		AutoRowsAndColumns = -1,

		/// <con-holder name="Rows10Columns10"/>
		Rows10Columns10 = (10 << 8) + 10,

		/// <con-holder name="Rows12Columns12"/>
		Rows12Columns12 = (12 << 8) + 12,

		/// <con-holder name="Rows14Columns14"/>
		Rows14Columns14 = (14 << 8) + 14,

		/// <con-holder name="Rows16Columns16"/>
		Rows16Columns16 = (16 << 8) + 16,

		/// <con-holder name="Rows18Columns18"/>
		Rows18Columns18 = (18 << 8) + 18,

		/// <con-holder name="Rows20Columns20"/>
		Rows20Columns20 = (20 << 8) + 20,

		/// <con-holder name="Rows22Columns22"/>
		Rows22Columns22 = (22 << 8) + 22,

		/// <con-holder name="Rows24Columns24"/>
		Rows24Columns24 = (24 << 8) + 24,

		/// <con-holder name="Rows26Columns26"/>
		Rows26Columns26 = (26 << 8) + 26,

		/// <con-holder name="Rows32Columns32"/>
		Rows32Columns32 = (32 << 8) + 32,

		/// <con-holder name="Rows36Columns36"/>
		Rows36Columns36 = (36 << 8) + 36,

		/// <con-holder name="Rows40Columns40"/>
		Rows40Columns40 = (40 << 8) + 40,

		/// <con-holder name="Rows44Columns44"/>
		Rows44Columns44 = (44 << 8) + 44,

		/// <con-holder name="Rows48Columns48"/>
		Rows48Columns48 = (48 << 8) + 48,

		/// <con-holder name="Rows52Columns52"/>
		Rows52Columns52 = (52 << 8) + 52,

		/// <con-holder name="Rows64Columns64"/>
		Rows64Columns64 = (64 << 8) + 64,

		/// <con-holder name="Rows72Columns72"/>
		Rows72Columns72 = (72 << 8) + 72,

		/// <con-holder name="Rows80Columns80"/>
		Rows80Columns80 = (80 << 8) + 80,

		/// <con-holder name="Rows88Columns88"/>
		Rows88Columns88 = (88 << 8) + 88,

		/// <con-holder name="Rows96Columns96"/>
		Rows96Columns96 = (96 << 8) + 96,

		/// <con-holder name="Rows104Columns104"/>
		Rows104Columns104 = (104 << 8) + 104,

		/// <con-holder name="Rows120Columns120"/>
		Rows120Columns120 = (120 << 8) + 120,

		/// <con-holder name="Rows132Columns132"/>
		Rows132Columns132 = (132 << 8) + 132,

		/// <con-holder name="Rows144Columns144"/>
		Rows144Columns144 = (144 << 8) + 144,

		/// <con-holder name="Rows8Columns18"/>
		Rows8Columns18 = (8 << 8) + 18,

		/// <con-holder name="Rows8Columns32"/>
		Rows8Columns32 = (8 << 8) + 32,

		/// <con-holder name="Rows12Columns26"/>
		Rows12Columns26 = (12 << 8) + 26,

		/// <con-holder name="Rows12Columns36"/>
		Rows12Columns36 = (12 << 8) + 36,

		/// <con-holder name="Rows16Columns36"/>
		Rows16Columns36 = (16 << 8) + 36,

		/// <con-holder name="Rows16Columns48"/>
		Rows16Columns48 = (16 << 8) + 48
	}


	/// <summary>
	/// Specifies the colors that barcodes might have.
	/// </summary>
	[System.ComponentModel.Browsable(true)]
	public enum ImGearBarcodeInkColorInfo
	{
		/// <summary>
		/// The color is unknown. You will not be able to read the barcodes when the InkColorInfo
		/// is unknown. This is not a valid setting when you create barcodes.
		/// </summary>
		Unknown,

		/// <summary>
		/// The barcode is black with a white background.
		/// </summary>
		Black,

		/// <summary>
		/// The barocode is white with a black background.
		/// </summary>
		White,
	}


	/// <summary>
	/// Orientation information, add this constant into option code to specify the orientation of the barcode value string.
	/// </summary>
	[System.ComponentModel.Browsable(true)]
	public enum ImGearBarcodeOrientationInfo
	{

		/// <summary>
		/// Enables orientation detection or orientation specification.
		/// </summary>
		HorizontalVertical = 0,

		/// <summary>
		/// Specifies horizontal orientation when orientation specification is enabled.
		/// </summary>
		Horizontal = 1,

		/// <summary>
		/// Specifies vertical orientation when orientation specification is enabled.
		/// </summary>
		Vertical = 2,

		/// <summary>
		/// Specifies 90-degree diagonal orientation when orientation specification is enabled.
		/// </summary>
		HorizontalVerticalDiagonal = 3,

	}


	/// <summary>
	/// Specifies what kind of text information the barcode has.
	/// </summary>
	/// <remarks><para><b>ShowValue</b> is used for the Barcode.ShowTextInfo.</para></remarks>
	[System.ComponentModel.Browsable(true)]
	public enum ImGearBarcodeShowTextInfo
	{
		/// <summary>
		/// Specifies no text information about barcode symbol.
		/// </summary>
		None,


		/// <summary>
		/// Specifies value stings.
		/// </summary>
		Value,


		/// <summary>
		/// Specifies value stings and check sum string.
		/// </summary>
		ValueAndCheckSum,

		/// <summary>
		/// Specifies value, check sum strings and human readable interpretation strings.
		/// </summary>
		All,
	}
}

namespace Internals
{
	/// <summary>Set of package licensable features.</summary>
	[Flags]
	internal enum LicenseFeatureFlags
	{
		Barcode_1D = 0x00,

		Barcode_1D2D = 0x01,

		Barcode_Unlimited_Speed = 0x02
	}

	/// <summary>Representation of version of the package.</summary>
	[System.ComponentModel.Browsable(false)]
	internal enum BuildMode
	{
		Production = 0,

		Development = 1,

		Detailed = 2
	}

}

namespace ImageGear.Barcode
{
	/// <summary>
	/// Specifies the license features.
	/// </summary>
	public enum ImGearBarcodeLicenseFeature
	{
		/// <summary>
		/// Licensed for 1D barcodes to be enabled.
		/// </summary>
		Barcode1D = 0x00,

		/// <summary>
		/// Licensed for 1D and 2D barcodes to be enabled.
		/// </summary>
		Barcode1D2D = 0x01,

		/// <summary>
		/// Licensed for unlimited speed.
		/// </summary>
		UnlimitedSpeed = 0x02
	}
}
