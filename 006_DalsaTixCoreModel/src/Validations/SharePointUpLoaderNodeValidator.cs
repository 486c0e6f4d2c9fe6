/*
 * Checks, after the shared base checks, that a SharePoint upload node's parameter mapping names an
 * integration site, a source document and a target location. It adds one formatted error string
 * per missing item to the caller's list rather than throwing. The mapping XML is deserialized into
 * a parameters object, and the presence of a top-level "uploadDocumentInput" parameter selects
 * between two layouts. In the nested layout every setting is a member of that parameter; in the
 * flat layout the settings are separate top-level parameters. Each of the three checks branches on
 * the same uploaderInput value, so both layouts must be kept in step when a check changes.
 */
namespace DalsaTix.Core.Model.Validations
{
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary> 
    /// Class used to validate the current node.
    /// </summary>
    public class SharePointUpLoaderNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SharePointUpLoaderNodeValidator"/> class.
        /// </summary>
        /// <param name="node">Node to be validated.</param>
        /// <param name="process">Process.</param>
        public SharePointUpLoaderNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        /// <summary>
        /// Verifies that the parameters passed to the node after mapping at runtime are valid.
        /// </summary>
        /// <param name="errorsList">The list of validation errors returned from the check.</param>
        /// <param name="secureServerVariables">Process secure server variables.</param>
        /// <param name="caseVariables">Case variables.</param>
        /// <param name="processVariables">Process variables used in mapping.</param>
        /// <param name="paramsMappingXML">Parameter mapping XML.</param>
        /// <param name="inputVariables">Variables as an input.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override void Validate(
            ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables,
            VariableCollection processVariables,
            string paramsMappingXML,
            VariableCollection inputVariables)
        {
            // errorsList must not be null because every check, including the base ones, reports by
            // adding to it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            // strError holds each formatted message just before it is added and is overwritten by
            // the next one.
            string strError = string.Empty;

            // The base checks run first, so their errors come before this node's in the list, and
            // they run even when the mapping is empty.
            base.Validate(
                errorsList,
                secureServerVariables,
                caseVariables,
                processVariables,
                paramsMappingXML,
                inputVariables);

            // A null, empty or whitespace-only mapping skips every check below, so such a node
            // gets only base-validation errors.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parametersNameValue = null;
                var serializer = new XmlSerializer(typeof(parameters));

                using (var reader = new StringReader(paramsMappingXML))
                {
                    var xreader = new XmlTextReader(reader);
                    // Prohibiting DTDs makes a mapping that contains a DOCTYPE fail to deserialize
                    // instead of having its declarations processed.
                    xreader.DtdProcessing = DtdProcessing.Prohibit;
                    parametersNameValue = (parameters)serializer.Deserialize(xreader);
                }

                // A non-null result means the nested layout. SingleOrDefault returns null when no
                // parameter has this exact, case-sensitive name and throws if two do.
                var uploaderInput = parametersNameValue.param.SingleOrDefault(param => param.Name == "uploadDocumentInput");
                Member integrationmember = null;
                if (uploaderInput == null)
                {
                    // In the flat layout the site is the "Identity" member of the
                    // "integrationSite" parameter, and both names must match case-sensitively. The
                    // null-conditional leaves integrationmember null when that parameter is
                    // absent.
                    integrationmember = parametersNameValue.param.SingleOrDefault(param => param.Name == "integrationSite")
                                        ?.Member.SingleOrDefault(member => member.Name == "Identity");
                }
                else
                {
                    // In the nested layout the site is the member named "integrationSiteIdentity",
                    // matched ignoring case.
                    integrationmember = uploaderInput.Member
                                        .SingleOrDefault(member => member.Name.Equals("integrationSiteIdentity", System.StringComparison.OrdinalIgnoreCase));
                }

                // In both layouts the site id is the "Id" sub-member, matched case-sensitively. A
                // missing site member carries through as null.
                var integrationSite = integrationmember == null ? null : integrationmember.SubMember.SingleOrDefault(subMember => subMember.Name == "Id");

                // An absent Id sub-member and an empty value raise the same error. The value is
                // not trimmed, so whitespace passes here.
                if (integrationSite == null || string.IsNullOrEmpty(integrationSite.Value))
                {
                    strError = string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.SharePointUploader_IntegrationSite),
                        Node.Identity.Name);
                    errorsList.Add(strError);
                }

                // Path and DocumentId are located separately so that either one alone can satisfy
                // the source-document check below.
                Member fileMemberInput = null;
                Member fileIdParamInput = null;
                if (uploaderInput == null)
                {
                    var fileParamInput = parametersNameValue.param.SingleOrDefault(param => param.Name == "sourceDocument");

                    fileMemberInput = fileParamInput == null ? null : fileParamInput
                                        .Member.SingleOrDefault(param => param.Name == "Path");

                    fileIdParamInput = fileParamInput == null ? null : fileParamInput
                                        .Member.SingleOrDefault(param => param.Name == "DocumentId");
                }
                else
                {
                    // In the nested layout "sourceDocument" is a member whose Path and DocumentId
                    // are sub-members, all matched ignoring case. In the flat layout they are
                    // members of a top-level parameter matched exactly.
                    var fileParamInput = uploaderInput.Member
                        .SingleOrDefault(member => member.Name.Equals("sourceDocument", System.StringComparison.OrdinalIgnoreCase));

                    fileMemberInput = fileParamInput == null ? null : fileParamInput
                                        .SubMember.SingleOrDefault(param => param.Name.Equals("Path", System.StringComparison.OrdinalIgnoreCase));

                    fileIdParamInput = fileParamInput == null ? null : fileParamInput
                                        .SubMember.SingleOrDefault(param => param.Name.Equals("DocumentId", System.StringComparison.OrdinalIgnoreCase));
                }

                // The error is added only when both are blank after trimming. For example, Path "
                // " with DocumentId "42" passes, while Path "  " with DocumentId absent fails.
                if (fileMemberInput == null || fileMemberInput.Value == null || string.IsNullOrEmpty(fileMemberInput.Value.Trim()))
                {
                    if (fileIdParamInput == null || fileIdParamInput.Value == null || string.IsNullOrEmpty(fileIdParamInput.Value.Trim()))
                    {
                        strError = string.Format(
                            CultureInfo.InvariantCulture,
                            ErrorStrings.GetErrorString(ErrorCode.SharePointUploader_NullFileName),
                            Node.Identity.Name);
                        errorsList.Add(strError);
                    }
                }

                if (uploaderInput == null)
                {
                    // The flat layout reads the target from the "targetDocUrl" parameter's own
                    // value and rejects whitespace-only values by trimming.
                    var destFolderParam = parametersNameValue.param.SingleOrDefault(param => param.Name == "targetDocUrl");
                    if (destFolderParam == null || destFolderParam.Value == null || string.IsNullOrEmpty(destFolderParam.Value.Trim()))
                    {
                        strError = string.Format(
                            CultureInfo.InvariantCulture,
                            ErrorStrings.GetErrorString(ErrorCode.SharePointUploader_NullDestinationFolder),
                            Node.Identity.Name);
                        errorsList.Add(strError);
                    }
                }
                else
                {
                    // The nested layout reads the "TargetDocumentUrl" member, ignoring case.
                    var destFolder = uploaderInput
                                    .Member.
                                    SingleOrDefault(member => member.Name.Equals("TargetDocumentUrl", System.StringComparison.OrdinalIgnoreCase));
                    // Unlike the flat branch, this value is not trimmed, so a whitespace-only URL
                    // passes. Both branches report the same error code.
                    if (destFolder == null || string.IsNullOrEmpty(destFolder.Value))
                    {
                        strError = string.Format(
                            CultureInfo.InvariantCulture,
                            ErrorStrings.GetErrorString(ErrorCode.SharePointUploader_NullDestinationFolder),
                            Node.Identity.Name);
                        errorsList.Add(strError);
                    }
                }
            }
        }
    }
}
