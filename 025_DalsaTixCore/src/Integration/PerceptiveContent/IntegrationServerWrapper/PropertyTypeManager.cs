/*
 * Reads custom property definitions from the server through the shared caller. It returns either
 * all of them, converted into an IntegrationDataCollection, or a single one as the raw
 * CustomProperty.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.PerceptiveContent;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    public class PropertyTypeManager
    {
        private IntegrationServerCaller caller;
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public PropertyTypeManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public IntegrationDataCollection GetCustomProperties()
        {
            var data = new IntegrationDataCollection();
            // The two null arguments are the custom URL parameters and the request body, passed by
            // position rather than by name as in the other calls.
            var integrationServerResponse = this.caller.MakeRequest<CustomProperties>(MethodType.Get, "v1/property", null, null);
            var response = integrationServerResponse.Response;
            if (response != null)
            {
                // A missing body leaves the empty collection created at the start.
                data = response.ConvertPropertiesToIntegrationDataCollection(response);
            }

            return data;
        }

        public CustomProperty GetCustomProperty(string propertyId)
        {
            var urlPath = string.Format(CultureInfo.InvariantCulture, "v1/property/{0}", propertyId);
            var integrationServerResponse = this.caller.MakeRequest<CustomProperty>(MethodType.Get, urlPath, customUrlParams: null, data: null);
            // The body is returned without conversion, so the result is null when the caller
            // yields no body.
            return integrationServerResponse.Response;
        }
    }
}
