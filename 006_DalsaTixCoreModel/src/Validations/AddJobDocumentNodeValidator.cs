/*
 * Checks the parameter mapping XML of an add-job-document activity node and appends error strings
 * for missing or malformed fields to the caller's list. Validate null-checks the list, runs the
 * shared CustomNodeValidator checks, and then passes the raw XML to
 * ValidateAddJobDocumentNodeFields. That method deserializes the XML into the parameters type and
 * inspects only entries named jobDocument. For each one it walks a JobDocumentIdentity,
 * DocumentSetDocTypeIdentity and Id chain, then checks the optional Url and DocumentId members. A
 * failed check adds an error and does not throw, so one call can report several problems.
 */
namespace DalsaTix.Core.Model.Validations
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// This Class contains validations for AddJobDocumentNode.
    /// </summary>
    public class AddJobDocumentNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddJobDocumentNodeValidator" /> class.
        /// </summary>
        /// <param name="node">A process node (not null).</param>
        /// <param name="process">Agility Process and Job data.</param>
        public AddJobDocumentNodeValidator(DotNetActivity node, ProcessSummary process)
            : base(node, process)
        {
        }

        /// <summary>
        /// The override method calls custom node validator and validate the variable collection
        /// against the activity node.
        /// </summary>
        /// <param name="errorsList">A collection that will be populated with error strings.</param>
        /// <param name="secureServerVariables">The secure server variables.</param>
        /// <param name="caseVariables">The case variables.</param>
        /// <param name="processVariables">The process variables.</param>
        /// <param name="paramsMappingXML">paramXml</param>
        /// <param name="inputVariables">inputVariables</param>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            // The list is checked before the base call because every later step writes into it.
            ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            // Base checks run first, so their errors come before the node-specific ones in the
            // list.
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            this.ValidateAddJobDocumentNodeFields(paramsMappingXML, errorsList);
        }

        /// <summary>
        /// Validates the add job document node.
        /// </summary>
        /// <param name="paramXml">The paramXml.</param>
        /// <param name="errorsList">The error list.</param>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "ok")]
        private void ValidateAddJobDocumentNodeFields(string paramXml, ArrayList errorsList)
        {
            // Null, empty or whitespace-only XML skips parsing and goes to the else branch, which
            // reports both the job-document error and the URL error.
            if (!string.IsNullOrWhiteSpace(paramXml))
            {
                parameters parameters = null;
                // XmlSerializer maps the XML onto the parameters class; malformed XML makes
                // Deserialize throw, and that exception is not caught here.
                XmlSerializer serializer = new XmlSerializer(typeof(parameters));

                using (StringReader sr = new StringReader(paramXml))
                {
                    XmlTextReader xReader = new XmlTextReader(sr);
                    // With DTDs prohibited, the reader throws on any DOCTYPE instead of processing
                    // its declarations.
                    xReader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)serializer.Deserialize(xReader);
                }

                // Only entries whose Name is jobDocument, in any letter case, are checked; other
                // parameters are ignored, and if none match, no field error is added.
                foreach (var item in parameters.param)
                {
                    if (item.Name.Equals("jobDocument", StringComparison.OrdinalIgnoreCase))
                    {
                        // The document type id sits three levels deep. A missing level or an empty
                        // final Id each produce the same JobDocEmpty error, so each jobDocument
                        // entry adds at most one such error.
                        Member jobDocumentIdentityMember = item.Member.Find(i => i.Name.Equals("JobDocumentIdentity", StringComparison.OrdinalIgnoreCase));
                        if (jobDocumentIdentityMember == null)
                        {
                            string message = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeJobDocEmpty, this.Node.Identity.Name);
                            errorsList.Add(message);
                        }
                        else
                        {
                            Member documentSetDocTypeIdentityMember = jobDocumentIdentityMember.SubMember.Find(i => i.Name.Equals("DocumentSetDocTypeIdentity", StringComparison.OrdinalIgnoreCase));
                            if (documentSetDocTypeIdentityMember == null)
                            {
                                string message = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeJobDocEmpty, this.Node.Identity.Name);
                                errorsList.Add(message);
                            }
                            else
                            {
                                Member docTypeIdMember = documentSetDocTypeIdentityMember.SubMember.Find(i => i.Name.Equals("Id", StringComparison.OrdinalIgnoreCase));
                                if (docTypeIdMember == null)
                                {
                                    string message = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeJobDocEmpty, this.Node.Identity.Name);
                                    errorsList.Add(message);
                                }
                                else if (string.IsNullOrEmpty(docTypeIdMember.Value))
                                {
                                    string message = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeJobDocEmpty, this.Node.Identity.Name);
                                    errorsList.Add(message);
                                }
                            }
                        }

                        // Url is optional: an absent member raises no error, and only a present
                        // but blank one does.
                        Member urlMember = item.Member.Find(i => i.Name.Equals("Url", StringComparison.OrdinalIgnoreCase));
                        if (urlMember != null)
                        {
                            if (string.IsNullOrWhiteSpace(urlMember.Value))
                            {
                                string message = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeUrlEmpty, this.Node.Identity.Name);
                                errorsList.Add(message);
                            }
                            else if ((urlMember.Source == "inline") && !Regex.IsMatch(urlMember.Value, @"(((^https?)|(^ftp)):\/\/((([\-\w]+\.)+\w{2,3}(\/[%\-\w]+(\.\w{2,})?)*(([\w\-\.\?\\\/+@&#;`~=%!]*)(\.\w{2,})?)*)|(localhost|LOCALHOST))\/?)"))
                            {
                                string message = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeUrlNotValid, this.Node.Identity.Name);
                                errorsList.Add(message);
                            }
                        }

                        // DocumentId is also optional; a present but blank value adds the UrlEmpty
                        // code, the same code a blank Url produces.
                        Member documentIdMember = item.Member.Find(i => i.Name.Equals("DocumentId", StringComparison.OrdinalIgnoreCase));
                        if (documentIdMember != null && string.IsNullOrWhiteSpace(documentIdMember.Value))
                        {
                            string message = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeUrlEmpty, this.Node.Identity.Name);
                            errorsList.Add(message);
                        }
                    }
                }
            }
            else
            {
                // Both messages are built here, but the job-document error is added to the list
                // before the URL error.
                string message = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeUrlEmpty, this.Node.Identity.Name);
                string error = ErrorStrings.GetErrorString(ErrorCode.AddJobDocumentNodeJobDocEmpty, this.Node.Identity.Name);
                errorsList.Add(error);
                errorsList.Add(message);
            }
        }
    }
}
