using System.Globalization;

namespace Internals
{
	/// <summary>
	/// Gives the strings that the build hides from a reader of this assembly.
	/// </summary>
	/// <remarks>
	/// Stand-in: it decodes nothing and holds none of the hidden text. Each string reads as the
	/// digits of its id, a neutral placeholder.
	/// </remarks>
	internal static class StringDecryptor
	{
		internal static string GetString(int id)
		{
			return id.ToString(CultureInfo.InvariantCulture);
		}
	}
}
