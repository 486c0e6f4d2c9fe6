/*
 * Validates a CMIS check-in node's parameter mapping. After the base checks, a non-blank mapping
 * XML is deserialized into the parameterEntity field and the node is pointed at the
 * CheckinDocument3 method. The site Id, list Id, pwcCopyId and source document are then checked,
 * and each failure appends a node-named message to the caller's list. IsMetaDataRequired runs last
 * and reads the same parameterEntity and errorList fields, so it depends on Validate having set
 * them first.
 */
namespace DalsaTix.Core.Model.Validations 
{
  using System;
  using System.Linq;
  using DalsaTix.Core.Model.Activities;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Variables;
  ///<summary>
  /// This class valdiates CMIS nodes
  ///</summary>
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeSpelledCorrectly", MessageId = "CMIS", Justification = "Ok")]
  public class CMISCheckInDocumentNodeValidator : CustomNodeValidator
    {
        /// <summary>
        /// These are stored on the instance so IsMetaDataRequired can read the parsed mapping and
        /// add to the same error list without taking parameters.
        /// </summary>
        private System.Collections.ArrayList errorList = null;
        private DotNet.parameters parameterEntity = null;

        public CMISCheckInDocumentNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is Validation code")]
        public override void Validate(System.Collections.ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            errorList = errorsList;
            string errorText = string.Empty;
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                // The field is cleared before parsing, so if Deserialize throws, the previous
                // call's mapping is not left in place.
                parameterEntity = null;
                //Get parameter and member object
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(DotNet.parameters));
                using (var reader = new System.IO.StringReader(paramsMappingXML))
                using (var xmlReader = new System.Xml.XmlTextReader(reader) { DtdProcessing = System.Xml.DtdProcessing.Prohibit })
                {
                    parameterEntity = (DalsaTix.Core.Model.DotNet.parameters)serializer.Deserialize(xmlReader);
                }

                //Set the method to execute
                Node.MethodName = "CheckinDocument3";

                //Validate Cmis Id
                var cmisId = parameterEntity.param.SingleOrDefault(param => param.Name == "siteIdentity")
                                                               ?.Member.SingleOrDefault(member => member.Name == "Id");

                // A missing siteIdentity param, a missing Id member and an empty Id all yield the
                // same server-name error.
                if (cmisId == null || string.IsNullOrEmpty(cmisId.Value))
                {
                    errorText = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.CMISServerNameCantBeEmpty), 
                        Node.Identity.Name);

                    errorList.Add(errorText);
                }

                //Validate LibraryId
                var listID = parameterEntity.param.SingleOrDefault(param => param.Name == "List");
                var listName = listID?.Member.SingleOrDefault(member => member.Name == "Id");
                // The List param must carry a non-empty Id member. Despite its name, listName
                // holds that Id member.
                if (listID == null || listName == null || string.IsNullOrEmpty(listName.Value))
                {
                    errorText = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(
                            DalsaTix.Common.ErrorHandling.ErrorCode.LibraryNameCantBeEmpty), Node.Identity.Name);

                    errorList.Add(errorText);
                }

                //Validate PWCID
                var pwcID = parameterEntity.param.SingleOrDefault(param => param.Name == "pwcCopyId");
                // pwcCopyId is checked on the param's own Value, not on a member.
                if (pwcID == null || string.IsNullOrEmpty(pwcID.Value))
                {
                    errorText = string.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(
                            DalsaTix.Common.ErrorHandling.ErrorCode.PWCIdCantBeEmpty), 
                            Node.Identity.Name);

                    errorList.Add(errorText);
                }

                //Validate docment and (id or Path)
                var document = parameterEntity.param.SingleOrDefault(param => param.Name == "sourceDocFilePath");
                var filePath = document?.Member.SingleOrDefault(param => param.Name == "Path");
                var docId = document?.Member.SingleOrDefault(param => param.Name == "DocumentId");  

                // The document rule passes when either Path or DocumentId has non-whitespace text.
                // The error is raised only when both are null, empty or whitespace, for example
                // Path "  " with no DocumentId member.
                if(null == filePath || null == filePath.Value || string.IsNullOrEmpty(filePath.Value.Trim()))
                {
                    if (null == docId || null == docId.Value || string.IsNullOrEmpty(docId.Value.Trim()))
                    {
                        errorText = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                   DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.MissingCmisDocument), Node.Identity.Name);

                        errorList.Add(errorText);               
                    }
                }
                // This runs even when earlier checks have failed, so metadata errors are reported
                // alongside them.
                IsMetaDataRequired();
            }
        }

        /// <summary>
        /// Looks at the members of the fields param: each member whose Name is the string true must
        /// have a Value submember with non-empty text, and a matching member with no Value
        /// submember counts as empty through the null-conditional read. Only the first failing
        /// member adds a message, because ForEach cannot break and exitLoop stops later members
        /// from being checked.
        /// </summary>
        private void IsMetaDataRequired()
        {
            string errorText = string.Empty;
            // SingleOrDefault throws if two params are named fields.
            var fieldsItems = parameterEntity.param.SingleOrDefault(param => param.Name == "fields").Member;
            bool exitLoop = false;
            fieldsItems.ForEach(x => 
            {
                if (exitLoop == false && x.Name == "true")
                {
                    if (string.IsNullOrEmpty(x.SubMember.SingleOrDefault(param => param.Name == "Value")?.Value))
                    {
                        errorText = string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(
                                DalsaTix.Common.ErrorHandling.ErrorCode.CMISMetaDataNameCanbeEmpty),
                            Node.Identity.Name);

                        errorList.Add(errorText);      
                        exitLoop = true;
                    }
                }
            });
        }
    }

  }
