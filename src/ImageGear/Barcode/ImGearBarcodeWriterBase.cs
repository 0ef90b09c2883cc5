using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Internals;

namespace ImageGear.Barcode
{
  /// <summary>
  /// Holds the settings that every barcode writer shares, and creates the barcode image through the
  /// barcode worker.
  /// </summary>
  public class ImGearBarcodeWriterBase : IDisposable
  {
    // Pixels per module, and the bar height of linear symbols, in the created image.
    private const int ModuleSize = 2;
    private const int LinearBarHeight = 60;

    private IntPtr barcodeId;

    // Barcode Writer Result Settings
    private int symbolWidth;
    private int symbolHeight;
    private String textCreated;

    /// <summary>
    /// Makes a worker writer for the parent toolkit.
    /// </summary>
    /// <param name="barcodeParent">The parent ImGearBarcode object.</param>
    protected ImGearBarcodeWriterBase(ImGearBarcode barcodeParent)
    {
      int ReturnCode = BarcodeNativeApi.ImGearBcWriterCreate(barcodeParent.GetHandle(), out barcodeId);
      if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);
    }

    /// <summary>
    /// Gets the handle of the worker writer.
    /// </summary>
    protected IntPtr BarcodeId
    {
      get { return barcodeId; }
    }

    /// <summary>
    /// Gets or sets the symbology's bit that is sent to the worker.
    /// </summary>
    protected int WorkerBarcodeType { get; set; }

    /// <summary>
    /// Gets or sets the barcode type to be created.
    /// </summary>
    protected ImGearBarcodeType BarcodeType
    {
      get { return (ImGearBarcodeType)WorkerBarcodeType; }
      set { WorkerBarcodeType = (int)value; }
    }

    /// <summary>
    /// Gets or sets the value that is written into the barcode.
    /// </summary>
    public String BarcodeValue { get; set; } = String.Empty;

    /// <summary>
    /// Gets or sets the font used to draw the barcode text below the bars.
    /// </summary>
    protected Font TextFont { get; set; } = new Font(FontFamily.GenericSansSerif, 10);

    /// <summary>
    /// Gets or sets the font used to draw the text above the symbol when ShowText is All.
    /// </summary>
    protected Font OutsideTextFont { get; set; } = new Font(FontFamily.GenericSansSerif, 10);

    /// <summary>
    /// Gets or sets which text is drawn with the barcode.
    /// </summary>
    protected ImGearBarcodeShowTextInfo ShowText { get; set; }

    /// <summary>
    /// Gets or sets whether to compute and write a check digit where the symbology's is optional.
    /// </summary>
    protected int EnableCheckSum { get; set; }

    /// <summary>
    /// Gets or sets the percentage of the text height by which the text cuts into the bars.
    /// </summary>
    protected int TextNotchPercent { get; set; }

    /// <summary>
    /// Gets or sets a horizontal offset from the centred position of the barcode text.
    /// </summary>
    protected int HorizontalTextGap { get; set; }

    /// <summary>
    /// Gets or sets the gap between the bars and the barcode text.
    /// </summary>
    protected int VerticalTextGap { get; set; }

    /// <summary>
    /// Gets or sets the gap between the outside text and the symbol below it.
    /// </summary>
    protected int OutsideVerticalTextOffset { get; set; }

    /// <summary>
    /// Creates the barcode image from the current settings.
    /// </summary>
    /// <returns>The barcode as a 24-bit bitmap.</returns>
    public Bitmap Create()
    {
      LoadWriterParameters();

      int ReturnCode = BarcodeNativeApi.ImGearBcWriterCreateBarcode(this.BarcodeId);
      if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);

      GetWriterResults();

