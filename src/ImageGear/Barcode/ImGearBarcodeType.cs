namespace ImageGear.Barcode
{
	/// <summary>
	/// Specifies the barcode symbologies that can be read and written. Each value is the symbology's
	/// bit in the worker's type mask; UnknownBarcode has none.
	/// </summary>
	[System.ComponentModel.Browsable(true)]
	public enum ImGearBarcodeType
	{
		/// <summary>
		/// No barcode type: an unrecognised result, or no type enabled.
		/// </summary>
		UnknownBarcode = 0x00000000,

		/// <summary>
		/// Industry 2 of 5.
		/// </summary>
		Industry2of5Barcode = 0x00000001,

		/// <summary>
		/// Interleaved 2 of 5.
		/// </summary>
		Interleaved2of5Barcode = 0x00000002,

		/// <summary>
		/// IATA 2 of 5.
		/// </summary>
		IATA2of5Barcode = 0x00000004,

		/// <summary>
		/// DataLogic 2 of 5.
		/// </summary>
		DataLogic2of5Barcode = 0x00000008,

		/// <summary>
		/// Inverted 2 of 5.
		/// </summary>
		Invert2of5Barcode = 0x00000010,

		/// <summary>
		/// BCD Matrix.
		/// </summary>
		BCDMatrixBarcode = 0x00000020,

		/// <summary>
		/// Matrix 2 of 5.
		/// </summary>
		Matrix2of5Barcode = 0x00000040,

		/// <summary>
		/// Code 32.
		/// </summary>
		Code32Barcode = 0x00000080,

		/// <summary>
		/// Code 39.
		/// </summary>
		Code39Barcode = 0x00000100,

		/// <summary>
		/// Codabar.
		/// </summary>
		CodabarBarcode = 0x00000200,

		/// <summary>
		/// Code 93.
		/// </summary>
		Code93Barcode = 0x00000400,

		/// <summary>
		/// Code 128.
		/// </summary>
		Code128Barcode = 0x00000800,

		/// <summary>
		/// EAN-13.
		/// </summary>
		EAN13Barcode = 0x00001000,

		/// <summary>
		/// EAN-8.
		/// </summary>
		EAN8Barcode = 0x00002000,

		/// <summary>
		/// UPC-A.
		/// </summary>
		UPCABarcode = 0x00004000,

		/// <summary>
		/// UPC-E.
		/// </summary>
		UPCEBarcode = 0x00008000,

		/// <summary>
		/// Five digit add-on.
		/// </summary>
		Add5Barcode = 0x00010000,

		/// <summary>
		/// Two digit add-on.
		/// </summary>
		Add2Barcode = 0x00020000,

		/// <summary>
		/// EAN-128.
		/// </summary>
		EAN128Barcode = 0x00040000,

		/// <summary>
		/// Patch code.
		/// </summary>
		PatchCodeBarcode = 0x00080000,

		/// <summary>
		/// PostNet.
		/// </summary>
		PostNetBarcode = 0x00100000,

		/// <summary>
		/// PDF417.
		/// </summary>
		PDF417Barcode = 0x00200000,

		/// <summary>
		/// Data Matrix.
		/// </summary>
		DataMatrixBarcode = 0x00400000,

		/// <summary>
		/// Code 39 extended.
		/// </summary>
		Code39ExtendedBarcode = 0x00800000,

		/// <summary>
		/// Code 93 extended.
		/// </summary>
		Code93ExtendedBarcode = 0x01000000,

		/// <summary>
		/// QR Code.
		/// </summary>
		QRCodeBarcode = 0x02000000,

		/// <summary>
		/// Intelligent Mail.
		/// </summary>
		IntelligentMailBarcode = 0x04000000,

		/// <summary>
		/// Royal Post 4-State.
		/// </summary>
		RoyalPost4StateBarcode = 0x08000000,

		/// <summary>
		/// Australian Post 4-State.
		/// </summary>
		AustralianPost4StateBarcode = 0x10000000,

		/// <summary>
		/// Aztec.
		/// </summary>
		AztecBarcode = 0x20000000
	}
}
