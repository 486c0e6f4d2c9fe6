/*
 * Reads folder type definitions through the shared caller: either the list of all folder types or
 * the custom properties of a single type. Each method falls back to a new empty collection when
 * the response carries no body.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration.PerceptiveContent;
using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    public class FolderTypeManager
    {
        private IntegrationServerCaller caller;
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public FolderTypeManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "response", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public FolderTypeIdentityCollection GetFolderTypes()
        {
            // Uses the version 1 list endpoint, and the body's AllFolderTypes collection is
            // returned unchanged.
            var response = this.caller.MakeRequest<FolderTypes>(MethodType.Get, "v1/folderType", customUrlParams: null, data: null);
            if (response.Response == null)
            {
                return new FolderTypeIdentityCollection();
            }

            return response.Response.AllFolderTypes;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "response", Justification = "Ok")]
        public IntegrationDataCollection GetCustomProperties(string folderTypeId)
        {
            // Created empty up front so that a missing body returns an empty collection.
            IntegrationDataCollection data = new IntegrationDataCollection();

            // v1/folderType/{folderTypeId}
            string urlPath = string.Format(CultureInfo.InvariantCulture, "v1/folderType/{0}", folderTypeId);
            var integrationServerResponse = this.caller.MakeRequest<CustomProperties>(MethodType.Get, urlPath, customUrlParams: null, data: null);
            var response = integrationServerResponse.Response;
            if (response != null)
            {
                // The body converts its own properties and is passed itself as the argument.
                data = response.ConvertPropertiesToIntegrationDataCollection(response);
            }

            return data;
        }
    }
}
