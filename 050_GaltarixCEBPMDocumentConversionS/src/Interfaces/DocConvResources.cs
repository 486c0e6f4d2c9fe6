/*
 * Holds fixed English message texts for the conversion service as internal properties, and each
 * getter returns a constant literal.
 */
namespace Galtarix.CEBPM.DocumentConversionService.Interfaces
{
    /// <summary>
    /// Messages of the document conversion service.
    /// </summary>
    internal static class DocConvResources
    {
        internal static string DocConvService_ConcatPdfs_Concatenate_Pdf_operation_failed_
        {
            get { return "Concatenate Pdf operation failed."; }
        }

        internal static string DocConvService_LoadDocumentConverter_Unable_to_find_the_document_converter_installation_at__0_
        {
            // The {0} placeholder must be filled through string.Format before the text is shown.
            get { return "Unable to find the document converter installation at {0}."; }
        }
    }
}
