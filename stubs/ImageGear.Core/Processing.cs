// Stand-in for the imaging toolkit's processing options (namespace ImageGear.Processing).
namespace ImageGear.Processing
{
	/// <summary>Interpolation methods for resampling.</summary>
	public enum ImGearInterpolations
	{
		NearestNeighbor,
		Bilinear,
		Bicubic
	}

	/// <summary>Interpolation settings for a conversion.</summary>
	public class ImGearInterpolationOptions
	{
		private ImGearInterpolationOptions(ImGearInterpolations interpolation)
		{
			Interpolation = interpolation;
		}

		public ImGearInterpolations Interpolation { get; }

		public static ImGearInterpolationOptions GetDefault(ImGearInterpolations interpolation)
		{
			return new ImGearInterpolationOptions(interpolation);
		}
	}
}
