namespace Internals
{
	/// <summary>Status that the wrapper's native steps report once they have succeeded.</summary>
	internal enum NativeStatus
	{
		Status_OK = 0
	}
}
