/*
 * Checks an Azure Blob Storage export node by deserializing its parameter-mapping XML and testing
 * members of the parameter named azureStorageExportSettings, then, outside quick workflow solution
 * publishing, the Return Value parameter. Each failed check appends one formatted error string to
 * errorsList; the checks are independent, so a node can collect up to four errors in one call.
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
    public class AzureBlobStorageExportNodeValidator : CustomNodeValidator
    {
        public AzureBlobStorageExportNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        /// <summary>
        /// Validate Node
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            // Base validation runs first and shares the same errorsList, so its errors come ahead
            // of the export-specific ones.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            var errorString = string.Empty;
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parameters = null;
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));
                using (StringReader strReader = new StringReader(paramsMappingXML))
                {
                    XmlTextReader reader = new XmlTextReader(strReader);
                    // With DTDs prohibited, a document containing one makes deserialization throw
                    // rather than add an error.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)serializer.Deserialize(reader);
                }
                // Name matching here is exact and case-sensitive, unlike the knowledge-base
                // validators; SingleOrDefault throws if two parameters share the name.
                var parameter = parameters.param.SingleOrDefault(param => param.Name == "azureStorageExportSettings");
                // The credential id sits one level down, as the Id submember of the
                // IntegrationSiteIdentity member.
                var integrationSiteIdentityId = parameter.Member.SingleOrDefault(member => member.Name == "IntegrationSiteIdentity")
                    .SubMember.SingleOrDefault(member => member.Name == "Id");
                if (integrationSiteIdentityId == null || string.IsNullOrEmpty(integrationSiteIdentityId.Value))
                {
                    // GetErrorString returns a format string here, and the node name is
                    // substituted into it with invariant culture formatting.
                    errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.IntegrationSiteCredentialIdRequired), Node.Identity.Name);
                    errorsList.Add(errorString);
                }
                var containerName = parameter.Member.SingleOrDefault(member => member.Name == "ContainerName");
                if (containerName == null || string.IsNullOrEmpty(containerName.Value) || string.IsNullOrWhiteSpace(containerName.Value))
                {
                    errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AzureBlobContainerNameRequired), Node.Identity.Name);
                    errorsList.Add(errorString);
                }
                // One input source is expected under any of three names; for example a FolderId
                // member satisfies the check, but having both FolderId and DocumentId members
                // makes SingleOrDefault throw.
                var inputFolder = parameter.Member.SingleOrDefault(member => member.Name == "FolderId" || member.Name == "DocumentId" || member.Name == "InputSource");
                if (inputFolder == null || string.IsNullOrEmpty(inputFolder.Value) || string.IsNullOrWhiteSpace(inputFolder.Value))
                {
                    errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AzureInputSourceRequired), Node.Identity.Name);
                    errorsList.Add(errorString);
                }
                // The return value mapping is required only for normal publishing; quick workflow
                // solution publishes skip it.
                if (!Node.IsQuickWorkflowSolutionPublish)
                {
                    var parameter1 = parameters.param.SingleOrDefault(param => param.Name == "Return Value");
                    // Here the Return Value parameter's own value is tested, not any of its
                    // members.
                    if (parameter1 == null || string.IsNullOrWhiteSpace(parameter1.Value))
                    {
                        errorString = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.AzureBlobReturnValueRequired), Node.Identity.Name);
                        errorsList.Add(errorString);
                    }
                }                
            }
        }
    }
}
