using System;

namespace Internals
{
	/// <summary>
	/// Records the barcode worker module that NativeLoader has loaded into the process.
	/// </summary>
	internal static class ModuleRegistrar
	{
		private static string workerPath;
		private static IntPtr workerModule = IntPtr.Zero;

		/// <summary>
		/// Called once the worker is loaded, with the path it was loaded from and its module handle.
		/// </summary>
		internal static void BarcodeWorkerLoaded(string path, IntPtr module)
		{
			lock (typeof(ModuleRegistrar))
			{
				workerPath = path;
				workerModule = module;
			}
		}
	}
}
