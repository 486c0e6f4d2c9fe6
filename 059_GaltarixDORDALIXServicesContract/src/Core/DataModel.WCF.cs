/*
 * Minimal reply holding an int error code and message; the license check returns this type
 * directly.
 */
namespace Galtarix.DORDALIX.DataModel.WCF
{
    public class ResponseBase
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
