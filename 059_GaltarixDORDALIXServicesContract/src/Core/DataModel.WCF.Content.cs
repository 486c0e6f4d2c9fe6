/*
 * Property-only carriers for content calls: a generic result with error code, redirect and
 * message, a request naming a page by ID, and the returned page as a stream with its extension.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Content
{
    public class GenericResponse
    {
        public int ErrorCode { get; set; }
        public string RedirectURL { get; set; }
        public string resultString { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class RemotePage
    {
        public string FileExtension { get; set; }
        public global::System.IO.Stream Content { get; set; }
    }

    public class RemotePageRequest
    {
        public string PageID { get; set; }
    }
}
