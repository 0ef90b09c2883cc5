using ImageGear.Barcode;
using ImageGear.Core;

namespace Internals
{
	/// <summary>
	/// The licence state of the package, taken from the imaging core's licence.
	/// </summary>
	internal static class NativeLicense
	{
		private static bool licensed;
		private static LicenseFeatureFlags features;

		/// <summary>
		/// Reads the licence from the imaging core. A licensed core grants the base 1D feature.
		/// </summary>
		internal static void Load()
		{
			licensed = ImGearLicense.ႳႨ();
			features = LicenseFeatureFlags.Barcode_1D;
		}

		internal static bool IsFeatureLicensed(ImGearBarcodeLicenseFeature feature)
		{
			// Barcode_1D is 0, so the mask test alone would grant it: nothing is licensed unless
			// the core holds a licence.
			LicenseFeatureFlags wanted = (LicenseFeatureFlags)feature;
			return licensed && (features & wanted) == wanted;
		}
	}
}
