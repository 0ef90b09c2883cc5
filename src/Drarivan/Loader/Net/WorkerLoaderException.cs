#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;

namespace Drarivan.Loader.Net
{
    /// <summary>
    /// Exception that tells the caller it's a load exception rather than something else.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic", Justification = "Only used inside of workerloader and workerimports")]
    internal sealed class WorkerLoaderException : Exception
    {
        /// <summary>
        /// Parameterless form, so the exception can be raised without a message; the base class
        /// supplies its default text.
        /// </summary>
        public WorkerLoaderException() : base() { }
        /// <summary>
        /// Carries a caller-supplied message describing which load step failed.
        /// </summary>
        public WorkerLoaderException(string message) : base(message) { }
    }
}
