/*
 * Wraps a native barcode toolkit in a disposable .NET object. The constructor opens the toolkit
 * library and gets a handle. It applies a fixed license chosen from the licensed feature set,
 * activates it, registers an error callback and creates a second native object. It then builds the
 * session, writer and reader around the same handle. Properties and methods forward to native
 * calls on that handle and turn any nonzero return code into an exception through
 * ErrorReporter.ThrowMappedError, while Dispose or the finalizer deletes the handle, closes the
 * license and resets the callback, at most once per instance.
 */
#define CODE_ANALYSIS

using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Internals;

namespace ImageGear.Barcode
{
    /// <summary>
    /// This class represents the ImageGear Barcode toolkit.
    /// </summary>
    public sealed class ImGearBarcode : IDisposable
    {
        /// <summary>
        /// Set in the finally block of Dispose(bool), so cleanup is attempted at most once even
        /// when a native call in it throws.
        /// </summary>
        bool disposed;
        /// <summary>
        /// Holds the same value as licenseHdl once the constructor has run; every property, the
        /// session and the reader use it, and Dispose zeroes it after deleting it.
        /// </summary>
        IntPtr barcodeHandle;
        /// <summary>
        /// Kept in a field so the delegate passed to native code stays reachable by the garbage
        /// collector for as long as the native side may call it.
        /// </summary>
        BarcodeNativeApi.NativeCallback errorCallback;

