/*
 * Reads document type definitions from the server through the shared caller. It returns either the
 * full list of types or the custom properties of one type, converted into the application's
 * IntegrationDataCollection. Both methods return a new empty collection when the response has no
 * body.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration.PerceptiveContent;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    public class DocumentTypeManager
    {
        private IntegrationServerCaller caller;
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public DocumentTypeManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public DocumentTypeIdentityCollection GetDocumentTypes()
        {
            // Types come from the version 1 list endpoint, and the body's AllDocumentTypes is
            // returned as is.
            var integrationServerResponse = this.caller.MakeRequest<DocumentTypes>(MethodType.Get, "/v1/documentType", customUrlParams: null, data: null);

            var response = integrationServerResponse.Response;
            if (response == null)
            {
                return new DocumentTypeIdentityCollection();
            }

            return response.AllDocumentTypes;
        }

        public IntegrationDataCollection GetCustomProperties(string documentTypeId)
        {
            // Starts empty so that a missing body gives an empty collection.
            var data = new IntegrationDataCollection();

            // /v1/documentType/{documentTypeId}
            string urlPath = string.Format(CultureInfo.InvariantCulture, "v1/documentType/{0}", documentTypeId);
            var integrationServerResponse = this.caller.MakeRequest<CustomProperties>(MethodType.Get, urlPath, customUrlParams: null, data: null);
            var response = integrationServerResponse.Response;
            if (response != null)
            {
                // The conversion is called on the body and is also given the body itself as its
                // argument.
                data = response.ConvertPropertiesToIntegrationDataCollection(response);
            }

            return data;
        }
    }
}
