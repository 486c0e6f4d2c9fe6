/*
 * Checks the parameter mapping of a document generation activity and appends one formatted error
 * message per broken rule to the caller's list. Validate first runs the base validation and then
 * deserializes the mapping XML into a parameters object. It then inspects the createDocumentInfo
 * parameter: its TemplatePath member must be non-empty, and its save location is checked by
 * ValidateDocumentSaveLocationParameter when DocumentType is 0. When DocumentType is 1, the
 * CreateDocumentResult parameter is passed to ValidateHTMLOutputParam instead. IsDocumentVariable
 * tells whether a member value names a Document-typed variable, looking in process variables
 * before case variables.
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
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Core.Model.Validations
{
    public class DocumentGenerationNodeValidator : CustomNodeValidator
    { 
        public DocumentGenerationNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process)
        {
        }

        /// <summary>
        /// An empty or whitespace-only mapping skips every document generation check, leaving only
        /// what the base validation reported. processVariables and caseVariables are consulted only
        /// through the save-location check; the other collections go only to the base call.
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parameters = null;
                XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(parameters));

                using (StringReader stringReader = new StringReader(paramsMappingXML))
                {
                    var xmlTextReader = new XmlTextReader(stringReader);
                    // Prohibiting DTD processing makes deserialization throw on a mapping that
                    // contains a DOCTYPE instead of processing it.
                    xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)xmlSer.Deserialize(xmlTextReader);
                }

                // SingleOrDefault yields null when createDocumentInfo is absent and throws
                // InvalidOperationException when the name appears twice; the later lookups use
                // null-conditional access to cover the absent case.
                var createDocumentInfoParameter = parameters.param.SingleOrDefault(x => x.Name == "createDocumentInfo");
                string error = string.Empty;

                var templatePathMember = createDocumentInfoParameter?.Member.SingleOrDefault(x => x.Name == "TemplatePath");

                // A mapping with no createDocumentInfo parameter also lands here, because the
                // null-conditional lookup above yields null, so it always reports the template
                // path error.
                if (templatePathMember == null || string.IsNullOrEmpty(templatePathMember.Value))
                {
                    // The error template is filled with the activity's name and formatted with the
                    // invariant culture.
                    error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DocGenInputTemplatePathMandatoryValidation), Node.Identity.Name);

                    errorsList.Add(error);
                }

                if (createDocumentInfoParameter != null)
                {
                    ValidateDocumentSaveLocationParameter(errorsList, caseVariables, processVariables, createDocumentInfoParameter);
                }

                // DocumentType value 1 selects the HTML output check, while 0 is handled inside
                // ValidateDocumentSaveLocationParameter; any other number triggers neither
                // type-specific check.
                var documentType = createDocumentInfoParameter?.Member.SingleOrDefault(x => x.Name == "DocumentType");

                if (documentType != null)
                {
                    // Int16.Parse throws FormatException for a non-numeric DocumentType and
                    // OverflowException outside -32768..32767, and neither is caught here.
                    if(Int16.Parse(documentType.Value, CultureInfo.InvariantCulture) == 1)
                    {
                        // A missing CreateDocumentResult parameter is accepted silently; only a
                        // present one must carry a usable HtmlOutput member.
                        var createDocumentResultParameter = parameters.param.SingleOrDefault(x => x.Name == "CreateDocumentResult");

                        if (createDocumentResultParameter != null)
                        {
                            ValidateHTMLOutputParam(errorsList, createDocumentResultParameter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies save-location rules only when DocumentType is 0. Without a DocumentId member,
        /// OutFilePath must be non-blank or name a Document variable. Outside multitenant
        /// deployments, an OutFilePath given inline or not naming a Document variable also needs a
        /// non-blank OutFileName.
        /// </summary>
        private void ValidateDocumentSaveLocationParameter(ArrayList errorsList, VariableCollection caseVariables, VariableCollection processVariables, Parameter createDocumentInfoParameter)
        {
            string error = string.Empty;

            var documentType = createDocumentInfoParameter?.Member.SingleOrDefault(x => x.Name == "DocumentType");

            if (documentType != null)
            {
                if (short.Parse(documentType.Value, CultureInfo.InvariantCulture) == 0)
                {
                    var outFilePath = createDocumentInfoParameter.Member.SingleOrDefault(x => x.Name == "OutFilePath");
                    // Only the presence of a DocumentId member matters and its value is not
                    // inspected; FirstOrDefault tolerates a duplicated DocumentId where the
                    // SingleOrDefault lookups would throw.
                    var isInputFileSpecificationExists = createDocumentInfoParameter.Member.FirstOrDefault(x => x.Name == "DocumentId");

                    //if the OutFilePath not exists and documentId not exists
                    if (isInputFileSpecificationExists == null)
                    {
                        //if the attribute value is not available or exists but the value is empty
                        if (outFilePath == null || (outFilePath != null && string.IsNullOrWhiteSpace(outFilePath.Value)))
                        {
                            // Example: an OutFilePath whose value is " " reaches this call; the
                            // value is not empty, so IsDocumentVariable searches for it, and the
                            // error is added unless a Document variable has that id.
                            if (outFilePath == null || !IsDocumentVariable(outFilePath.Value, caseVariables, processVariables))
                            {
                                error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DocGenOutFilePathMandatoryValidation), Node.Identity.Name);
                                errorsList.Add(error);
                            }
                        }
                    }

                    // The file name rules run even when the check above already reported an error,
                    // so one mapping can add both messages.
                    if (!ApplicationSettings.IsMultitenantDeployment)
                    {
                        if (outFilePath != null)
                        {
                            // Source is compared to "inline" ignoring case. A non-inline source
                            // whose value does not name a Document variable is treated the same
                            // way, so only a reference to a Document variable escapes the
                            // OutFileName requirement.
                            if (outFilePath.Source.Equals("inline", StringComparison.OrdinalIgnoreCase) || !IsDocumentVariable(outFilePath.Value, caseVariables, processVariables))
                            {
                                var outFileNameExists = createDocumentInfoParameter.Member.SingleOrDefault(x => x.Name == "OutFileName");
                                //if the attribute OutFileName is not available
                                if (outFileNameExists == null)
                                {
                                    error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DocGenOutFileNameMandatoryValidation), Node.Identity.Name);
                                    errorsList.Add(error);
                                    return;
                                }
                                else if (outFileNameExists != null && string.IsNullOrWhiteSpace(outFileNameExists.Value))
                                {
                                    error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DocGenOutFileNameMandatoryValidation), Node.Identity.Name);
                                    errorsList.Add(error);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns true only when id names a variable of type Document, and an empty id returns
        /// false without any lookup. A process variable with the id decides the answer even if a
        /// case variable shares that id. Case variables are searched only when the process has an
        /// associated case whose CaseId is null or empty.
        /// </summary>
        private bool IsDocumentVariable(string id, VariableCollection caseVariables, VariableCollection processVariables)
        {
            if (string.IsNullOrEmpty(id)) return false;
            Variable var = processVariables.FindVariable(id);
            if (var != null)
            {
                return (var.VariableType == VariableType.Document);
            }
            else if (Process.AssociatedCase != null && string.IsNullOrEmpty(Process.AssociatedCase.CaseId))
            {
                var = caseVariables.FindVariable(id);
                return (var != null && var.VariableType == VariableType.Document);
            }

            return false;
        }

        /// <summary>
        /// Adds the same error code whether the HtmlOutput member is absent or present with a blank
        /// value; a duplicated HtmlOutput member makes SingleOrDefault throw.
        /// </summary>
        private void ValidateHTMLOutputParam(ArrayList errorsList, Parameter createDocumentInfoResultParameter)
        {
            string error = string.Empty;
            var htmlOutputParameter = createDocumentInfoResultParameter.Member.SingleOrDefault(x => x.Name == "HtmlOutput");

            if (htmlOutputParameter == null)
            {
                error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DocGenHtmlOutputParamNotExistWhenResultParamExists), Node.Identity.Name);
                errorsList.Add(error);
                return;
            }
            else if (htmlOutputParameter != null && string.IsNullOrWhiteSpace(htmlOutputParameter.Value))
            {
                error = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DocGenHtmlOutputParamNotExistWhenResultParamExists), Node.Identity.Name);
                errorsList.Add(error);
            }
        }
    }

}