        ImGearBarcodeWriter barcodeWriter;
        ImGearBarcodeReader barcodeReader;
        NativeSession session;
        [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "Internal, keeping consistant with Barcode Xpress")]
        IntPtr licenseHdlAllFeatures;
        [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "Internal, keeping consistant with Barcode Xpress")]
        IntPtr licenseHdl;
        [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "Internal, keeping consistant with Barcode Xpress")]
        IntPtr toolkitHdl;

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public ImGearBarcode()
        {
            // Native calls return 0 on success; any other code goes to ThrowMappedError, so the
            // constructor stops at the first failing step and leaves later fields unset.
            int vRet = 0;
            BarcodeNativeApi.Initialize();
            vRet = BarcodeNativeApi.OpenToolkitLibrary(out toolkitHdl, StringDecryptor.GetString(2139348513), 0);
            if (vRet != 0)
            {
                ErrorReporter.ThrowMappedError(vRet);
            }

            vRet = BarcodeNativeApi.ImGBarcodeTransferToHdl(toolkitHdl, out licenseHdl);
            // The handle is copied before the return code is checked; license activation, the
            // session and the reader all work on this copy.
            barcodeHandle = licenseHdl;
            if (vRet != 0)
            {
                ErrorReporter.ThrowMappedError(vRet);
            }

            // Load runs before the IsFeatureLicensed checks below, which forward to NativeLicense.
            NativeLicense.Load();
            // The first matching branch wins, from 1D2D with unlimited speed down to plain 1D. For
            // example, Barcode1D plus UnlimitedSpeed without Barcode1D2D takes the second branch.
            // When nothing matches, no fixed license is appended and activation still runs. The
            // return values of these calls are not checked.
            if (IsFeatureLicensed(ImGearBarcodeLicenseFeature.Barcode1D2D) && IsFeatureLicensed(ImGearBarcodeLicenseFeature.UnlimitedSpeed))
            {
                BarcodeNativeApi.ImGBarcodeLicenseGenerateFixedAppendable(licenseHdl, 1530713131, 532274, 8757575, 2453);
            }
            else if (IsFeatureLicensed(ImGearBarcodeLicenseFeature.Barcode1D) && IsFeatureLicensed(ImGearBarcodeLicenseFeature.UnlimitedSpeed))
            {
                BarcodeNativeApi.ImGBarcodeLicenseGenerateFixedAppendable(licenseHdl, 1530722455, 518018, 8757575, 1340);
            }
            else if (IsFeatureLicensed(ImGearBarcodeLicenseFeature.Barcode1D2D))
            {
                BarcodeNativeApi.ImGBarcodeLicenseGenerateFixedAppendable(licenseHdl, 1530731779, 525794, 8757575, 1482);
            }
            else if (IsFeatureLicensed(ImGearBarcodeLicenseFeature.Barcode1D))
            {
                BarcodeNativeApi.ImGBarcodeLicenseGenerateFixedAppendable(licenseHdl, 1530704419, 546530, 8757575, 1512);
            }

            vRet = BarcodeNativeApi.ImGBarcodeLicenseActivate(barcodeHandle, 1);
            if (vRet != 0)
            {
                ErrorReporter.ThrowMappedError(vRet);
            }

            // The callback is IsValidHandle, which returns false for any handle passed to it.
            errorCallback = new BarcodeNativeApi.NativeCallback(IsValidHandle);
            BarcodeNativeApi.ImGWorkLoaderSetErrorCallback(toolkitHdl, errorCallback, 17);

            vRet = BarcodeNativeApi.ImGBarcodeCreateFromUnlocked(toolkitHdl, out licenseHdlAllFeatures);
            if (vRet != 0)
            {
                ErrorReporter.ThrowMappedError(vRet);
            }

            // The session and reader receive the raw handle, while the writer receives this
            // instance. All three are created only after every native setup step has succeeded.
            session = new NativeSession(barcodeHandle);
            barcodeWriter = new ImGearBarcodeWriter(this);
            barcodeReader = new ImGearBarcodeReader(barcodeHandle);
        }

        /// <summary>
        /// Destructs the current instance of this class.
        /// </summary>
        ~ImGearBarcode()
        {
            // Passes false so the finalizer thread only releases native handles and never touches
            // the managed writer.
            Dispose(false);
        }

        /// <summary>
        /// Gets current instance ImGearBarcodeReader object.
        /// </summary>
        [Browsable(false)]
        public ImGearBarcodeReader Reader
        {
            get
            {
                return barcodeReader;
            }
        }

        /// <summary>
        /// Gets current instance ImGearBarcodeWriter object.
        /// </summary>
        [Browsable(false)]
        public ImGearBarcodeWriter Writer
        {
            get
            {
                return barcodeWriter;
            }
        }

        /// <summary>
        /// Gets handle to ImGearBarcode object.
        /// </summary>
        internal IntPtr GetHandle()
        {
            return barcodeHandle;
        }

        /// <summary>
        /// Gets the native session of the current instance.
        /// </summary>
        [Browsable(false)]
        internal NativeSession Session
        {
            get
            {
                return session;
            }
        }

        /// <summary>
        /// Gets/sets the set of readers that were created with the stream.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal string Readers
        {
            get
            {
                int vRet = 0;
                string readstr = String.Empty;
                IntPtr handle;
                // The native call hands back a pointer to a UTF-16 string, which PtrToStringUni
                // copies; a zero pointer yields null rather than an empty string.
                vRet = BarcodeNativeApi.ImGBarcodeGetReaders(barcodeHandle, out handle);
                if (vRet != 0)
                {
                    ErrorReporter.ThrowMappedError(vRet);
                }
                readstr = Marshal.PtrToStringUni(handle);
                return readstr;
            }
            set
            {
                int vRet = 0;
                vRet = BarcodeNativeApi.ImGBarcodeSetReaders(barcodeHandle, value);

                if (vRet != 0)
                {
                    ErrorReporter.ThrowMappedError(vRet);
                }
            }
        }

        /// <summary>
        /// Gets/sets the scanning mode in use by the instance of the toolkit.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal BuildMode LineScanningAlgorithm
        {
            get
            {
                int vRet = 0;
                int algorithm = 0;
                vRet = BarcodeNativeApi.ImGBarcodeGetLineScanningAlgorithm(barcodeHandle, out algorithm);
                if (vRet != 0)
                {
                    ErrorReporter.ThrowMappedError(vRet);
                }

                // The int is cast without a range check, so a value with no BuildMode member is
                // returned as that raw number.
                return (BuildMode)algorithm;
            }
            set
            {
                int vRet = 0;
                vRet = BarcodeNativeApi.ImGBarcodeSetLineScanningAlgorithm(barcodeHandle, (int)value);

                if (vRet != 0)
                {
                    ErrorReporter.ThrowMappedError(vRet);
                }
            }
        }

        /// <summary>
        /// Gets/sets whether or not the resulting recognitions object will contain additional recognitions to allow for reconstructing
        /// the barcode from the vertices.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool GlobalRecognitionMode
        {
            get
            {
                int vRet = 0;
                int value = 0;
                vRet = BarcodeNativeApi.ImGBarcodeGetGlobalRecognitionMode(barcodeHandle, out value);
                if (vRet != 0)
                {
                    ErrorReporter.ThrowMappedError(vRet);
                }
                // Any nonzero native value maps to true and zero maps to false.
                return Convert.ToBoolean(value);
            }
            set
            {
                int vRet = 0;
                // true is sent as 1 and false as 0.
                vRet = BarcodeNativeApi.ImGBarcodeSetGlobalRecognitionMode(barcodeHandle, Convert.ToInt32(value));

                if (vRet != 0)
                {
                    ErrorReporter.ThrowMappedError(vRet);
                }
            }
        }

        /// <summary>
        /// Creates the instance of the toolkit with a set of barcode readers represented
        /// by a string in the input.
        /// </summary>
        /// <param name="streamIn">String of readers (separated with commas) used to initialize the object.</param>
        [Browsable(true)]
        public void ReadFromStream(String streamIn)
        {
            int vRet = 0;
            // Applies the given reader list to barcodeHandle; the text produced by WriteToStream
            // is accepted here, so state can be saved and restored.
            vRet = BarcodeNativeApi.ImGBarcodeReadFromStream(barcodeHandle, streamIn);
            if (vRet != 0)
            {
                ErrorReporter.ThrowMappedError(vRet);
            }
        }

        /// <summary>
        /// Produces a string to use to represent this instance of the object.  The string can
        /// be used in the ReadFromStream method as an input.
        /// </summary>
        /// <returns>String corresponding to object's current state.</returns>
        [Browsable(true)]
        public string WriteToStream()
        {
            int vRet;
            string returnString = String.Empty;
            IntPtr stringPtr;
            vRet = BarcodeNativeApi.ImGBarcodeWriteToStream(barcodeHandle, out stringPtr);
            if (vRet != 0)
            {
                ErrorReporter.ThrowMappedError(vRet);
            }
            // Copies the native UTF-16 string into a managed string before returning it.
            returnString = Marshal.PtrToStringUni(stringPtr);
            return returnString;
        }

        #region IDisposable Members

        /// <summary>
        /// Releases resources used by the toolkit.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Checks whether or not a given feature is licensed.
        /// </summary>
        /// <param name="feature">Feature to check for.</param>
        /// <returns>Whether or not the feature is licensed.</returns>
        public bool IsFeatureLicensed(ImGearBarcodeLicenseFeature feature)
        {
            // Reads the static NativeLicense state loaded in the constructor, so the answer is the
            // same for every instance.
            return NativeLicense.IsFeatureLicensed(feature);
        }

        /// <summary>
        /// Registered as the native error callback in the constructor; it returns false for every
        /// handle.
        /// </summary>
        internal bool IsValidHandle(IntPtr handle)
        {
            return false;
        }
        #endregion

        void Dispose(bool disposing)
        {
            // Guards against running cleanup twice when Dispose is called again or the finalizer
            // runs after Dispose.
            if (!disposed)
            {
                try
                {
                    // disposing is true only when called from the public Dispose; the writer is a
                    // managed object and is left alone on the finalizer path.
                    if (disposing)
                    {
                        if (barcodeWriter != null)
                        {
                            barcodeWriter.Dispose();
                            barcodeWriter = null;
                        }
                    }

                    // A zero handle means the native object was never created or was already
                    // deleted, so deletion and license close are skipped.
                    if (barcodeHandle != IntPtr.Zero)
                    {
                        int vRet = 0;
                        vRet = BarcodeNativeApi.ImGBarcodeDelete(barcodeHandle);
                        barcodeHandle = IntPtr.Zero;
                        // A failed delete throws here, skipping the license close and callback
                        // reset. Because the handle is already zero and the finally block sets
                        // disposed, a later Dispose will not retry them.
                        if (vRet != 0)
                        {
                            ErrorReporter.ThrowMappedError(vRet);
                        }

                        vRet = BarcodeNativeApi.ImGBarcodeLicenseClose(toolkitHdl);
                        if (vRet != 0)
                        {
                            ErrorReporter.ThrowMappedError(vRet);
                        }
                    }
                    // Runs even when barcodeHandle was already zero, so the callback is cleared
                    // whenever cleanup reaches this point without an exception.
                    BarcodeNativeApi.ImGWorkLoaderResetErrorCallback();
                }
                finally
                {
                    disposed = true;
                }
                // Keeps the instance reachable until the native cleanup has finished, so the
                // finalizer cannot run on it while Dispose is still in progress.
                GC.KeepAlive(this);
            }
        }
    }
}
