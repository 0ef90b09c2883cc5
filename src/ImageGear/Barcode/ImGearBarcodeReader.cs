#define CODE_ANALYSIS

namespace ImageGear.Barcode {

    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using ImageGear.Core;
    using ImageGear.Formats;
    using ImageGear.Processing;
    using Internals;

    /// <summary>
    /// The barcode reader is used to read one or more barcodes from
    /// an image.
    /// </summary>
    public class ImGearBarcodeReader {

        #region Fields

        /// <summary>
        /// This list is built from the native mask at construction and pushed back before each
        /// scan.
        /// </summary>
        private Collection<ImGearBarcodeType> _barcodeTypes;    // Barcode types enabled.

        /// <summary>
        /// The handle is given by the creator. Every native call in this class uses it, and this
        /// class never frees it.
        /// </summary>
        private IntPtr _ghandle = IntPtr.Zero;                  // HND of the barcode reader to be used by native routines

        #endregion

        /// <summary>
        /// Create a new instance of the ImGear.Barcode.ImGearBarcodeReader class.
        /// </summary>
        /// 
        /// <param name="IGBarcodeReaderHandle">
        /// Handle to the IGBarcodeReader structure.
        /// </param>
        internal ImGearBarcodeReader(IntPtr IGBarcodeReaderHandle) {

            //This round about way of getting the HND is necessary so we don't have to expose the HND structure/type.
            _ghandle = IGBarcodeReaderHandle;

            // The enabled types are read from the native reader once, here. After this, the
            // managed collection becomes the source that BarcodeTypesSet pushes back before each
            // scan.
            _barcodeTypes = BarcodeTypesGet();
        }

