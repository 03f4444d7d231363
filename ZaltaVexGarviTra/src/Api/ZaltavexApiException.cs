/*
 * Declares an internal exception type whose three constructors only forward to the matching
 * Exception constructors.
 */
using System;

namespace Zaltavex.GarviTra.Api
{
    class ZaltavexApiException : Exception
    {
        public ZaltavexApiException() { }

        public ZaltavexApiException(string message) : base(message) { }

        /// <summary>
        /// Keeps the causing exception available through InnerException.
        /// </summary>
        public ZaltavexApiException(string message, Exception innerException) : base(message, innerException) { }
    }
}
