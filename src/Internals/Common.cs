/*
 * Extracts a native barcode worker library embedded as an assembly resource, writes it to disk,
 * loads it into the process, and turns numeric worker error codes into exceptions.
 * EnsureNativeLibrary is the entry point. It checks the processor architecture and, on the first
 * counted call, runs Worker_Inner_Load. That method reads the resource, unpacks it when it starts
 * with a packed header, picks a target directory, writes or verifies the file there and calls
 * LoadLibrary. The resulting path and module handle are kept in static fields shared by every
 * NativeLoader instance, and loading is serialized by a lock on the type.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Threading;

using ImageGear.Core;

#pragma warning disable 1591

namespace Internals
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Keeping historical compatability")]
	internal sealed class NativeLoader
	{
		#region Native methods

		/// <summary>
		/// Filled by reference into SystemInfo, whose field order must stay in step with the native
		/// structure layout.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint="GetNativeSystemInfo")]
		internal static extern void GetNativeSystemInfo(ref SystemInfo sysInfo);

		[DllImport("kernel32.dll", EntryPoint="LoadLibrary")]
		private static extern IntPtr LoadLibrary(string fileName);

		[DllImport("kernel32.dll", EntryPoint="GetLongPathName")]
		private static extern uint GetLongPathName(string shortPath, [Out] StringBuilder longPath, uint bufferSize);

		[DllImport("kernel32.dll", EntryPoint="GetWindowsDirectory")]
		private static extern uint GetWindowsDirectory([Out] StringBuilder lpBuffer, uint uSize);

		[DllImport("kernel32.dll", EntryPoint="GetPrivateProfileString")]
		private static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, [Out] StringBuilder lpsz, uint cch, string szIniFile);

		[DllImport("kernel32.dll", EntryPoint="GetModuleFileName")]
		private static extern uint GetModuleFileName(IntPtr moduleHandle, [Out] StringBuilder lpFilename, uint nSize);

		#endregion

		internal NativeLoader()
		{
		}

		/// <summary>
		/// Full path and filename of the extracted worker DLL.
		/// </summary>
		private static string _WorkerPath;

		/// <summary>
		/// Module handle returned by LoadLibrary. It stays IntPtr.Zero until a load succeeds, which
		/// is the loop's success test in Worker_Inner_Load.
		/// </summary>
		private static IntPtr _dllPointer = IntPtr.Zero;
		private static bool Worker_Loaded = false;
		/// <summary>
		/// Counts EnsureNativeLibrary calls. Only the call that raises it from 0 to 1 attempts
		/// extraction and loading.
		/// </summary>
		private static int LoadCount = 0;
		/// <summary>
		/// Copy-buffer size for resources without a packed header. It is static, so once it is
		/// lowered to a stream's length it stays at that smaller value for later loads.
		/// </summary>
		private static int DLL_buffer_len = 512000;

		/// <summary>
		/// Maps each control byte below 0xC0 to one output byte in UnpackDLL.
		/// </summary>
		private static byte[] unpackTable = new byte[]{0, 255, 139, 1, 69, 3, 128, 232, 2, 102, 137, 8, 38, 4, 103, 5, 131, 119, 16, 80, 195, 205, 10, 118, 15, 203, 6, 144, 12, 192, 11, 235, 133, 183, 233, 161, 85, 71, 199, 20, 117, 240, 116, 70, 9, 32, 24, 136, 7, 76, 86, 236, 138, 141, 196, 193, 28, 94, 49, 224, 14, 184, 248, 59, 64, 63, 254, 208, 194, 114, 125, 129, 68, 82, 106, 182, 36, 228, 87, 216, 31, 13, 93, 30, 142, 95, 22, 252, 52, 229, 17, 160, 210, 48, 250, 51, 18, 200, 140, 101, 148, 43, 198, 126, 83, 220, 50, 53, 26, 100, 21, 25, 124, 56, 78, 244, 176, 81, 211, 115, 91, 163, 41, 40, 77, 61, 130, 88, 246, 201, 202, 54, 44, 57, 120, 247, 226, 132, 209, 112, 90, 19, 104, 212, 251, 154, 108, 243, 189, 33, 204, 180, 105, 62, 46, 96, 66, 60, 152, 110, 29, 84, 179, 164, 219, 37, 178, 165, 111, 45, 225, 97, 73, 149, 92, 89, 109, 234, 242, 23, 214, 188, 74, 168, 218, 239, 58, 55, 253, 34, 134, 42, 65, 99, 123, 156, 238, 249, 72, 127, 146, 67, 227, 107, 122, 185, 186, 98, 230, 121, 79, 241, 217, 47, 222, 167, 191, 75, 245, 206, 113, 215, 237, 150, 174, 172, 162, 157, 207, 197, 27, 175, 170, 190, 177, 135, 181, 187, 223, 166, 153, 145, 39, 231, 221, 158, 35, 169, 147, 173, 143, 213, 155, 159, 171, 151};

		private const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
		private const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;


		#region Architecture check

		internal static bool IsArchitectureSupported()
		{
			// Passing true makes any unsupported architecture throw, so this returns true or
			// throws and never returns false.
			return CheckArchitecture(true);
		}

		internal static bool CheckArchitecture(bool allPlatforms)
		{
			// Windows 2000
			if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0)
			{
				// Windows 5.0 is accepted without querying the native system information.
				return true;
			}

			SystemInfo sysInfo = new SystemInfo();
			GetNativeSystemInfo(ref sysInfo);

			// Only the x86 and x64 architecture values are accepted; any other value falls through
			// to the allPlatforms test.
			switch(sysInfo.ProcessorArchitecture)
			{
				case PROCESSOR_ARCHITECTURE_INTEL:    // x86 
				case PROCESSOR_ARCHITECTURE_AMD64:    // x64 
					return true;
			}

			if (!allPlatforms)
			{
				return false;
			}

			AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
			// The message joins two stored strings with the executing assembly's name and the
			// numeric architecture value.
			string message = StringDecryptor.GetString(2139348529) + assemblyName.Name + StringDecryptor.GetString(2139348528) + sysInfo.ProcessorArchitecture.ToString();
			throw new PlatformNotSupportedException(message);
		}
		#endregion


		#region Worker load/free DLL methods

		internal bool EnsureNativeLibrary(string dllName, string workerSubdirectory, string dllManifestName)
		{
			// The type-wide lock serializes concurrent first loads, so only one thread extracts
			// and writes the file.
			lock(typeof(NativeLoader))
			{
				IsArchitectureSupported();
				if(Interlocked.Increment(ref LoadCount) == 1) 
				{
					// Builds the system-directory path of a fixed worker file name, making sure
					// exactly one separator precedes the name.
					StringBuilder systemWorkerPath = new StringBuilder(Environment.SystemDirectory);
					string directorySeparator = new string(Path.DirectorySeparatorChar, 1);
					if (!systemWorkerPath.ToString().EndsWith(directorySeparator)) 
						systemWorkerPath.Append(directorySeparator);
					systemWorkerPath.Append("IG19BCW.DLL");
					// If that file already exists in the system directory, nothing is extracted,
					// Worker_Loaded stays false and the method returns false.
					if(!File.Exists(systemWorkerPath.ToString()) && !Worker_Loaded )
					{
						Worker_Inner_Load(dllName, workerSubdirectory, dllManifestName);
						ModuleRegistrar.BarcodeWorkerLoaded(GetLoadedPath(), _dllPointer);
						Worker_Loaded = true;
					}
				}
			}
			// Later calls return the flag set by the first one. For example, a second call after a
			// successful first load returns true without touching the file system.
			return Worker_Loaded;
		}

		internal bool ReleaseReference() 
		{
			// Only the shared count is decremented. The library handle is kept, and false is
			// returned in every case.
			bool freeNow = false;
			Interlocked.Decrement(ref LoadCount);

			return freeNow;
		}

		internal string GetLoadedPath()
		{
			return _WorkerPath;
		}


		/// <summary>
		/// Caller must hold the NativeLoader type lock. On success, _WorkerPath and _dllPointer are
		/// set; otherwise a WorkerLoaderException is thrown.
		/// </summary>
		private void Worker_Inner_Load(string dllNameParam, string workerSubdirectory, string dllManifestName)
		{
			Assembly calling = Assembly.GetExecutingAssembly();
			// Default resource name is the last dot-separated part of the assembly name, a dot,
			// then dllNameParam upper-cased with its extension forced to DLL. For example, an
			// assembly named A.B and dllNameParam "w.dll" give "B.W.DLL".
			if (dllManifestName == null)
			{
				int lastPeriod = calling.GetName().Name.LastIndexOf(".");
				if (lastPeriod > -1)
				{
					dllManifestName = calling.GetName().Name.Remove(0, lastPeriod+1);
				}
				else
				{
					dllManifestName = calling.GetName().Name;
				}

				string dllManifestExtension = dllNameParam.ToUpper(CultureInfo.InvariantCulture);
				dllManifestExtension = System.IO.Path.ChangeExtension(dllManifestExtension, "DLL");
				dllManifestName = dllManifestName + "." + dllManifestExtension;
			}

			Stream dllStream = calling.GetManifestResourceStream(dllManifestName);
			if (dllStream == null)
			{
				string message = "Could not find manifest resource stream for assembly resource ";
				message += dllManifestName;
				throw new Drarivan.Loader.Net.WorkerLoaderException(message);
			}
			
			// A present but empty resource is rejected before any header read, since ReadUInt32
			// would fail on it.
			if (0L == dllStream.Length)
			{
				string message = "Manifest resource stream had zero length for assembly resource ";
				message += dllManifestName;
				throw new Drarivan.Loader.Net.WorkerLoaderException(message);
			}


			BinaryReader br = new BinaryReader(dllStream);
			
			ResourceHeader dllHeader = new ResourceHeader( 12 );
			bool headerParsed = false;

			// When the first four bytes match the signature, a 28-byte header follows
			// (4+12+2+2+4+4) and UPSize gives the unpacked size. Otherwise the stream is rewound
			// and its bytes are used as-is.
			dllHeader.Sig = br.ReadUInt32();
			if( dllHeader.Sig == 0x004D5353 )
			{
				headerParsed = true;
				dllHeader.Name = br.ReadBytes(12);
				dllHeader.Date = br.ReadUInt16();
				dllHeader.Time = br.ReadUInt16();
				dllHeader.UPSize = br.ReadUInt32();
				dllHeader.WinSize = br.ReadInt32();
			}
			else
			{
				dllStream.Seek(0, SeekOrigin.Begin);// reset stream if no header
			}

			string directorySeparator = new string(Path.DirectorySeparatorChar, 1);

			string workerDirectory = string.Empty;
			try
			{
				// First choice of directory: GetModuleFileName with a null handle gives the host
				// executable path. Its file name is replaced by a fixed relative settings-file
				// path, and the "Imageloc" key of section "system" is read from that file.
				StringBuilder iniFile = new StringBuilder(516);
				if (GetModuleFileName(IntPtr.Zero, iniFile, 516) > 0)
				{
					int slashPosition = iniFile.ToString().LastIndexOf(System.IO.Path.DirectorySeparatorChar);

					if (slashPosition > 0)
					{
						int length = iniFile.Length;
						iniFile.Remove(slashPosition, length - slashPosition);
						iniFile.Append("\\Drarivan\\ImageGear\\Predefined");

						StringBuilder path = new StringBuilder(516);
						if (GetPrivateProfileString("system", "Imageloc", string.Empty, path, 516, iniFile.ToString()) > 0 && path.Length > 0)
						{
							if (path[path.Length - 1] == System.IO.Path.DirectorySeparatorChar)
								path.Remove(path.Length - 1, 1);
							// A directory taken from the settings file is used without the
							// versioned Workers folder or workerSubdirectory appended; only a
							// trailing separator is trimmed.
							workerDirectory = path.ToString();
						}
					}
				}
			}
			catch {} /* Failed. Swallow the exception so that we revert to the original logic. */

			// Fallback order: temp path on NT-family systems above major version 4, otherwise
			// common application data, then the Windows directory if both produced nothing.
			if (workerDirectory.Length == 0)
			{
				bool useTempPath = false;

				try 
				{
					useTempPath = Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major > 4;

					if (useTempPath)
					{
						workerDirectory = System.IO.Path.GetTempPath();
					}
					else
					{
						workerDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					}
				}
				catch {}
				if (workerDirectory.Length == 0)
				{
					StringBuilder windowsDirectory= new StringBuilder(516);
					GetWindowsDirectory(windowsDirectory, 516);
					workerDirectory = windowsDirectory.ToString();
				}
				if (useTempPath)
				{
					// The temp path may be in short 8.3 form, so it is expanded to its long form
					// before being combined.
					StringBuilder longPath= new StringBuilder(516);
					GetLongPathName(workerDirectory, longPath, 516 );
					workerDirectory = longPath.ToString();
				}
				workerDirectory = System.IO.Path.Combine(workerDirectory, "Drarivan\\ImageGear\\19\\Workers\\");

				if (!workerDirectory.EndsWith(directorySeparator))
					workerDirectory += directorySeparator;

				workerDirectory += workerSubdirectory;
			}
			// If 64 bit windows, put the DLLs into a 64 subdirectory                                                  
			if (IntPtr.Size == 8)                                                                                     
			{                                                                                                         
				workerDirectory = workerDirectory + directorySeparator + "64";                                           
			}                                                                                                         
			_WorkerPath = workerDirectory + directorySeparator + dllNameParam;

			byte[] workerImage;
			if (!headerParsed)
			{
				using (MemoryStream image = new MemoryStream())
				{
					// Buffer is capped at the stream length, so a small resource does not allocate
					// the full 512000 bytes.
					if (DLL_buffer_len > dllStream.Length)
						DLL_buffer_len = (int)dllStream.Length;
					byte[] dllPageBuffer = new byte[DLL_buffer_len];
					for (; ; )
					{
						int cnt = dllStream.Read(dllPageBuffer, 0, DLL_buffer_len);
						if (cnt == 0)
							break;
						image.Write(dllPageBuffer, 0, cnt);
					}
					workerImage = image.ToArray();
				}
			}
			else
			{
				// The read loop starts after the header and stops when the stream ends, so it ends
				// before the buffer's full stream length is reached.
				byte[] packedDll = new byte[(int)dllStream.Length];
				byte[] unpackedDll = new byte[(int)dllHeader.UPSize];
				int length = (int)dllStream.Length;
				int pos = 0;
				while (length > 0)
				{
					int cnt = dllStream.Read(packedDll, pos, length);
					if (cnt == 0)
						break;
					pos += cnt;
					length -= cnt;
				}
				if (!UnpackDLL(packedDll, unpackedDll))
				{
					StringBuilder errorBuild = new StringBuilder(2056);
					errorBuild.Append("Failed to unpack DLL: ");
					errorBuild.Append(dllManifestName);
					throw new Drarivan.Loader.Net.WorkerLoaderException(errorBuild.ToString());
				}
				workerImage = unpackedDll;
			}

			Stream readStream = null;
			Stream writeStream = null;

			int retry_count = 100;
			int retry_delay = 100;
			// Up to 100 attempts with 100 ms sleeps between them handle other processes creating,
			// writing or holding the same file. A mismatching file is deleted, so the next pass
			// takes the FileNotFound branch and writes a fresh copy.
			for (int retry = 0; retry < retry_count; retry++)
			{

				try
				{
					// The read handle, shared for reading only, stays open through LoadLibrary.
					// Other processes can then not replace or delete the verified file before it
					// is loaded.
					readStream = File.Open(_WorkerPath, FileMode.Open, FileAccess.Read, FileShare.Read);
					if (!ContentMatches(readStream, workerImage))
					{
						readStream.Close();
						readStream = null;
						File.Delete(_WorkerPath);
						continue;
					}
				}
				catch (System.IO.DirectoryNotFoundException)
				{
					try
					{
						// After the directory is created, the next pass retries the open. If
						// creation throws but the directory exists, the failure is ignored.
						Directory.CreateDirectory(workerDirectory);
						continue;
					}
					catch (System.IO.IOException)
					{
						System.Threading.Thread.Sleep(retry_delay);
						//ignore if directory creation fails, somebody else created it
						if (Directory.Exists(workerDirectory))
							continue;
						else
							throw;
					}

				}
				catch (System.IO.FileNotFoundException)
				{
					try
					{
						// CreateNew fails if another process created the file meanwhile. The
						// IOException branch then sleeps and retries, and the next pass verifies
						// that file instead.
						writeStream = File.Open(_WorkerPath, FileMode.CreateNew, FileAccess.Write, FileShare.None);
						writeStream.Write(workerImage, 0, workerImage.Length);
					}
					catch (System.IO.IOException)
					{
						// The write handle is closed, so the retry can open and check the file.
						if (writeStream != null)
							writeStream.Close();
						// Sleep, then retry
						System.Threading.Thread.Sleep(retry_delay);
						continue;
					}
				}
				catch (System.IO.IOException)
				{
					// Sleep, then retry
					System.Threading.Thread.Sleep(retry_delay);
					continue;
				}
				// The written file must be closed before LoadLibrary maps it.
				if (writeStream != null)
					writeStream.Close();

				_dllPointer = LoadLibrary(_WorkerPath); // will load an already loaded DLL

				if (readStream != null)
					readStream.Close();

				if (_dllPointer != IntPtr.Zero)
					break;
			}

			// Reached when every attempt failed or LoadLibrary kept returning IntPtr.Zero.
			if (_dllPointer == IntPtr.Zero)
			{
				string message = "Could not load dll file: ";
				message += _WorkerPath;
				throw new Drarivan.Loader.Net.WorkerLoaderException(message);
			}
		}


		private static bool ContentMatches(Stream stream, byte[] expected)
		{
			// Different lengths fail at once. Otherwise the stream is compared in 4096-byte chunks
			// against the expected image.
			if (stream.Length != expected.Length)
				return false;
			byte[] buffer = new byte[4096];
			int offset = 0;
			int cnt;
			while ((cnt = stream.Read(buffer, 0, buffer.Length)) > 0)
			{
				for (int i = 0; i < cnt; i++)
				{
					if (offset + i >= expected.Length || buffer[i] != expected[offset + i])
						return false;
				}
				offset += cnt;
			}
			return offset == expected.Length;
		}

		/// <summary>
		/// Decodes a byte-oriented format into a buffer already sized to UPSize. It returns false
		/// on a bad end marker or when the output is not filled exactly, and out-of-range positions
		/// throw an index exception.
		/// </summary>
		private bool UnpackDLL(byte[] packedDLLBytes, byte[] unpackedDLLBytes)
		{
			int packedPosition = 0;
			int unpackedPosition = 0;

			while(true)
			{
				byte controlByte = packedDLLBytes[packedPosition++];

				// single byte coded through the table
				if (controlByte < 0xC0)
				{
					unpackedDLLBytes[unpackedPosition++] = unpackTable[controlByte];
					continue;
				}

				// copy from the already unpacked data
				if (controlByte < 0xF0)
				{
					// Two-byte back-reference. For 0xC5 0x20, code is 0xC520, bit 0x2000 is clear,
					// length is ((0xC520>>10)&7)+3 = 4 and distance is 0x120 = 288, so bytes are
					// copied from 289 positions back.
					uint code = (uint)((controlByte << 8) + packedDLLBytes[packedPosition++]);
					uint length;
					uint distance;
					if ((code & 0x2000) != 0)
					{
						// Long form, used for control bytes 0xE0 to 0xEF, takes a third byte. For
						// 0xE1 0x85 0x10: length is ((0xE185>>6)&0x3F)+4 = 10 and distance is
						// (5<<8)+0x10 = 1296.
						length = ((code >> 6) & 0x3F) + 4;
						distance = ((code & 0x3F) << 8) + packedDLLBytes[packedPosition++];
					}
					else
					{
						length = ((code >> 10) & 7) + 3;
						distance = code & 0x3FF;
					}

					int sourcePosition = unpackedPosition - ((int)distance + 1);
					// The copy goes byte by byte, so a distance smaller than the length repeats
					// bytes just written, producing runs.
					while (length-- > 0)
					{
						unpackedDLLBytes[unpackedPosition++] = unpackedDLLBytes[sourcePosition++];
					}
					continue;
				}

				// end marker
				if (controlByte == 0xFF) 
				{
					// 0xFF must be followed by a second 0xFF. The 0xFF test comes before the
					// raw-run branch, so 0xFF never encodes a run.
					if (packedDLLBytes[packedPosition++] != 0xFF)
						return false;
					if (packedPosition > packedDLLBytes.Length)
						return false;
					break;
				}

				// raw run of (low nibble + 1) bytes
				int rawCount = controlByte & 0x0F;
				// Control bytes 0xF0 to 0xFE copy literal bytes; the do-while runs low nibble + 1
				// times, so 0xF3 copies 4 bytes.
				do 
				{
					unpackedDLLBytes[unpackedPosition++] = packedDLLBytes[packedPosition++];
				} while (rawCount-- != 0);
			}

			// Output must exactly fill the buffer sized by UPSize.
			if (unpackedDLLBytes.Length != unpackedPosition)
				return false;
			return true;
		}

		#endregion


		/// <summary>
		/// Holds the fields of the 28-byte packed header. The constructor allocates the 12-byte
		/// name array, since a struct cannot initialize fields inline.
		/// </summary>
		private struct ResourceHeader
		{
			public ResourceHeader(int n)
			{
				Name = new byte[n];
				Sig = 0;
				Date = 0;
				Time = 0;
				UPSize = 0;
				WinSize = 0;
			}
			public uint Sig;
			public byte[] Name;
			public ushort Date;
			public ushort Time;
			public uint UPSize;
			public int WinSize;
		}

		/// <summary>
		/// Sequential layout mirrors the native system information structure passed by reference.
		/// The first two ushorts take the place of its leading union, so fields must not be
		/// reordered.
		/// </summary>
		internal struct SystemInfo
		{
			public ushort ProcessorArchitecture; 
			public ushort Reserved;    
			public uint PageSize;    
			public IntPtr MinimumApplicationAddress; 
			public IntPtr MaximumApplicationAddress; 
			public IntPtr ActiveProcessorMask;   
			public uint NumberOfProcessors;   
			public uint ProcessorType;    
			public uint AllocationGranularity;   
			public ushort ProcessorLevel;    
			public ushort ProcessorRevision;  
		}
	}

	internal sealed class ErrorReporter
	{
		private ErrorReporter() {}

		/// <summary>
		/// Throws the ImageGear exception that matches the barcode worker error code specified.
		/// </summary>
		public static void ThrowMappedError(int ErrorDispId)
		{
			// Every known code uses this error code except 9011, which switches to 1.
			ImGearErrorCodes Errorcode = (ImGearErrorCodes)48;
			string message;
			int dispId = ErrorDispId;
			switch(ErrorDispId)
			{
				case( 9000): message = "BarcodeUserAbriged";							break;
				case( 9001): message = "BarcodeMemoryLimitExceeded";					break;
				// 9002 keeps its own message but is reported with display id 9003.
				case( 9002): message = "BarcodeImZenBarcodeOnlyforDM"; dispId = 9003;	break;
				case( 9003): message = "BarcodeParameterInvalidValue";				break;
				case( 9004): message = "BarcodeNoQuietZone";							break;
				case( 9005): message = "BarcodeMissingModuleQuietZone";				break;
				case( 9006): message = "BarcodeNoVersionInformation";					break;
				case( 9007): message = "BarcodeNotEncodable";							break;
				case( 9008): message = "BarcodeMissingFinderPattern";					break;
				case( 9009): message = "BarcodeMissingSeparationPattern";				break;
				case( 9010): message = "BarcodeIncorrectSeparationPattern";			break;
				case( 9011): message = "BarcodeIncorrectAlignmentPattern"; Errorcode = (ImGearErrorCodes)1; break;
				case( 9012): message = "BarcodeMissingGuardPattern";					break;
				case( 9013): message = "BarcodeIncorrectReferenceDecodingPattern";	break;
				case( 9014): message = "BarcodeTooManyErrors";						break;
				case( 9015): message = "BarcodeUnknownAlphabet";						break;
				case( 9100): message = "BarcodeCheckDigitError";						break;
				case( 9101): message = "BarcodeChecksumError";						break;
				case( 9102): message = "BarcodeCodewordError";						break;
				case( 9104): message = "BarcodeAztecError";							break;
				case( 9105): message = "BarcodeNoDataFound";							break;
				case( 9106): message = "BarcodeNeedHigherDPI";						break;
				case( 9200): message = "BarcodeLicenseError";							break;
				default: 
					// Unmapped codes are reported with display id 9500 and the original code in
					// the message text.
					ImGearException.ThrowError((ImGearErrorCodes)48, "Unknown worker error: " + ErrorDispId.ToString(CultureInfo.InvariantCulture), 9500); 
					return;
			}
			ImGearException.ThrowError(Errorcode, message, dispId);
		}
	}
}