        #region def_public_BarcodeReader_props_AppendCheckSum
        /// <summary>
        /// Gets or sets a value which determines whether or not the ImGearBarcodeReader should
        /// check the checksum on a decoded barcode. Most barcode formats calculate a checksum digit based
        /// upon the other digits in the barcode. This value is used to ensure that the decode operation
        /// was correct. If the calculated checksum value does not match the value in the barcode, the
        /// barcode will not be returned as a valid barcode. The benefit of enabling this option is to
        /// help eliminate an erroneous barcode reading, however, this is mathematically dependent upon the
        /// number of other digits in the barcode.
        /// </summary>
        /// 
        /// <exception cref="ImGearError">
        /// A general ImGear exception occurred. See the Message
        /// property of the ImGearError for a detailed description of
        /// the cause of the exception.
        /// </exception>
        public bool AppendCheckSum {

            #region def_AppendCheckSum_get
            get {

                Int32 err = 0;
                Int32 val = 0;

                // call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderFlagValue(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // Any non-zero value from the native flag reads as true.
                return Convert.ToBoolean(val);
            }
            #endregion

            #region def_AppendCheckSum_set

            #region def_ArgumentException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.AppendCheckSum</para>
            /// </exception>
            #endregion
            set {

                Int32 err = 0;

                // call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderFlagValue(_ghandle, Convert.ToInt32(value));

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_MaximumBarcodes
        /// <summary>
        /// Get or sets the maximum number of barcodes that can be returned.
        /// </summary>
        public int MaximumBarcodes {

            #region def_MaximumBarcodes_get
            get {

                Int32 err = 0;
                Int32 val = 0;

                // call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderMaximumBarcodes(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // The value is returned exactly as the native reader reports it.
                return val;
            }
            #endregion

            #region def_MaximumBarcodes_set

            #region def_ArgumentException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.MaximumBarcodes</para>
            /// </exception>
            #endregion
            set {

                Int32 err = 0;

                // call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderMaximumBarcodes(_ghandle, value);

                //check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_InkColor
        /// <summary>
        /// Gets or sets the color of the barcode in an image.
        /// </summary>
        public ImGearBarcodeInkColorInfo InkColor {

            #region def_InkColor_get
            get {

                Int32 err;
                Int32 val;

                // Call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderInkColor(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // This cast does not check the value. A native value outside the enum is still
                // returned as that number.
                return (ImGearBarcodeInkColorInfo)val;
            }
            #endregion

            #region def_InkColor_set

            #region def_NotSupportedException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.InkColor</para>
            /// </exception>
            #endregion

            #region def_InvalidEnumArgumentException
            /// <exception cref="InvalidEnumArgumentException">
            /// <para>Code 2236 - invalid enumerator argument for ImGearBarcodeReader.InkColor</para>
            /// </exception>
            #endregion

            set {

                Int32 err;

                // Call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderInkColor(_ghandle, Convert.ToInt32(value));

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_IncludeControlCharacters
        /// <summary>
        /// Gets or sets the specified value which indicates whether or not
        /// control characters in decoded barcodes should be returned.
        /// </summary>
        /// 
        /// <exception cref="ImGearError">
        /// A general ImGear exception occurred. See the Message
        /// property of the ImGearError for a detailed description of
        /// the cause of the exception.
        /// </exception>
        public bool IncludeControlCharacters {

            #region def_IncludeControlCharacters_get
            get {

                Int32 err = 0;
                Int32 val = 0;

                // call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderNoControlChars(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // The native value is converted with Convert.ToBoolean, so any non-zero value
                // reads as true.
                return Convert.ToBoolean(val);
            }
            #endregion

            #region def_IncludeControlCharacters_set
            
            #region def_ArgumentException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.IncludeControlCharacters</para>
            /// </exception>
            #endregion
            set {

                Int32 err = 0;

                // call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderNoControlChars(_ghandle, Convert.ToInt32(value));

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_Orientation
        /// <summary>
        /// Gets or sets a value which specifies the orientation of the barcodes you
        /// wish to recognize in the image.
        /// </summary>
        public ImGearBarcodeOrientationInfo Orientation {

            #region def_Orientation_get
            get {

                Int32 err;
                Int32 val;

                // Call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderOrientation(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // This cast does not check the value, so any integer the native reader reports is
                // returned.
                return (ImGearBarcodeOrientationInfo)val;
            }
            #endregion

            #region def_Orientation_set

            #region def_ArgumentException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.Orientation</para>
            /// </exception>
            #endregion

            #region def_InvalidEnumArgumentException
            /// <exception cref="InvalidEnumArgumentException">
            /// <para>Code 2236 - invalid enumerator argument for ImGearBarcodeReader.Orientation</para>
            /// </exception>
            #endregion

            set {

                Int32 err = 0;

                // call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderOrientation(_ghandle, Convert.ToInt32(value));

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_ReturnPossibleBarcodes
        /// <summary>
        /// Gets or sets a value which indicates whether to return possible barcodes determined
        /// in areas that are filled with black and white patterns. Certain image processing techniques
        /// may produce alterations in the original bar code that provide the same black and white
        /// pattern as a bar code would have. This property indicates whether those possible barcodes
        /// should be considered valid barcodes or not.
        /// </summary>
        /// 
        /// <exception cref="ImGearError">
        /// A general ImGear exception occurred. See the Message
        /// property of the ImGearError for a detailed description of
        /// the cause of the exception.
        /// </exception>
        /// 
        public bool ReturnPossibleBarcodes {

            #region def_ReturnPossibleBarcodes_get
            get {

                Int32 err;
                Int32 val;

                // call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderReturnPossibleBarcode(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // Any non-zero native value reads as true.
                return Convert.ToBoolean(val);
            }
            #endregion

            #region def_ReturnPossibleBarcodes_set

            #region def_ArgumentException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.ReturnPossibleBarcodes</para>
            /// </exception>
            #endregion
            set {

                Int32 err;

                // call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderReturnPossibleBarcode(_ghandle, Convert.ToInt32(value));

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_Area
        /// <summary>
        /// Gets or sets a value which specifies the area where the ImGear.Barcode.ImGearBarcodeReader should look
        /// for barcodes. If the rectangle is empty, the entire image will be searched.
        /// </summary>
        public ImGearRectangle Area {

            #region def_Area_get
            get {

                Int32 err;
                Int32 left;
                Int32 top;
                Int32 width;
                Int32 height;

                //Call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderAoIRect(_ghandle, out left, out top, out width, out height);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // The native area comes back as left, top, width and height. An empty rectangle
                // means the whole image is searched.
                ImGearRectangle rectangle = new ImGearRectangle(left, top, width, height);
                return rectangle;
            }
            #endregion

            #region def_Area_set

            #region def_ArgumentException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.Area</para>
            /// </exception>
            #endregion
            set {

                Int32 err;

                // Call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderAoIRect(_ghandle, value.Left, value.Top, value.Width, value.Height);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_CPUOptimizationEnabled
        /// <summary>
        /// Gets or sets a value which indicates whether CPU optimization is enabled.
        /// This property is retained for compatibility with BarcodeXpress.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Naming", "CA1705:LongAcronymsShouldBePascalCased", MessageId = "Member", Justification = "BarcodeXpress compatibility")]
        public bool CPUOptimizationEnabled {

            #region def_CPUOptimizationEnabled_get
            get {

                Int32 err;
                Int32 val;

                // call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderOptimizationOnCPU(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // Any non-zero native value reads as true.
                return Convert.ToBoolean(val);
            }
            #endregion

            #region def_CPUOptimizationEnabled_set

            #region def_ArgumentException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.CPUOptimizationEnabled</para>
            /// </exception>
            #endregion
            set {

                Int32 err;

                // call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderOptimizationOnCPU(_ghandle, Convert.ToInt32(value));

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_AustralianPostCustomDecodeMode
        /// <summary>
        /// Gets or sets the custom decode type of Australian Post barcodes.
        /// </summary>
        public ImGearBarcodeAustralianPostCustomDecodeType AustralianPostCustomDecodeMode {

            #region def_AustralianPostCustomDecodeMode_get
            get {

                Int32 err;
                Int32 val;

                // call barcode library to get value
                err = BarcodeNativeApi.IGGetAustralianPostBarcodeReaderCustomDecodeType(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // This cast does not check the value against the enum.
                return (ImGearBarcodeAustralianPostCustomDecodeType)val;
            }
            #endregion

            #region def_AustralianPostCustomDecodeMode_set

            #region def_InvalidEnumArgumentException
            /// <exception cref="InvalidEnumArgumentException">
            /// <para>Code 2236 - invalid enumerator argument for ImGearBarcodeReader.AustralianPostCustomDecodeType</para>
            /// </exception>
            #endregion

            set {

                Int32 err;

                // call barcode library to set value
                err = BarcodeNativeApi.IGSetAustralianPostBarcodeReaderCustomDecodeType(_ghandle, Convert.ToInt32(value));

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_ScanDistance
        /// <summary>
        /// Gets or sets a distance in pixels to scan a row or column for barcodes.
        /// </summary>
        public int ScanDistance {

            #region def_ScanDistance_get
            get {

                Int32 err;
                Int32 val;

                // Call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderScanDistance(_ghandle, out val);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }

                // The value is returned exactly as the native reader reports it, in pixels.
                return val;
            }
            #endregion

            #region def_ScanDistance_set

            #region def_ArgumentException
            /// <exception cref="ArgumentException">
            /// <para>Code 2049 - an invalid parameter was encountered while trying to
            /// ImGearBarcodeReader.ScanDistance</para>
            /// </exception>
            #endregion

            set {

                Int32 err = 0;

                // call barcode library to set value
                err = BarcodeNativeApi.IGSetBarcodeReaderScanDistance(_ghandle, value);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
            }
            #endregion
        }
        #endregion

        #region def_public_BarcodeReader_props_BarcodeTypes
        /// <summary>
        /// Gets a collection which indicates which barcode formats are supported for reading.
        /// </summary>
        public Collection<ImGearBarcodeType> BarcodeTypes {

            #region def_BarcodeTypes_get
            get {

                // This returns the live collection rather than a copy. Edits take effect on the
                // next Analyze or ReadResource.
                return _barcodeTypes;
            }
            #endregion

        }
        #endregion

        #region def_public_BarcodeReader_props_Performance
        /// <summary>
        /// Gets an XML document describing performance of the ImGearBarcodeReader class.
        /// </summary>
        public string Performance {

            #region def_Performance_get
            get {

                Int32 err;
                string val = String.Empty;
                IntPtr name;

                // call barcode library to get value
                err = BarcodeNativeApi.IGGetBarcodeReaderPerformance(_ghandle, out name);

                // check for errors
                if (err != 0) {

                    ErrorReporter.ThrowMappedError(err);
                }
                
                // The native reader returns a pointer to a UTF-16 string, which is copied into a
                // managed string here.
                val = Marshal.PtrToStringUni(name);

                return val;
            }
            #endregion
        }
        #endregion

        #region def_BarcodeTypesGet
        /// <summary>
        /// Gets a collection of ImGearBarcodeTypes which indicates which barcodes the reader is enabled for.
        /// </summary>
        [SpecialName]
        Collection<ImGearBarcodeType> BarcodeTypesGet() {

            Int32 err = 0;
            // barcodeTypes is a bit mask with one bit per symbology. The scratch array below is
            // sized to 32 entries, one per bit of an Int32.
            Int32 barcodeTypes;
            Int32 barcodesFound = 0;
            Int32 loopCounter;
            Collection<ImGearBarcodeType> types = new Collection<ImGearBarcodeType>();

            // call barcode library to get flags
            err = BarcodeNativeApi.IGGetBarcodeReaderBarcodeTypes(_ghandle, out barcodeTypes);

            // check for errors
            if (err != 0) {

                // it's not a big deal if we couldn't determine the number of barcode
                // types for this barcode reader, just throw an exception
                ErrorReporter.ThrowMappedError(err);
            }
            
            // allocate enough space for a list of all barcode types
            Array barcodes = new ImGearBarcodeType[32];

            // check which, if any barcode formats are set
            for (loopCounter = 0; loopCounter < barcodes.Length; loopCounter++) {

                // Each pass isolates one bit of the mask, and the case labels match that
                // single-bit value. For example, a mask of 0x00000900 has bits 8 and 11 set, so it
                // yields Code39Barcode and then Code128Barcode, in ascending bit order.
                switch (barcodeTypes & (1 << loopCounter)) {

                    // These bit values must stay identical to those in BarcodeTypesSet. A type
                    // read here and written back there should round-trip to the same mask.
                    case 0x00000001:
                        barcodes.SetValue(ImGearBarcodeType.Industry2of5Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000002:
                        barcodes.SetValue(ImGearBarcodeType.Interleaved2of5Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000004:
                        barcodes.SetValue(ImGearBarcodeType.IATA2of5Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000008:
                        barcodes.SetValue(ImGearBarcodeType.DataLogic2of5Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000010:
                        barcodes.SetValue(ImGearBarcodeType.Invert2of5Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000040:
                        barcodes.SetValue(ImGearBarcodeType.Matrix2of5Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000020:
                        barcodes.SetValue(ImGearBarcodeType.BCDMatrixBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000080:
                        barcodes.SetValue(ImGearBarcodeType.Code32Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000100:
                        barcodes.SetValue(ImGearBarcodeType.Code39Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000200:
                        barcodes.SetValue(ImGearBarcodeType.CodabarBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000400:
                        barcodes.SetValue(ImGearBarcodeType.Code93Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00000800:
                        barcodes.SetValue(ImGearBarcodeType.Code128Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00001000:
                        barcodes.SetValue(ImGearBarcodeType.EAN13Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00002000:
                        barcodes.SetValue(ImGearBarcodeType.EAN8Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00004000:
                        barcodes.SetValue(ImGearBarcodeType.UPCABarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00008000:
                        barcodes.SetValue(ImGearBarcodeType.UPCEBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00010000:
                        barcodes.SetValue(ImGearBarcodeType.Add5Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00020000:
                        barcodes.SetValue(ImGearBarcodeType.Add2Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00040000:
                        barcodes.SetValue(ImGearBarcodeType.EAN128Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00080000:
                        barcodes.SetValue(ImGearBarcodeType.PatchCodeBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00100000:
                        barcodes.SetValue(ImGearBarcodeType.PostNetBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00200000:
                        barcodes.SetValue(ImGearBarcodeType.PDF417Barcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00400000:
                        barcodes.SetValue(ImGearBarcodeType.DataMatrixBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x00800000:
                        barcodes.SetValue(ImGearBarcodeType.Code39ExtendedBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x01000000:
                        barcodes.SetValue(ImGearBarcodeType.Code93ExtendedBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x02000000:
                        barcodes.SetValue(ImGearBarcodeType.QRCodeBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x04000000:
                        barcodes.SetValue(ImGearBarcodeType.IntelligentMailBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x08000000:
                        barcodes.SetValue(ImGearBarcodeType.RoyalPost4StateBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x10000000:
                        barcodes.SetValue(ImGearBarcodeType.AustralianPost4StateBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                    case 0x20000000:
                        barcodes.SetValue(ImGearBarcodeType.AztecBarcode, barcodesFound);
                        barcodesFound++;
                        break;
                }
            }

            // we should have found at least one barcode format that is enabled
            if (barcodesFound == 0) {

                // if not, then set the default
                barcodes.SetValue(ImGearBarcodeType.UnknownBarcode, 0);
                // If this UnknownBarcode entry is written back by BarcodeTypesSet, it falls to the
                // default case. It therefore contributes no bit.
                barcodesFound = 1;
            }

            // now splice the barcode flags into an array 
            // of all flags which were set
            Array barcodeList = new ImGearBarcodeType[barcodesFound];
            // Only the filled prefix is copied. Slots past barcodesFound hold the enum's default
            // value and must not reach the caller.
            Array.Copy(barcodes, 0, barcodeList, 0, barcodesFound);

            // return the list
            foreach (ImGearBarcodeType flag in barcodeList) {

                types.Add(flag);
            }

            return types;
        }
        #endregion

        #region def_BarcodeTypesSet
        /// <summary>
        /// Sets an array of ImGearBarcodeTypes which indicates which barcodes the reader is enabled for.
        /// </summary>
        /// 
        /// <param name="barcodeTypes">
        /// Array of ImGearBarcodeTypes which indicates which barcodes the reader is enabled for.
        /// </param>
        /// 
        /// <exception cref="ImGearError">
        /// A general ImGear exception occurred. See the Message
        /// property of the ImGearError for a detailed description of
        /// the cause of the exception.
        /// </exception>
        [SpecialName]
        void BarcodeTypesSet(Collection<ImGearBarcodeType> barcodeTypes) {

            // This converts the managed list into the native bit mask. The result is
            // order-independent, and duplicates are harmless because OR-ing the same bit twice
            // changes nothing.
            Int32 err = 0;

            // Build a barcode flag value which represents all of the code types
            // specified.
            int barcodeFlags = 0;
            int loopCounter;

            if (barcodeTypes != null) {

                // An empty collection produces a zero mask, which is passed to the native reader
                // unchanged.
                for (loopCounter = 0; loopCounter < barcodeTypes.Count; loopCounter++) {

                    // The indexed item we are locating
                    ImGearBarcodeType value = barcodeTypes[loopCounter];
                    
                    // The bits for each type must equal the case labels in BarcodeTypesGet.
                    // Otherwise a type read from the engine would not round-trip.
                    switch (value) {

                        case ImGearBarcodeType.AustralianPost4StateBarcode:
                            barcodeFlags |= 0x10000000;
                            break;

                        case ImGearBarcodeType.AztecBarcode:
                            barcodeFlags |= 0x20000000;
                            break;

                        case ImGearBarcodeType.BCDMatrixBarcode:
                            barcodeFlags |= 0x00000020;
                            break;

                        case ImGearBarcodeType.Code32Barcode:
                            barcodeFlags |= 0x00000080;
                            break;

                        case ImGearBarcodeType.Code39Barcode:
                            barcodeFlags |= 0x00000100;
                            break;

                        case ImGearBarcodeType.Code39ExtendedBarcode:
                            barcodeFlags |= 0x00800000;
                            break;

                        case ImGearBarcodeType.CodabarBarcode:
                            barcodeFlags |= 0x00000200;
                            break;

                        case ImGearBarcodeType.Code93Barcode:
                            barcodeFlags |= 0x00000400;
                            break;

                        case ImGearBarcodeType.Code93ExtendedBarcode:
                            barcodeFlags |= 0x01000000;
                            break;

                        case ImGearBarcodeType.Code128Barcode:
                            barcodeFlags |= 0x00000800;
                            break;

                        case ImGearBarcodeType.Add5Barcode:
                            barcodeFlags |= 0x00010000;
                            break;

                        case ImGearBarcodeType.Add2Barcode:
                            barcodeFlags |= 0x00020000;
                            break;

                        case ImGearBarcodeType.DataLogic2of5Barcode:
                            barcodeFlags |= 0x00000008;
                            break;

                        case ImGearBarcodeType.DataMatrixBarcode:
                            barcodeFlags |= 0x00400000;
                            break;

                        case ImGearBarcodeType.EAN128Barcode:
                            barcodeFlags |= 0x00040000;
                            break;

                        case ImGearBarcodeType.EAN13Barcode:
                            barcodeFlags |= 0x00001000;
                            break;

                        case ImGearBarcodeType.EAN8Barcode:
                            barcodeFlags |= 0x00002000;
                            break;

                        case ImGearBarcodeType.IATA2of5Barcode:
                            barcodeFlags |= 0x00000004;
                            break;

                        case ImGearBarcodeType.Industry2of5Barcode:
                            barcodeFlags |= 0x00000001;
                            break;

                        case ImGearBarcodeType.Interleaved2of5Barcode:
                            barcodeFlags |= 0x00000002;
                            break;

                        case ImGearBarcodeType.IntelligentMailBarcode:
                            barcodeFlags |= 0x04000000;
                            break;

                        case ImGearBarcodeType.Invert2of5Barcode:
                            barcodeFlags |= 0x00000010;
                            break;

                        case ImGearBarcodeType.Matrix2of5Barcode:
                            barcodeFlags |= 0x00000040;
                            break;

                        case ImGearBarcodeType.PDF417Barcode:
                            barcodeFlags |= 0x00200000;
                            break;

                        case ImGearBarcodeType.PatchCodeBarcode:
                            barcodeFlags |= 0x00080000;
                            break;

                        case ImGearBarcodeType.PostNetBarcode:
                            barcodeFlags |= 0x00100000;
                            break;

                        case ImGearBarcodeType.QRCodeBarcode:
                            barcodeFlags |= 0x02000000;
                            break;

                        case ImGearBarcodeType.RoyalPost4StateBarcode:
                            barcodeFlags |= 0x08000000;
                            break;

                        case ImGearBarcodeType.UPCABarcode:
                            barcodeFlags |= 0x00004000;
                            break;

                        case ImGearBarcodeType.UPCEBarcode:
                            barcodeFlags |= 0x00008000;
                            break;
                        
                        // Values with no mapping, such as UnknownBarcode, add no bit. A list made
                        // only of such values therefore sends a zero mask.
                        default:
                            break;
                    }
                }
            }
            else {

                // A null collection raises a mapped error before anything is sent to the native
                // reader. The return after it is only reached if that call does not throw.
                ErrorReporter.ThrowMappedError(9001);
                return;
            }

            // call barcode library to set supported barcode formats
            err = BarcodeNativeApi.IGSetBarcodeReaderBarcodeTypes(_ghandle, barcodeFlags);

            // check for errors
            if (err != 0) {

                ErrorReporter.ThrowMappedError(err);
            }
        }
        #endregion

        #region def_public_BarcodeReader_methods_Analyze
        /// <summary>
        /// Analyze an image for barcodes.
        /// </summary>
        /// 
        /// <param name="page">
        /// An ImGearPage object representing the image to analyze.
        /// </param>
        /// 
        /// <exception cref="ImGearError">
        /// A general ImGear exception occurred. See the Message
        /// property of the ImGearError for a detailed description of
        /// the cause of the exception.
        /// </exception>
        /// 
        /// <returns>
        /// A Collection of ImGearBarcodeResult objects.
        /// </returns>
        public Collection<ImGearBarcodeResult> Analyze(ImGearPage page) {

            ImGearRectangle rect;
            Bitmap bmp;

            // Pages at 1, 8 or 24 bits per pixel are saved straight to a bitmap. These are the
            // only pixel formats ProcessResource accepts.
            if (page.DIB.BitDepth == 1) {
                using (bmp = ImGearFileFormats.SaveToBitmap(page, false))
                    return ProcessResource(bmp);
            }
            else if (page.DIB.BitDepth == 8) {
                using (bmp = ImGearFileFormats.SaveToBitmap(page, false))
                    return ProcessResource(bmp);
            }
            else if (page.DIB.BitDepth == 24) {
                using (bmp = ImGearFileFormats.SaveToBitmap(page, false))
                    return ProcessResource(bmp);
            }
            else {
                // Any other bit depth goes through the overload that takes the visible rectangle
                // and bilinear interpolation options, to produce a bitmap ProcessResource can
                // accept.
                rect = page.DIB.VisibleRect;
                using (bmp = ImGearFileFormats.SaveToBitmap(page, rect, false, null, null, null, ImGearInterpolationOptions.GetDefault(ImGearInterpolations.Bilinear), ImGearOptionsFlags.Normal, ImGearColorRGB.FromArgb(0, 0, 0), 42, 42))
                    return ProcessResource(bmp);
            }
        }
        #endregion

        #region def_ProcessResource
        Collection<ImGearBarcodeResult> ProcessResource(Bitmap image) {

            if (image == null) {
                throw new ArgumentNullException(StringDecryptor.GetString(2139348512));
            }

            int index = 0;
            int err;
            int count;
            int negative = 0;
            int bitDepth;
            Collection<ImGearBarcodeResult> results = new Collection<ImGearBarcodeResult>();

            // The collection handed out by BarcodeTypes is the same instance held here, so callers
            // edit it in place. It is written back to the native reader as a flag mask before
            // every scan. This means changes made after construction only reach the engine at this
            // point.
            BarcodeTypesSet(_barcodeTypes);

            // The native call needs an explicit bit depth. Any bitmap format other than these
            // three raises a mapped error before pixels are locked.
            switch (image.PixelFormat) {
                case PixelFormat.Format1bppIndexed:
                    bitDepth = 1;
                    break;
                case PixelFormat.Format8bppIndexed:
                    bitDepth = 8;
                    break;
                case PixelFormat.Format24bppRgb:
                    bitDepth = 24;
                    break;
                default:
                    // unsupported pixel format
                    ErrorReporter.ThrowMappedError(9003);
                    // This return is only reached if the error call does not throw. In that case
                    // the caller gets an empty collection.
                    return results;
            }

            // check which type of bitmap we have
            if (bitDepth == 1) {
                // A 1-bit image has a two-entry palette. Comparing the brightness of the two
                // entries tells the engine which index is ink.
                Color c1 = (Color)image.Palette.Entries.GetValue(0);
                Color c2 = (Color)image.Palette.Entries.GetValue(1);

                // For example, if entry 0 is white and entry 1 is black, entry 0 is brighter. That
                // sets negative to 1.
                if (c1.GetBrightness() > c2.GetBrightness()) {
                    // a negative pic, thus we want the CL_BLACK to be black
                    negative = 1;
                }
                else {
                    // a positive pic, thus we want the CL_BLACK to be white
                    negative = 0;
                }
            }

            // The palette is passed as ARGB integers for every bit depth. For 24-bit images it may
            // be empty, in which case a zero length is sent.
            int[] palette = new int[image.Palette.Entries.Length];

            for (int i = 0; i < palette.Length; i++) {
                palette[i] = image.Palette.Entries[i].ToArgb();
            }

            // The pixels stay locked only for the duration of the native call. Scan0 is valid only
            // until UnlockBits, so the engine must not keep the pointer.
            BitmapData data = image.LockBits(new System.Drawing.Rectangle(0, 0, image.Width, image.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, image.PixelFormat);
            // Rows are passed with the stride from the locked data, which can be wider than width
            // times bytes per pixel because of row padding.
            err = BarcodeNativeApi.IGProcessResourceEx(_ghandle, data.Height, image.Width, data.Stride, negative, data.Scan0, out count, bitDepth, palette, palette.Length);
            // Unlocking happens before the error check, so a failing native call still releases
            // the bitmap.
            image.UnlockBits(data);

            // check for errors
            if (err != 0) {
                ErrorReporter.ThrowMappedError(err);
            }

            // Results are decoded by index from the native reader after the call. This is why no
            // other scan should run on the same handle between processing and decoding.
            for (index = 0; index < count; index++) {
                ImGearBarcodeResult result = new ImGearBarcodeResult();
                result.Decode(_ghandle, index);
                results.Add(result);
            }

            return results;
        }
        #endregion

        #region def_protected_ReadResource
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Industry standard naming and matching Barcode Xpress")]
        Collection<ImGearBarcodeResult> ReadResource(IntPtr hBitmap) {

            int err = 0;
            int count = 0;
            Collection<ImGearBarcodeResult> results = new System.Collections.ObjectModel.Collection<ImGearBarcodeResult>();

            // As in ProcessResource, the current managed type list is pushed to the engine before
            // this handle-based scan.
            BarcodeTypesSet(_barcodeTypes);

            // call barcode library
            err = BarcodeNativeApi.IGProcessGDIResource(_ghandle, hBitmap, out count);

            //check for errors
            if (err != 0) {
                ErrorReporter.ThrowMappedError(err);
            }

            // count comes from the native call, and each index from zero up to count is decoded
            // from the reader's result set.
            for (int counter = 0; counter < count; counter++) {
                ImGearBarcodeResult result = new ImGearBarcodeResult();
                result.Decode(_ghandle, counter);
                results.Add(result);
            }

            return results;
        }
        #endregion
    }
}
