using System.Diagnostics.CodeAnalysis;

using ImageGear.Core;
using Internals;

#pragma warning disable 1591


namespace ImageGear.Barcode
{
	/// <summary>
	/// Provides the properties and methods to define and create a PDF417 barcode.
	/// </summary>
	/// <remarks>
	/// <para>
	/// PDF417 barcodes are stacked, two-dimensional, multi-row barcodes. The PDF417 barcode specification consists of definitions for the barcode itself,
	/// the data encoding structure, error protection, as well as optional structures for data concatenation.
	/// </para>
	/// </remarks>
	/// <seealso cref="ImGearBarcode"/>
	public class ImGearBarcodeWriterPDF417 : ImGearBarcodeWriterBase
	{
		// Barcode Writer Parameters
		private int mParameterRows;
		private int mParameterColumns;
		private ImGearBarcodePDF417ErrorCorrectionLevel mParameterErrorCorrectionLevel;
		private int[] mEccOptions = new int[]{0};

		// Barcode Writer Result Settings
		private int mResultRowsCreated;
		private int mResultColumnsCreated;
		private ImGearBarcodePDF417ErrorCorrectionLevel mResultErrorCorrectionLevelUsed;


		/// <summary>
		/// Rows and columns start at -1 and the level starts at automatic, so a writer whose
		/// settings are never changed leaves the symbol size to the engine.
		/// </summary>
		public ImGearBarcodeWriterPDF417(ImGearBarcode barcodeParent)
			: base(barcodeParent) 
		{
			this.mParameterRows = -1;
			this.mParameterColumns = -1;
			this.mParameterErrorCorrectionLevel = ImGearBarcodePDF417ErrorCorrectionLevel.ErrorCorrectionAuto;
		}

		#region PDF417 Parameters

		/// <summary>
		/// Gets or sets the number of rows for the PDF417 barcode.
		/// </summary>
		/// <value>
		/// <para>
		/// A value which must be in the inclusive range 3 to 90, or -1 which
		/// lets the number of rows be computed automatically.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// You can read the number of Rows and Columns created using the RowsCreated and ColumnsCreated properties.
		/// </para>
		/// </remarks>
		public int Rows {
			get { return this.mParameterRows; }
			set {
				// An out-of-range value throws and leaves the stored row count unchanged. -1 is
				// the only value outside 3..90 that is accepted.
				if (((value >= 3) && (value <= 90)) || (value == -1))
					this.mParameterRows = value;
				else ErrorReporter.ThrowMappedError(9101);
			}
		}

		/// <summary>
		/// Gets or sets the number of Columns for the PDF417 barcode.
		/// </summary>
		/// <value>
		/// <para>
		/// A value which must be in the inclusive range 1 to 30, or -1 which
		/// lets the number of columns be computed automatically.
		/// </para>
		/// </value>
		/// <remarks>
		/// <para>
		/// You can read the number of Rows and Columns created using the RowsCreated and ColumnsCreated
		/// properties.
		/// </para>
		/// </remarks>

		public int Columns { 
			get { return mParameterColumns; }
			set {
				// This follows the same rule as Rows, with a range of 1..30. A rejected value
				// never reaches the engine.
				if (((value >= 1) && (value <= 30)) || (value == -1))
					this.mParameterColumns = value;
				else ErrorReporter.ThrowMappedError(9102);
			}
		}

		public ImGearBarcodePDF417ErrorCorrectionLevel ErrorCorrectionLevel
		{
			get { return this.mParameterErrorCorrectionLevel; }
			set { this.mParameterErrorCorrectionLevel = value; }
		}

		#endregion

		#region PDF417 Result Settings

		/// <summary>
		/// Gets the number of Rows created for the barcode's data if auto values are used.
		/// </summary>
		/// <value>The number of rows.</value>
		/// <remarks>
		/// <para>
		/// This read-only property provides the Rows created when auto values for the rows and columns are used.
		/// </para>
		/// </remarks>
		public int RowsCreated { get { return this.mResultRowsCreated; } }

		/// <summary>
		/// Gets the number of Columns created for the barcode's data if auto values are used.
		/// </summary>
		/// <value>The number of columns.</value>
		/// <remarks>
		/// <para>
		/// This read-only property provides the Columns created when auto values for the rows and columns are used.
		/// </para>
		/// </remarks>
		public int ColumnsCreated { get { return this.mResultColumnsCreated; } }

		/// <summary>
		/// Gets the error correction level that was used to create the barcode.
		/// </summary>
		/// <value>The error correction level used.</value>
		/// <remarks>
		/// <para>
		/// This read-only property provides the error correction level used for the created barcode.
		/// </para>
		/// </remarks>
		public ImGearBarcodePDF417ErrorCorrectionLevel ErrorCorrectionLevelUsed 
		{ 
			get { return this.mResultErrorCorrectionLevelUsed; } 
		}

		#endregion
		#region Barcode LoadWriterParameters / GetWriterResults methods

		/// <summary>
		/// This method sends the specific parameter information to the barcode worker.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Each barcode type has its own set of parameters that are set in its derived class and then
		/// sent to the barcode worker by calling this method.
		/// </para>
		/// </remarks>
		protected internal override void LoadWriterParameters()
		{
			// The barcode type is set first, before the base call and the PDF417-specific setters
			// run.
			this.WorkerBarcodeType = (int)ImGearBarcodeType.PDF417Barcode;

			base.LoadWriterParameters();

			// Barcode Writer Parameters			

			int ReturnCode = BarcodeNativeApi.ImGearBcWriterPDF417setRows(this.BarcodeId, this.mParameterRows);
			// Each native setter returns 0 on success. Any other code becomes an exception, so the
			// setters after the first failure are skipped.
			if(ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);

			ReturnCode = BarcodeNativeApi.ImGearBcWriterPDF417setColumns(this.BarcodeId, this.mParameterColumns);
			if(ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);


			// The enum is passed as its underlying int, so its numeric values must line up with
			// the engine's levels.
			ReturnCode = BarcodeNativeApi.ImGearBcWriterPDF417setErrorCorrectionLevel(this.BarcodeId, (int)this.mParameterErrorCorrectionLevel);
			if(ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);
		}

		/// <summary>
		/// Receives the results of the barcode creation process.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The barcode worker sends back information that is specific
		/// to the barcode on which it has just been working.
		///	This method retrieves that information.
		/// </para>
		/// </remarks>
		protected internal override void GetWriterResults()
		{
			// Base results are read first, so a failure there throws before any PDF417 result is
			// touched.
			base.GetWriterResults(); 

			// Barcode Writer Results
			int ReturnCode = BarcodeNativeApi.ImGearBcWriterPDF417getColumnsCreated(this.BarcodeId, out this.mResultColumnsCreated);
			if(ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);

			ReturnCode = BarcodeNativeApi.ImGearBcWriterPDF417getRowsCreated(this.BarcodeId, out this.mResultRowsCreated);
			if(ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);

			int errorCorrectionLevelUsed;
			ReturnCode = BarcodeNativeApi.ImGearBcWriterPDF417getErrorCorrectionLevelUsed(this.BarcodeId, out errorCorrectionLevelUsed);
			if(ReturnCode != 0)
			{
				ErrorReporter.ThrowMappedError(ReturnCode);
				return;
			}
			// The level is assigned only after a successful call. On failure the previous value
			// stays in place.
			this.mResultErrorCorrectionLevelUsed = (ImGearBarcodePDF417ErrorCorrectionLevel)errorCorrectionLevelUsed;
		}
		#endregion
	}
}
