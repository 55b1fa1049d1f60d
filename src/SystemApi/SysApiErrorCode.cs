namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// Defines the error codes that the client raises itself; the target's own codes are thrown as
    /// they come. Each is a negative HRESULT-style value, with the sign bit set.
    /// </summary>
    public enum SysApiErrorCode
    {
        /// <summary>The target refused the request (HTTP 401 or 403).</summary>
        SysAPI_ERR_ACCESS_DENIED = unchecked((int)0x80FA0001),
        /// <summary>The request did not reach the service (HTTP 404 or a transport failure).</summary>
        SysAPI_ERR_REQ_NOT_RECEIVED = unchecked((int)0x80FA0002),
        /// <summary>The request was not valid (any other failed HTTP status or a bad argument).</summary>
        SysAPI_ERR_INVALID_REQUEST = unchecked((int)0x80FA0003),
        /// <summary>The answer was not the service's XML.</summary>
        SysAPI_ERR_XMLPARSING_FAILED = unchecked((int)0x80FA0004)
    }
}
