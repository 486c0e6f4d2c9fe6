/*
 * Validates the parameter mapping of an export connector activity and appends formatted errors to
 * the caller's list. After the base validation and deserialization, it checks three things in
 * turn. First, the exportConnectorInput parameter, when present, must name a document or a folder.
 * Second, the Return Parameter output must carry IsDocumentProcessed and
 * DocumentsNotProcessedCollection members. Third, a requested page rendition must exist on the
 * process. Page rendition settings come either from top-level parameters or from members of
 * exportConnectorInput, depending on whether that composite parameter exists.
 */
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;


namespace DalsaTix.Core.Model.Validations
{
    public class ExportConnectorNodeValidator : CustomNodeValidator
    {
        public ExportConnectorNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process)
        {
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.String.ToUpper", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parameters = null;
                XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(parameters));

                using (System.IO.StringReader stringReader = new StringReader(paramsMappingXML))
                {
                    var xmlTextReader = new XmlTextReader(stringReader);
                    xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)xmlSer.Deserialize(xmlTextReader);
                }

                string error = string.Empty;

                // List.Find returns the first match, or null when the name is absent, so unlike
                // the SingleOrDefault lookups below a duplicated name does not throw.
                var exportConnectorInput = parameters.param.Find(x => x.Name == "exportConnectorInput");

                if (exportConnectorInput != null)
                {
                    var documentIdMember = exportConnectorInput.Member.Find(x => x.Name == "DocumentId");
                    var folderIdMember = exportConnectorInput.Member.Find(x => x.Name == "FolderId");

                    // Only one of the two ids needs a non-empty value, and a missing member is
                    // treated the same as an empty value.
                    if (string.IsNullOrEmpty(documentIdMember?.Value) && string.IsNullOrEmpty(folderIdMember?.Value))
                    {
                        error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ExportConnectorIdMemberCheck), Node.Identity.Name);
                        errorsList.Add(error);
                    }
                }

                var outputParameter = parameters.param.SingleOrDefault(x => x.Name == "Return Parameter");
                // With no Return Parameter at all, the null-conditional yields null for both
                // lookups, so both output errors are added.
                if (outputParameter?.Member.SingleOrDefault(x => x.Name == "IsDocumentProcessed") == null)
                {
                    error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ExportConnectorIsDocProcessedValidation), Node.Identity.Name);
                    errorsList.Add(error);
                }

                if (outputParameter?.Member.SingleOrDefault(x => x.Name == "DocumentsNotProcessedCollection") == null)
                {
                    error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ExportConnectorDocsNotProcessedValidation), Node.Identity.Name);
                    errorsList.Add(error);
                }

                string pageRenditionNumberValue = string.Empty;

                if (exportConnectorInput == null)
                {
                    pageRenditionNumberValue = parameters.param.SingleOrDefault(x => x.Name == "pageRenditionNumber")?.Value;
                }
                else
                {
                    pageRenditionNumberValue = exportConnectorInput.Member.SingleOrDefault(x => x.Name == "PageRenditionNumber")?.Value;
                }

                // An absent or empty rendition number skips the rendition checks entirely.
                if (!string.IsNullOrEmpty(pageRenditionNumberValue))
                {
                    string takePageImageFromRenditionValue = string.Empty;

                    if (exportConnectorInput == null)
                    {
                        takePageImageFromRenditionValue = parameters.param.SingleOrDefault(x => x.Name == "takePageImageFromRendition")?.Value;
                    }
                    else
                    {
                        takePageImageFromRenditionValue = exportConnectorInput.Member.SingleOrDefault(x => x.Name == "TakePageImageFromRendition")?.Value;
                    }

                    // Upper-casing lets "true" in any letter case enable the rendition checks; any
                    // other value, or none, skips them.
                    if (takePageImageFromRenditionValue?.ToUpper() == "TRUE")
                    {
                        // The comparison is on the text, so only exactly "0" takes this branch,
                        // and the return skips the rendition lookup below.
                        if (pageRenditionNumberValue == "0")
                        {
                            error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.PageRenditionNumberZero), Node.Identity.Name);
                            errorsList.Add(error);
                            return;
                        }

                        // Ids are compared as invariant-culture strings: the value "3" matches a
                        // rendition whose Id converts to "3", while "03" or " 3" matches none and
                        // yields index -1.
                        int index = Process.PageRenditions.FindIndex(x => Convert.ToString(x.Id, CultureInfo.InvariantCulture) == pageRenditionNumberValue);
                        if (index < 0)
                        {
                            error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.InvalidPageRenditionConfiguration), Node.Identity.Name);
                            errorsList.Add(error);
                        }
                    }
                }
            }
        }
    } 

}
