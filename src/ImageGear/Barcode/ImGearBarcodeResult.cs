/*
 * Holds one barcode recognition result read from native code through BarcodeNativeApi and exposes
 * it through read-only properties. Instances are made only inside the assembly through the
 * internal constructor, and every field keeps its default until Decode runs for a native handle
 * and a result index. Decode queries the native side one attribute at a time in a fixed order and
 * passes each nonzero status to ErrorReporter.ThrowMappedError. It then maps the native type flag
 * to ImGearBarcodeType and copies the text, characters and bytes into managed memory. The result
 * of ImGearLicense.ႳႨ() decides whether a fixed prefix string is placed before the value string
 * and the byte data.
 */
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System;
using System.Text;
using System.Runtime.InteropServices;
using ImageGear.Core;
using Internals;

namespace ImageGear.Barcode
{
  /// <summary>
  /// A class to represent the barcode recognition results.
  /// </summary>
  public class ImGearBarcodeResult
  {
    /// <summary>
    /// Built by Decode from the x, y, width and height that the native area call returns.
    /// </summary>
    private ImGearRectangle area;
    /// <summary>
    /// Each corner point comes from its own native call, IGGetBarcodeResultPoint1 through
    /// IGGetBarcodeResultPoint4, and keeps its default until Decode runs.
    /// </summary>
    private ImGearPoint point1;
    private ImGearPoint point2;
    private ImGearPoint point3;
    private ImGearPoint point4;
    /// <summary>
    /// Skew and confidence are written directly by native out parameters, with no conversion.
    /// </summary>
    private int skew;
    private int confidence;
    /// <summary>
    /// Set from a native int, where any nonzero value counts as true.
    /// </summary>
    private bool isCheckSumValid;
    private int numberCheckSumChars;
    /// <summary>
    /// Native character count. It sizes barcodeChars and the native part of barcodeData, and never
    /// includes the prefix that Decode may add.
    /// </summary>
    private int length;
    /// <summary>
    /// Native ANSI text, possibly preceded by the prefix described in Decode.
    /// </summary>
    private String barcodeValue;
    /// <summary>
    /// Holds native characters only and is never prefixed, so its length can differ from
    /// barcodeValue's length.
    /// </summary>
    private Char[] barcodeChars;
    private Byte[] barcodeData;
    private String barcodeName;
    private ImGearBarcodeType barcodeType;

    /// <summary>
    /// A new instance holds only default values until Decode fills it.
    /// </summary>
    internal ImGearBarcodeResult()
    {
    }

    /// <summary>
    /// Returns Result's Rectangle.
    /// </summary>
    public ImGearRectangle Area
    {
      get
      {
        return area;
      }
    }

    /// <summary>
    /// Returns Result's first point(this point is the upper left point).
    /// </summary>
    public ImGearPoint Point1
    {
      get
      {
        return point1;
      }
    }

    /// <summary>
    /// Return Result's second point(this point is the upper right point).
    /// </summary>
    public ImGearPoint Point2
    {
      get
      {
        return point2;
      }
    }

    /// <summary>
    /// Return Result's third point(this point is the lower right point).
    /// </summary>
    public ImGearPoint Point3
    {
      get
      {
        return point3;
      }
    }

    /// <summary>
    /// Return Result's fourth point(this point is the lower left point).
    /// </summary>
    public ImGearPoint Point4
    {
      get
      {
        return point4;
      }
    }

    /// <summary>
    /// Return Result's skew angle
    /// </summary>
    public int Skew
    {
      get
      {
        return skew;
      }
    }

    /// <summary>
    /// Return Confidence value of this result.
    /// </summary>
    public int Confidence
    {
      get
      {
        return confidence;
      }
    }

    /// <summary>
    /// Return 'true' if result is a valid barcode.
    /// </summary>
    public bool IsCheckSumValid
    {
      get
      {
        return isCheckSumValid;
      }
    }

