/*
 * Checks an AutoStore document-submission node's parameter mapping before it runs. Validate runs
 * the base checks first. When the mapping XML is non-blank, it deserializes the XML into a
 * parameters object and points the node at the ExecuteAutoStoreNode method. It then appends one
 * formatted, node-named message to the caller's list for each failed rule: a missing integration
 * server Id, or both document inputs empty. Failed rules throw nothing; the caller reads
 * errorsList afterward.
 */
namespace DalsaTix.Core.Model.Validations 
{
  using System.Linq;
  using DalsaTix.Core.Model.Activities;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Variables;
  ///<summary>
  //This class valdiates AutoStore Node
  ///</summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeSpelledCorrectly", MessageId = "CMIS", Justification = "Ok")]
  public class AutoStoreDocumentSubmissionNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// Both fields hold the list and parsed mapping of the latest Validate call and are
        /// overwritten on each call.
        /// </summary>
        private System.Collections.ArrayList errorList = null;
        private DotNet.parameters parameterEntity = null;

        public AutoStoreDocumentSubmissionNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is Validation code")]
        public override void Validate(System.Collections.ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            errorList = errorsList;
            string errorText = string.Empty;
            // A blank or whitespace-only mapping skips every node-specific check, so only the base
            // validation applies.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameterEntity = null;
                //Get parameter and member object
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof (DotNet.parameters));
                using (var reader = new System.IO.StringReader(paramsMappingXML))
                using (var xmlReader = new System.Xml.XmlTextReader(reader) { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null })
                {
                    // Because DTDs are prohibited, a mapping that carries a document-type
                    // declaration fails to parse and throws instead of being expanded.
                    parameterEntity = (DalsaTix.Core.Model.DotNet.parameters) serializer.Deserialize(xmlReader);
                }

                //Set the method to execute
                Node.MethodName = "ExecuteAutoStoreNode";
                //Validate Server Id
                var serverParam = parameterEntity.param.SingleOrDefault(param => param.Name == "integrationSiteIdentity");
                // SingleOrDefault throws if the mapping holds two params named
                // integrationSiteIdentity or two Id members. A missing param or member yields
                // null, and that case is reported below.
                var serverId = serverParam == null ? null : serverParam.Member.SingleOrDefault(member => member.Name == "Id");

                if (serverId == null || string.IsNullOrEmpty(serverId.Value))
                {
                    errorText = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(
                            DalsaTix.Common.ErrorHandling.ErrorCode.IntegrationServerNameCantBeEmpty), 
                            Node.Identity.Name);

                    errorList.Add(errorText);
                }

                //Validate Document and Document source file path
                var docs = parameterEntity.param[2];
                // The documents are read by position, as the third and fourth params, not by name.
                // The error is raised only when both values are empty, so either one alone
                // satisfies the rule.
                var docsParams = parameterEntity.param[3];
                if (string.IsNullOrEmpty(docs.Value) && string.IsNullOrEmpty(docsParams.Value))
                {
                    errorText = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(
                            DalsaTix.Common.ErrorHandling.ErrorCode.MissingDocumentToSubmitToAutoStore), 
                            Node.Identity.Name);

                    errorsList.Add(errorText);
                }
            }
        }
    }
}
