using System;

namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// The exception thrown when a System API request fails; its HResult is the error code.
    /// </summary>
    public class SysApiException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SysApiException"/> class.
        /// </summary>
        /// <param name="code">The error code, a SysApiErrorCode or the target's own code.</param>
        public SysApiException(int code)
            : base(CreateMessage(code))
        {
            HResult = code;
        }

        private static string CreateMessage(int code)
        {
            string name = Enum.IsDefined(typeof(SysApiErrorCode), code) ? ((SysApiErrorCode)code).ToString() + " " : string.Empty;
            return string.Format("System API error {0}(0x{1:X8})", name, code);
        }
    }
}
