/*
 * Wraps capture calls to the Integration Server: listing capture profiles, reading one profile,
 * and storing a file as a new document through a capture profile. Every call goes through the
 * injected IntegrationServerCaller, so the session hash and token returned by one call are carried
 * into the next. Adding a document takes three requests in a fixed order: create a capture group,
 * post the page into that group, then finalize the group with a PUT. The group id from the first
 * response addresses the other two.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration.PerceptiveContent.API;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    public class CaptureManager
    {

        // IntegrationServer Api caller
        private IntegrationServerCaller caller;

        #region CONSTRUCTORS
        public CaptureManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }
        #endregion

        #region METHODS
        public List<PerceptiveCaptureProfileSummary> GetAllCaptureProfiles(
          CaptureSourceType? sourceType = null,
          LearnModeCategoryType? categoryType = null)
        {
            // Each filter becomes a query parameter only when it is supplied; with both null the
            // request goes to plain "v3/captureProfile" with no query string.
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();
            if (sourceType.HasValue)
            {
                queryParameters.Add("sourceType", sourceType.GetValueName());
            }
            if (categoryType.HasValue)
            {
                queryParameters.Add("categoryType", categoryType.GetValueName());
            }

            return this.caller.MakeRequest<CaptureProfiles>(MethodType.Get, "v3/captureProfile", queryParameters, null).Response.CaptureProfilesList;
        }

        public CaptureProfile GetCaptureProfile(string profileId)
        {
            return this.caller.MakeRequest<CaptureProfile>(MethodType.Get, "v1/captureProfile/" + profileId, null, null).Response;
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Keep it now")]
        public string AddDocumentUsingCaptureProfile(
          string locationId,
          string documentName,
          List<KeyValuePair<string, string>> dictionaryFields,
          string captureProfileId,
          byte[] data,
          string fileName)
        {
            // Both arguments are used below, so nulls are rejected before any capture group is
            // created on the server.
            ArgumentValidator.ValidateForNotNull("dictionaryFields", dictionaryFields);
            ArgumentValidator.ValidateForNotNull("data", data);

            // Metadata pairs are copied into the API's KeyValuePair model in input order;
            // duplicate keys pass through as separate pairs.
            List<KeyValuePair> keyValuePairs = new List<KeyValuePair>();
            foreach (KeyValuePair<string, string> dictionaryField in dictionaryFields)
            {
                keyValuePairs.Add(new KeyValuePair() { Key = dictionaryField.Key, Value = dictionaryField.Value });
            }

            PostCaptureGroupInfo captureGroupInfo = new PostCaptureGroupInfo()
            {
                CaptureProfileId = captureProfileId,
                SourceMetadataPairs = keyValuePairs
            };

            // The created group carries the context (drawer, document, folders, shortcuts) that
            // the page post reuses, and its Id addresses the later page and finalize calls.
            CaptureGroup captureGroup = this.caller.MakeRequest<CaptureGroup>(MethodType.Post, "v1/captureGroup", null, captureGroupInfo).Response;

            // When document name is provide use this
            if (!string.IsNullOrWhiteSpace(documentName))
            {
                captureGroup.Context.DocumentContext.DocumentName = documentName;
            }

            // A null or blank locationId falls back to the group's own drawer name, while
            // ParentFolderId receives locationId exactly as given. FileType is the extension
            // without its dot: "scan.pdf" gives "pdf", and "scan" gives an empty string.
            PostCaptureGroupPageInfo postCaptureGroupPageInfo = new PostCaptureGroupPageInfo()
            {
                PageContext = new CaptureGroupPageContext()
                {
                    DrawerName = string.IsNullOrWhiteSpace(locationId) ? captureGroup.Context.DrawerName : locationId,
                    DocumentContext = captureGroup.Context.DocumentContext,
                    FolderContexts = captureGroup.Context.FolderContexts,
                    ShortcutContexts = captureGroup.Context.ShortcutContexts,
                    ParentFolderId = locationId
                },
                PageMetadata = new CaptureGroupPageMetadata()
                {
                    FileType = Path.GetExtension(fileName).Replace(".", string.Empty),
                    WorkingName = fileName
                }
            };

            IntegrationServerMultipartRequest capturePageRequest = new IntegrationServerMultipartRequest();
            // The page info goes in first as a JSON part; the multipart request serializes it only
            // when the request is built.
            capturePageRequest.AddPart("captureGroupPageInfo", postCaptureGroupPageInfo, null);

            string resultId = string.Empty;
            // The stream must stay open until the page post returns, because the multipart part
            // copies from it only when the request is written.
            using (MemoryStream fileStream = new MemoryStream(data))
            {
                capturePageRequest.AddPart("pageData", fileStream, null);

                // adding page
                string pageUrl = string.Format(CultureInfo.InvariantCulture, "v1/captureGroup/{0}/page", captureGroup.Id);

                resultId = this.caller.MakeRequest<CaptureGroupPage>(MethodType.Post, pageUrl, null, capturePageRequest).Response.DocumentId;
            }
            string finalizeUrl = string.Format(CultureInfo.InvariantCulture, "v1/captureGroup/{0}", captureGroup.Id);
            // Finalizing sends the profile id as a query parameter and an empty string as the
            // body, and its response is not read; the method returns the document id from the page
            // post.
            this.caller.MakeRequest(MethodType.Put, finalizeUrl, new Dictionary<string, string>() { { "captureProfileId", captureProfileId } }, string.Empty);

            return resultId;
        }
        #endregion

    }
}
