/*
 * Checks an Azure Blob Storage import node by deserializing its parameter-mapping XML and testing
 * the azureStorageImportSettings parameter and the members of the Return Value parameter. Base
 * checks run first; each failed rule then appends a formatted error string to errorsList, so one
 * call can report several problems. Unlike the export check, the return value members are tested
 * regardless of publish mode.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Validations
{
    public class AzureBlobStorageImportNodeValidator : CustomNodeValidator
    {
        public AzureBlobStorageImportNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        /// <summary>
        /// Validate Azure Import Node
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            var errorString = string.Empty;
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parameters = null;
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));
                using (StringReader strReader = new StringReader(paramsMappingXML))
                {
                    XmlTextReader reader = new XmlTextReader(strReader);
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)serializer.Deserialize(reader);
                }
                // Parameter and member names are matched exactly and case-sensitively; a duplicate
                // name makes SingleOrDefault throw.
                var parameter = parameters.param.SingleOrDefault(param => param.Name == "azureStorageImportSettings");
                // The credential id is the Id submember nested under the IntegrationSiteIdentity
                // member.
                var integrationSiteIdentityId = parameter.Member.SingleOrDefault(member => member.Name == "IntegrationSiteIdentity")
                    .SubMember.SingleOrDefault(member => member.Name == "Id");
                if (integrationSiteIdentityId == null || string.IsNullOrEmpty(integrationSiteIdentityId.Value))
                {
                    // The node name is substituted into the format string from GetErrorString
                    // using invariant culture.
                    errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.IntegrationSiteCredentialIdRequired), Node.Identity.Name);
                    errorsList.Add(errorString);
                }
                var containerName = parameter.Member.SingleOrDefault(member => member.Name == "ContainerName");
                var blobIndexTagFilters = parameter.Member.SingleOrDefault(member => member.Name == "BlobIndexTagFilters");
                // A container name is required only when no BlobIndexTagFilters member exists; the
                // mere presence of that member, even with an empty value, waives the check. For
                // example, ContainerName blank plus a BlobIndexTagFilters member gives no error,
                // while ContainerName blank and no filters member adds
                // AzureBlobContainerNameRequired.
                if ((containerName == null || string.IsNullOrEmpty(containerName.Value) || string.IsNullOrWhiteSpace(containerName.Value)) && blobIndexTagFilters == null)
                {
                    errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AzureBlobContainerNameRequired), Node.Identity.Name);
                    errorsList.Add(errorString);
                }

                // The return value here is structured: its SuccessIndicator, FailedBlobs and
                // FolderId members each need a non-blank value, and each one missing adds its own
                // error.
                var parameter1 = parameters.param.SingleOrDefault(param => param.Name == "Return Value");
                
                var successIndicator = parameter1.Member.SingleOrDefault(member => member.Name == "SuccessIndicator");                
                if (successIndicator == null || string.IsNullOrWhiteSpace(successIndicator.Value))
                {
                    errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AzureInvalidSuccessIndicator), Node.Identity.Name);
                    errorsList.Add(errorString);
                }
                // The variable holds the FailedBlobs member; a missing or whitespace-only value
                // adds AzureInvalidBlobs.
                var imageBlobs = parameter1.Member.SingleOrDefault(member => member.Name == "FailedBlobs");
                if (imageBlobs == null || string.IsNullOrWhiteSpace(imageBlobs.Value))
                {
                    errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AzureInvalidBlobs), Node.Identity.Name);
                    errorsList.Add(errorString);
                }
                // FolderId is read from the return value members, not the settings, and a blank
                // one adds AzureInavlidInputFolder.
                var outputFolder = parameter1.Member.SingleOrDefault(member => member.Name == "FolderId");
                if (outputFolder == null || string.IsNullOrWhiteSpace(outputFolder.Value))
                {
                    errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AzureInavlidInputFolder), Node.Identity.Name);
                    errorsList.Add(errorString);
                }
            }
        }
    }
}