      byte[] modules = new byte[symbolWidth * symbolHeight];
      ReturnCode = BarcodeNativeApi.ImGearBcWritergetModules(this.BarcodeId, modules, modules.Length);
      if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);

      return Draw(modules);
    }

    /// <summary>
    /// Sends the settings shared by all barcode types to the barcode worker.
    /// </summary>
    protected internal virtual void LoadWriterParameters()
    {
      int ReturnCode = BarcodeNativeApi.ImGearBcWritersetBarcodeType(this.BarcodeId, this.WorkerBarcodeType);
      if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);

      ReturnCode = BarcodeNativeApi.ImGearBcWritersetValue(this.BarcodeId, this.BarcodeValue);
      if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);

      ReturnCode = BarcodeNativeApi.ImGearBcWritersetCheckSum(this.BarcodeId, this.EnableCheckSum);
      if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);
    }

    /// <summary>
    /// Receives what the barcode worker created: the symbol's size in modules and its text with the
    /// check characters.
    /// </summary>
    protected internal virtual void GetWriterResults()
    {
      int ReturnCode = BarcodeNativeApi.ImGearBcWritergetSymbolSize(this.BarcodeId, out this.symbolWidth, out this.symbolHeight);
      if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);

      IntPtr text;
      ReturnCode = BarcodeNativeApi.ImGearBcWritergetTextCreated(this.BarcodeId, out text);
      if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);
      this.textCreated = Marshal.PtrToStringUni(text);
    }

    /// <summary>
    /// Draws the symbol's modules, with the outside text above it and the barcode text below it.
    /// </summary>
    private Bitmap Draw(byte[] modules)
    {
      // A linear symbol comes back as one row of modules, which is drawn as bars.
      int barsWidth = symbolWidth * ModuleSize;
      int barsHeight = symbolHeight == 1 ? LinearBarHeight : symbolHeight * ModuleSize;
      string text = ShowText == ImGearBarcodeShowTextInfo.Value ? BarcodeValue : ShowText == ImGearBarcodeShowTextInfo.None ? null : textCreated;
      string outsideText = ShowText == ImGearBarcodeShowTextInfo.All ? BarcodeValue : null;

      SizeF textSize = SizeF.Empty;
      SizeF outsideSize = SizeF.Empty;
      using (Bitmap probe = new Bitmap(1, 1))
      using (Graphics graphics = Graphics.FromImage(probe))
      {
        if (text != null) textSize = graphics.MeasureString(text, TextFont);
        if (outsideText != null) outsideSize = graphics.MeasureString(outsideText, OutsideTextFont);
      }

      int barsTop = outsideText == null ? 0 : (int)Math.Ceiling(outsideSize.Height) + OutsideVerticalTextOffset;
      int notch = (int)(textSize.Height * TextNotchPercent / 100);
      int textTop = barsTop + barsHeight + VerticalTextGap - notch;
      int width = Math.Max(barsWidth, (int)Math.Ceiling(Math.Max(textSize.Width, outsideSize.Width)));
      int height = Math.Max(barsTop + barsHeight, text == null ? 0 : textTop + (int)Math.Ceiling(textSize.Height));
      int left = (width - barsWidth) / 2;

      Bitmap image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
      using (Graphics graphics = Graphics.FromImage(image))
      {
        graphics.Clear(Color.White);
        for (int y = 0; y < symbolHeight; y++)
          for (int x = 0; x < symbolWidth; x++)
            if (modules[y * symbolWidth + x] != 0)
              graphics.FillRectangle(Brushes.Black, left + x * ModuleSize, barsTop + y * ModuleSize, ModuleSize, symbolHeight == 1 ? barsHeight : ModuleSize);

        if (text != null)
        {
          float textLeft = (width - textSize.Width) / 2 + HorizontalTextGap;
          // The notch clears the bars behind the text where it cuts into them.
          graphics.FillRectangle(Brushes.White, textLeft, textTop, textSize.Width, textSize.Height);
          graphics.DrawString(text, TextFont, Brushes.Black, textLeft, textTop);
        }
        if (outsideText != null)
          graphics.DrawString(outsideText, OutsideTextFont, Brushes.Black, (width - outsideSize.Width) / 2 + HorizontalTextGap, 0);
      }
      return image;
    }

    /// <summary>
    /// Frees the worker writer.
    /// </summary>
    public void Dispose()
    {
      if (barcodeId != IntPtr.Zero)
      {
        int ReturnCode = BarcodeNativeApi.ImGearBcWriterDelete(barcodeId);
        barcodeId = IntPtr.Zero;
        if (ReturnCode != 0) ErrorReporter.ThrowMappedError(ReturnCode);
      }
    }
  }
}