    /// <summary>
    /// Returns the number of check sum characters of the barcode.
    /// </summary>
    public int NumberCheckSumChars
    {
      get
      {
        return numberCheckSumChars;
      }
    }

    /// <summary>
    /// Returns Result's length (length of the result's barcode without associated
    /// dot or environment type).
    /// </summary>
    public int Length
    {
      get
      {
        return length;
      }
    }

    /// <summary>
    /// Returns Result's value as a string.
    /// </summary>
    public String BarcodeValue
    {
      get
      {
        return barcodeValue;
      }
    }

    /// <summary>
    /// Returns Result's value as a byte array.
    /// </summary>
    ///
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
      Justification = "Barcode Xpress historical compatibility")]
    public Byte[] BarcodeDataAsByte
    {
      get
      {
        // Returns the stored array itself rather than a copy, so anything a caller writes into it
        // shows up in later reads.
        return barcodeData;
      }
    }

    /// <summary>
    /// Returns Result's value as a char array.
    /// </summary>
    ///
    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
      Justification = "Barcode Xpress historical compatibility")]
    public Char[] BarcodeDataAsChar
    {
      get
      {
        // Returns the stored array rather than a copy, as BarcodeDataAsByte does.
        return barcodeChars;
      }
    }

    /// <summary>
    /// Returns Result's barcode name.
    /// </summary>
    public String BarcodeName
    {
      get
      {
        return barcodeName;
      }
    }

    /// <summary>
    /// Return Result's barcode type.
    /// </summary>
    public ImGearBarcodeType BarcodeType
    {
      get
      {
        return barcodeType;
      }
    }

    /// <summary>
    /// Internal function for the wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
      Justification = "internal and historical compatibility")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis",
     Justification = "Stops enum from needing prefix which can not compile if added in")]
    internal NativeStatus Decode(IntPtr handle, int resultIndex)
    {
      // Reads every attribute of result resultIndex from the handle in turn. Each nonzero status
      // is handed to ErrorReporter.ThrowMappedError, and reaching the end returns Status_OK, so
      // the return value never carries an error code.
      int status;
      int x;
      int y;
      int width;
      int height;
      status = BarcodeNativeApi.IGGetBarcodeResultArea(handle, resultIndex,
          out x, out y, out width, out height);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);

      // Replaces any earlier area, so calling Decode again overwrites all fields with the new
      // result.
      area = new ImGearRectangle(x, y, width, height);

      int point1X, point1Y;
      status = BarcodeNativeApi.IGGetBarcodeResultPoint1(handle, resultIndex,
          out point1X, out point1Y);

      if (status != 0)
        ErrorReporter.ThrowMappedError(status);
      point1 = new ImGearPoint(point1X, point1Y);

      int point2X, point2Y;
      status = BarcodeNativeApi.IGGetBarcodeResultPoint2(handle, resultIndex, out point2X, out point2Y);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);
      point2 = new ImGearPoint(point2X, point2Y);

      int point3X, point3Y;
      status = BarcodeNativeApi.IGGetBarcodeResultPoint3(handle, resultIndex, out point3X, out point3Y);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);
      point3 = new ImGearPoint(point3X, point3Y);

      int point4X, point4Y;
      status = BarcodeNativeApi.IGGetBarcodeResultPoint4(handle, resultIndex, out point4X, out point4Y);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);
      point4 = new ImGearPoint(point4X, point4Y);

      status = BarcodeNativeApi.IGGetBarcodeResultSkew(handle, resultIndex, out skew);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);

      status = BarcodeNativeApi.IGGetBarcodeResultConfidence(handle, resultIndex, out confidence);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);

      int checkSumValid;
      status = BarcodeNativeApi.IGGetBarcodeResultCheckSumValid(handle, resultIndex, out checkSumValid);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);
      // For example, a native 1 or -1 gives true and 0 gives false.
      isCheckSumValid = (checkSumValid != 0);

      status = BarcodeNativeApi.IGGetBarcodeResultCheckSumChars(handle, resultIndex, out numberCheckSumChars);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);

      // Must be read before the character and byte loops below, because it sets their array sizes
      // and iteration counts.
      status = BarcodeNativeApi.IGGetBarcodeResultLength(handle, resultIndex, out length);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);

      int nativeType;
      status = BarcodeNativeApi.IGGetBarcodeResultType(handle, resultIndex, out nativeType);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);

      // Each native type value is a single bit flag matched exactly. For example, 0x00000800 gives
      // Code128Barcode, while 0x00000900, which has two bits set, matches no case and falls to
      // default.
      switch (nativeType)
      {
        case 0x00000000:
          barcodeType = ImGearBarcodeType.UnknownBarcode;
          break;
        case 0x00000001:
          barcodeType = ImGearBarcodeType.Industry2of5Barcode;
          break;
        case 0x00000002:
          barcodeType = ImGearBarcodeType.Interleaved2of5Barcode;
          break;
        case 0x00000004:
          barcodeType = ImGearBarcodeType.IATA2of5Barcode;
          break;
        case 0x00000008:
          barcodeType = ImGearBarcodeType.DataLogic2of5Barcode;
          break;
        case 0x00000010:
          barcodeType = ImGearBarcodeType.Invert2of5Barcode;
          break;
        case 0x00000020:
          barcodeType = ImGearBarcodeType.BCDMatrixBarcode;
          break;
        case 0x00000040:
          barcodeType = ImGearBarcodeType.Matrix2of5Barcode;
          break;
        case 0x00000080:
          barcodeType = ImGearBarcodeType.Code32Barcode;
          break;
        case 0x00000100:
          barcodeType = ImGearBarcodeType.Code39Barcode;
          break;
        case 0x00000200:
          barcodeType = ImGearBarcodeType.CodabarBarcode;
          break;
        case 0x00000400:
          barcodeType = ImGearBarcodeType.Code93Barcode;
          break;
        case 0x00000800:
          barcodeType = ImGearBarcodeType.Code128Barcode;
          break;
        case 0x00001000:
          barcodeType = ImGearBarcodeType.EAN13Barcode;
          break;
        case 0x00002000:
          barcodeType = ImGearBarcodeType.EAN8Barcode;
          break;
        case 0x00004000:
          barcodeType = ImGearBarcodeType.UPCABarcode;
          break;
        case 0x00008000:
          barcodeType = ImGearBarcodeType.UPCEBarcode;
          break;
        case 0x00010000:
          barcodeType = ImGearBarcodeType.Add5Barcode;
          break;
        case 0x00020000:
          barcodeType = ImGearBarcodeType.Add2Barcode;
          break;
        case 0x00040000:
          barcodeType = ImGearBarcodeType.EAN128Barcode;
          break;
        case 0x00080000:
          barcodeType = ImGearBarcodeType.PatchCodeBarcode;
          break;
        case 0x00100000:
          barcodeType = ImGearBarcodeType.PostNetBarcode;
          break;
        case 0x00200000:
          barcodeType = ImGearBarcodeType.PDF417Barcode;
          break;
        case 0x00400000:
          barcodeType = ImGearBarcodeType.DataMatrixBarcode;
          break;
        case 0x00800000:
          barcodeType = ImGearBarcodeType.Code39ExtendedBarcode;
          break;
        case 0x01000000:
          barcodeType = ImGearBarcodeType.Code93ExtendedBarcode;
          break;
        case 0x02000000:
          barcodeType = ImGearBarcodeType.QRCodeBarcode;
          break;
        case 0x04000000:
          barcodeType = ImGearBarcodeType.IntelligentMailBarcode;
          break;
        case 0x08000000:
          barcodeType = ImGearBarcodeType.RoyalPost4StateBarcode;
          break;
        case 0x10000000:
          barcodeType = ImGearBarcodeType.AustralianPost4StateBarcode;
          break;
        case 0x20000000:
          barcodeType = ImGearBarcodeType.AztecBarcode;
          break;
        // Zero and every unlisted value, including combinations of flags, give UnknownBarcode
        // rather than an exception.
        default:
          barcodeType = ImGearBarcodeType.UnknownBarcode;
          break;
      }

      IntPtr valuePtr;
      status = BarcodeNativeApi.IGGetBarcodeResultValue(handle, resultIndex, out valuePtr);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);

      // Marshal.PtrToStringAnsi copies the native text up to its terminating null into a managed
      // string. It returns null when valuePtr is IntPtr.Zero.
      barcodeValue = Marshal.PtrToStringAnsi(valuePtr);
      // When ImGearLicense.ႳႨ() returns false, the string from
      // StringDecryptor.GetString(2139348543) is placed before the value. If the native value was
      // null, the prefix alone remains.
      if (ImGearLicense.ႳႨ() == false)
        barcodeValue = StringDecryptor.GetString(2139348543) + barcodeValue;

      // Fetches one character per native call at each index below length. A length of zero gives
      // an empty array, and a negative length makes the allocation throw OverflowException.
      barcodeChars = new char[length];
      for (int charIndex = 0; charIndex < length; ++charIndex)
      {
        char valueChar;
        status = BarcodeNativeApi.IGGetBarcodeResultChar(handle, resultIndex, charIndex, out valueChar);
        if (status != 0)
          ErrorReporter.ThrowMappedError(status);
        barcodeChars.SetValue(valueChar, charIndex);
      }

      // ImGearLicense.ႳႨ() is called again here rather than reused from the earlier check. In this
      // branch the byte array holds exactly length native bytes, one per call.
      if (ImGearLicense.ႳႨ() == true)
      {
        barcodeData = new Byte[length];
        for (int byteIndex = 0; byteIndex < length; byteIndex++)
        {
          Byte valueByte;
          status = BarcodeNativeApi.IGGetBarcodeResultByte(handle, resultIndex, byteIndex, out valueByte);
          if (status != 0)
            ErrorReporter.ThrowMappedError(status);
          else
            barcodeData.SetValue(valueByte, byteIndex);
        }
      }
      else
      {
        // The array is enlarged by the prefix string's Length, and the native bytes are shifted
        // past the prefix bytes. For example, with length 5 and a 3-character prefix, the array
        // holds 8 bytes: indexes 0 to 2 hold the prefix and native byte 0 lands at index 3.
        barcodeData = new Byte[length + StringDecryptor.GetString(2139348543).Length];
        // Encoding.ASCII gives one byte per character, so the prefix bytes fill the slots reserved
        // by the Length added above.
        Byte[] prefixBytes = Encoding.ASCII.GetBytes(StringDecryptor.GetString(2139348543));
        for (int prefixIndex = 0; prefixIndex < prefixBytes.Length; ++prefixIndex)
          barcodeData.SetValue(prefixBytes[prefixIndex], prefixIndex);
        for (int byteIndex = 0; byteIndex < length; byteIndex++)
        {
          Byte valueByte;
          status = BarcodeNativeApi.IGGetBarcodeResultByte(handle, resultIndex, byteIndex, out valueByte);
          if (status != 0)
            ErrorReporter.ThrowMappedError(status);
          else
            barcodeData.SetValue(valueByte, byteIndex + StringDecryptor.GetString(2139348543).Length);
        }
      }

      IntPtr namePtr;
      status = BarcodeNativeApi.IGGetBarcodeResultName(handle, resultIndex, out namePtr);
      if (status != 0)
        ErrorReporter.ThrowMappedError(status);
      // Read last, after the value data, using the same ANSI conversion as barcodeValue, so a zero
      // pointer gives a null name.
      barcodeName = Marshal.PtrToStringAnsi(namePtr);

      // Reached only when no status call stopped execution, so success is the only value returned.
      return NativeStatus.Status_OK;
    }
  }
}
