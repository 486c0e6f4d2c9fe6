/*
 * Checks the parameter mapping XML of a .NET activity node that creates a folder and adds a
 * localized error message for each required value it finds missing. After the base checks, it
 * deserializes the mapping into a parameters object. It then picks the first input parameter named
 * folderInput or documentInput and looks inside it for the integration site id, the folder
 * location, the folder title and the record type, and it also looks for a top-level Return Value
 * parameter. Each check is independent, so one call can add up to five messages, each naming the
 * node.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;

namespace DalsaTix.Core.Model.Validations
{
    public class TrimCreateFolderValidator : CustomNodeValidator
    {
        /// <summary>
        /// The node and process are passed unchanged to the base validator, which
        /// Node.Identity.Name later reads from for the messages.
        /// </summary>
        public TrimCreateFolderValidator(Activities.DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {

        }
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public override void Validate(ArrayList errorsList,
                                 VariableCollection secureServerVariables,
                                 VariableCollection caseVariables,
                                 VariableCollection processVariables,
                                 string paramsMappingXML,
                                 VariableCollection inputVariables)
        {
            // errorsList must not be null, because every finding is appended to it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            var errorMsg = string.Empty;
            // When the mapping is blank, only the base checks run and none of the five messages
            // below is added.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parameterCollection = null;
                XmlSerializer parameterSerializer = new XmlSerializer(typeof(parameters));
                using (StringReader sr = new StringReader(paramsMappingXML))
                {
                    XmlTextReader reader = new XmlTextReader(sr);
                    // The reader prohibits DTDs and has no resolver, so the mapping cannot pull in
                    // external content.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    reader.XmlResolver = null;
                    parameterCollection = (parameters)parameterSerializer.Deserialize(reader);
                }

                // Parameter names match case-insensitively. If both input names are present, the
                // first one in document order is checked.
                var parameter = parameterCollection.param.FirstOrDefault(param => param.Name.Equals("folderInput", System.StringComparison.OrdinalIgnoreCase) || param.Name.Equals("documentInput", System.StringComparison.OrdinalIgnoreCase));
                var member = parameter == null ? null : parameter.Member.FirstOrDefault(param => param.Name.Equals("IntegrationSiteIdentity", System.StringComparison.OrdinalIgnoreCase));
                // Sub-member names match exactly with ==, so "id" does not count. SingleOrDefault
                // throws if two sub-members are named Id.
                var repositoryId = member == null ? null : member.SubMember.SingleOrDefault(subMember => subMember.Name == "Id");
                // A missing parameter, a missing IntegrationSiteIdentity member, a missing Id or a
                // blank Id all lead to this same message.
                if (repositoryId == null || string.IsNullOrWhiteSpace(repositoryId.Value))
                {
                    errorMsg = string.Format(CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(ErrorCode.IntersectorInputMappingWarningHasNoIntegrationSite), Node.Identity.Name);
                    errorsList.Add(errorMsg);
                }
                var folderLocation = member == null ? null : member.SubMember.SingleOrDefault(subMember => subMember.Name == "Location");
                // This check uses IsNullOrEmpty, so a location made only of spaces counts as set,
                // unlike the other values checked here.
                if (folderLocation == null || string.IsNullOrEmpty(folderLocation.Value))
                {
                    errorMsg = string.Format(CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(ErrorCode.IntersectorInputMappingWarningNoFolderLocation), Node.Identity.Name);
                    errorsList.Add(errorMsg);
                }
                // FolderTitle and RecordType are looked up as direct members of the input
                // parameter, not under IntegrationSiteIdentity. For example, with no folderInput
                // or documentInput parameter, the Id, location, title and record type messages are
                // all added.
                var folderTitle = parameter == null ? null : parameter.Member.FirstOrDefault(param => param.Name.Equals("FolderTitle", System.StringComparison.OrdinalIgnoreCase));
                if (folderTitle == null || string.IsNullOrWhiteSpace(folderTitle.Value))
                {
                    errorMsg = string.Format(CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(ErrorCode.IntersectorInputMappingWarningHasNoFolderTitle), Node.Identity.Name);
                    errorsList.Add(errorMsg);
                }
                var recordType = parameter == null ? null : parameter.Member.FirstOrDefault(param => param.Name.Equals("RecordType", System.StringComparison.OrdinalIgnoreCase));
                if (recordType == null || string.IsNullOrWhiteSpace(recordType.Value))
                {
                    errorMsg = string.Format(CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(ErrorCode.IntersectorInputMappingWarningHasNoRecordType), Node.Identity.Name);
                    errorsList.Add(errorMsg);
                }
                // Return Value is a top-level parameter, so this check runs even when no input
                // parameter was found.
                var returnProperty = parameterCollection.param.FirstOrDefault(param => param.Name.Equals("Return Value", System.StringComparison.OrdinalIgnoreCase));
                if (returnProperty == null || string.IsNullOrWhiteSpace(returnProperty.Value))
                {
                    errorMsg = string.Format(CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(ErrorCode.IntersectorInputMappingWarningHasNoReturnProperty), Node.Identity.Name);
                    errorsList.Add(errorMsg);
                }
            }
        }
    }
}
