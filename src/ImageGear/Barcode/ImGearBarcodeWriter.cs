using System.Drawing;

namespace ImageGear.Barcode
{
  /// <summary>
  /// Encapsulates the ImGearBarcodeWriter Engine.
  /// </summary>
  public class ImGearBarcodeWriter : ImGearBarcodeWriterBase
  {
    /// <summary>
    /// Constructs a new instance of the ImGearBarcodeWriter object.
    /// </summary>
    /// <param name="barcodeParent">The parent ImGearBarcode object.</param>
    public ImGearBarcodeWriter(ImGearBarcode barcodeParent) : base(barcodeParent) { }

    /// <summary>
    /// Gets or sets the font used to draw the barcode text.
    /// </summary>
    public Font TextFont
    {
      // Every property here forwards to the same member of ImGearBarcodeWriterBase, so validation
      // and side effects happen there.
      get
      {
        return base.TextFont;
      }
      set
      {
        base.TextFont = value;
      }
    }

    /// <summary>
    /// Gets or sets the font used to draw the barcode text that is not embedded into the barcode bars.
    /// </summary>
    public Font OutsideTextFont
    {
      get
      {
        return base.OutsideTextFont;
      }
      set
      {
        base.OutsideTextFont = value;
      }
    }

    /// <summary>
    /// Gets or sets how the barcode text is drawn.
    /// </summary>
    public ImGearBarcodeShowTextInfo ShowText
    {
      get
      {
        return base.ShowText;
      }
      set
      {
        base.ShowText = value;
      }
    }

    /// <summary>
    /// Gets or sets whether to compute and write a valid check digit.
    /// </summary>
    public int EnableCheckSum
    {
      get
      {
        return base.EnableCheckSum;
      }
      set
      {
        base.EnableCheckSum = value;
      }
    }

    /// <summary>
    /// Sets the percentage to cut the top of the bars when the kShowTextEmbedded flag is used.
    /// The valid range is 0 to 300% of the height of the string.
    /// </summary>
    public int TextNotchPercent
    {
      get
      {
        return base.TextNotchPercent;
      }
      set
      {
        base.TextNotchPercent = value;
      }
    }

    /// <summary>
    /// Gets or sets a horizontal offset that will be used when centering barcode text.
    /// </summary>
    public int HorizontalTextGap
    {
      get
      {
        return base.HorizontalTextGap;
      }
      set
      {
        base.HorizontalTextGap = value;
      }
    }

    /// <summary>
    /// Gets or sets a vertical offset that will be used when centering barcode text.
    /// </summary>
    public int VerticalTextGap
    {
      get
      {
        return base.VerticalTextGap;
      }
      set
      {
        base.VerticalTextGap = value;
      }
    }

    /// <summary>
    /// Gets or sets how much above the barcode symbol the barcode text is drawn - when the ShowText property is
    /// set to ShowTextOutside.
    /// </summary>
    public int OutsideVerticalTextOffset
    {
      get
      {
        return base.OutsideVerticalTextOffset;
      }
      set
      {
        base.OutsideVerticalTextOffset = value;
      }
    }

    /// <summary>
    /// Gets or sets the 2D or 1D barcode type to be created.
    /// </summary>
    public ImGearBarcodeType BarcodeType
    {
      get
      {
        return base.BarcodeType;
      }
      // Setting the type only changes the base property, and the shown code does not reset the
      // text settings that go with it.
      set
      {
        base.BarcodeType = value;
      }
    }
  }
}
