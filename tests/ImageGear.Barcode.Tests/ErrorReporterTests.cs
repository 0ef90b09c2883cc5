/*
 * Checks that ErrorReporter.ThrowMappedError turns worker numbers into ImGearException, both for
 * numbers in its table and for a number it does not know.
 */
using ImageGear.Core;
using Internals;
using Xunit;

namespace ImageGear.Barcode.Tests
{
	public class ErrorReporterTests
	{
		[Fact]
		public void MappedAndUnknownCodesBecomeImGearExceptions()
		{
			ImGearException mapped = Assert.Throws<ImGearException>(() => ErrorReporter.ThrowMappedError(9002));
			Assert.Equal("BarcodeImZenBarcodeOnlyforDM", mapped.Message);
			// The exception's id need not equal the worker number passed in: 9002 gives 9003.
			Assert.Equal(9003, mapped.Id);
			Assert.Equal(48, (int)mapped.ErrorCode);

			Assert.Equal(1, (int)Assert.Throws<ImGearException>(() => ErrorReporter.ThrowMappedError(9011)).ErrorCode);

			ImGearException unknown = Assert.Throws<ImGearException>(() => ErrorReporter.ThrowMappedError(1234));
			Assert.Equal("Unknown worker error: 1234", unknown.Message);
			Assert.Equal(9500, unknown.Id);
		}
	}
}
