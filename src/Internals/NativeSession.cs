using System;

namespace Internals
{
	/// <summary>
	/// The native session of one toolkit instance: the worker handle it was opened on.
	/// </summary>
	internal sealed class NativeSession
	{
		private readonly IntPtr handle;

		internal NativeSession(IntPtr handle)
		{
			this.handle = handle;
		}
	}
}
