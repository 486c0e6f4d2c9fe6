/*
 * Creates folders and reads folder paths on the server through the shared caller.
 */
using System;
using System.Globalization;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration.PerceptiveContent;
using DalsaTix.Core.Model.Integration.PerceptiveContent.API;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    public class FolderManager
    {
        private IntegrationServerCaller caller;

        public FolderManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }

        public CreateFolderResult CreateFolder(PerceptiveFolder folder)
        {
            var createFolderResult = new CreateFolderResult();
            // The folder is posted as the body and the response is typed as a folder, but only its
            // Location header is read.
            var response = this.caller.MakeRequest<PerceptiveFolder>(MethodType.Post, "v1/folder", customUrlParams: null, data: folder);
            var folderIdHeader = response.GetResponseHeader("Location");
            // The new folder's id is whatever follows the last slash of the Location header, so
            // v1/folder/F12 gives F12. An empty header, or one without a slash, leaves FolderId
            // unset.
            if (!string.IsNullOrEmpty(folderIdHeader) && folderIdHeader.Contains("/"))
            {
                createFolderResult.FolderId = folderIdHeader.Remove(0, folderIdHeader.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1);
            }

            return createFolderResult;
        }

        public string GetFolderPath(string folderId)
        {
            ////v1/folder/{folderId}/path
            var urlPath = string.Format(CultureInfo.InvariantCulture, "v1/folder/{0}/path", folderId);
            var integrationServerResponse = this.caller.MakeRequest<FolderPathSegments>(MethodType.Get, urlPath, customUrlParams: null, data: null);
            if (integrationServerResponse.Response != null)
            {
                // Only the first path segment is returned; a missing body gives null.
                return integrationServerResponse.Response.PathSegments[0];
            }

            return null;
        }
    }
}
