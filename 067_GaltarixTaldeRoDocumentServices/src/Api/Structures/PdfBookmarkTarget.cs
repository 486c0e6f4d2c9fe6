namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// Where bookmarks of a document are added: to its generated PDF, or to its XML document
    /// representation. Values match the core model's PdfBookmarkTargetType.
    /// </summary>
    public enum PdfBookmarkTarget
    {
        Pdf = 0,
        XmlDocument = 1,
    }
}
