/*
 * Validates a CCM pack node's parameter mapping. After the base checks, a non-blank mapping XML is
 * deserialized into a parameters object and checked rule by rule. The rules cover the server Id,
 * the package Id, the project name, the template name chosen by template type, and at least one
 * document mapped to a target process or folder. Each failure adds one formatted message naming
 * the node to errorsList. The checks run independently, so one mapping can produce several
 * messages, and the node's method name is left unchanged here.
 */
namespace DalsaTix.Core.Model.Validations 
{
  using System;
  using System.Linq;
  using DalsaTix.Core.Model.Activities;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Variables;

  ///<summary>
  /// This class valdiates CCMPack Node
  /// </summary>
  public class CCMPackNodeValidator : CustomNodeValidator
    {
        public CCMPackNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        public override void Validate(System.Collections.ArrayList errorsList,
            VariableCollection secureServerVariables,
            VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            string errorText = string.Empty;

            // A blank mapping skips all the checks below.
            if (!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                //Get parameter and member object
                DotNet.parameters parameterEntity = null;
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(DotNet.parameters));
                using (var reader = new System.IO.StringReader(paramsMappingXML))
                using (var xmlReader = new System.Xml.XmlTextReader(reader) { DtdProcessing = System.Xml.DtdProcessing.Prohibit })
                {
                    // The parsed mapping is local to this call, so no state is kept on the
                    // instance between Validate calls.
                    parameterEntity = (DalsaTix.Core.Model.DotNet.parameters)serializer.Deserialize(xmlReader);
                }

                // Server identity is mandatory
                var serverId = parameterEntity.param.SingleOrDefault(param => param.Name == "serverIdentity" || param.Name == "integrationSiteIdentity")
                                                               ?.Member.SingleOrDefault(member => member.Name == "Id");

                // Either param name is accepted for the server, but if both names appear,
                // SingleOrDefault throws rather than choosing one. A present param without an Id
                // member, or with an empty Id, gives the same error as a missing param.
                if (serverId == null || string.IsNullOrEmpty(serverId.Value))
                {
                    errorText = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.MissingIntegrationSiteIdentity), Node.Identity.Name);
                    errorsList.Add(errorText);
                }

                // packActivityConfiguration is mandatory
                var activityConfiguration = parameterEntity.param.SingleOrDefault(param => param.Name == "packActivityConfiguration" || param.Name == "activityConfiguration");

                // PackageID is mandatory
                var packageID = activityConfiguration.Member.SingleOrDefault(param => param.Name == "PackageId"); ;

                // PackageId and Project are looked up inside the configuration param, which may be
                // named packActivityConfiguration or activityConfiguration.
                if (packageID == null || string.IsNullOrEmpty(packageID.Value))
                {
                    errorText = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.PackageIdCantBeEmpty), Node.Identity.Name);
                    errorsList.Add(errorText);
                }

                // Project is mandatory
                var project = activityConfiguration.Member.SingleOrDefault(param => param.Name == "Project");
                var projectName = project?.SubMember.SingleOrDefault(param => param.Name == "Name"); ;

                // Project is a nested member whose name is read from its Name submember, so a
                // Project with no Name submember counts as empty.
                if (project == null || projectName == null || string.IsNullOrEmpty(projectName.Value))
                {
                    errorText = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.ProjectNameCantBeEmpty), Node.Identity.Name);
                    errorsList.Add(errorText);
                }

                // Either Document Template or Document Port Template is mandatory
                var template = activityConfiguration.Member.SingleOrDefault(param => param.Name == "Template");
                // TemplateType selects which template must be named. The string "0" requires
                // DocumentTemplate, and any other value, including an empty one, requires
                // DocumentPackTemplate. For example, TemplateType "1" with a filled
                // DocumentTemplate but no DocumentPackTemplate still reports
                // DocumentPackTemplateNameCantBeEmpty.
                if (template.SubMember.SingleOrDefault(param => param.Name == "TemplateType").Value == "0")
                {
                    var documentTemplate = template.SubMember.SingleOrDefault(param => param.Name == "DocumentTemplate");
                    var documentTemplateName = documentTemplate?.SubMember.SingleOrDefault(param => param.Name == "Name"); ;

                    if (documentTemplate == null || documentTemplateName == null || string.IsNullOrEmpty(documentTemplateName.Value))
                    {
                        errorText = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.DocumentTemplateNameCantBeEmpty), Node.Identity.Name);
                        errorsList.Add(errorText);
                    }
                }
                else 
                {
                    var documentPackTemplate = template.SubMember.SingleOrDefault(param => param.Name == "DocumentPackTemplate");
                    var documentPackTemplateName = documentPackTemplate?.SubMember.SingleOrDefault(param => param.Name == "Name"); ;

                    if (documentPackTemplate == null || documentPackTemplateName == null || string.IsNullOrEmpty(documentPackTemplateName.Value))
                    {
                        errorText = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.DocumentPackTemplateNameCantBeEmpty), Node.Identity.Name);
                        errorsList.Add(errorText);
                    }
                }

                // At least one document should be mapped to a target process or a folder
                var documentConfigured = false;
                // With no DocumentsConfiguration member, the flag stays false and the
                // missing-document error is reported.
                var documentsConfiguration = activityConfiguration.Member.SingleOrDefault(param => param.Name == "DocumentsConfiguration");
                if (documentsConfiguration != null)
                {
                    // ForEach cannot break, so once a mapped document qualifies, the flag makes
                    // the remaining members skip their checks.
                    documentsConfiguration.SubMember.ForEach(mappedDocumentPackMember =>
                    {
                        if (!documentConfigured)
                        {
                            var targetProcessName = mappedDocumentPackMember.SubMember.SingleOrDefault(param => param.Name == "TargetProcess")?.SubMember.SingleOrDefault(param => param.Name == "Name");
                            // A target process name counts only when it is non-empty and is not
                            // the literal text null in any casing. For example, Name "NULL" is
                            // ignored while "Invoices" qualifies.
                            if (targetProcessName != null && !string.IsNullOrEmpty(targetProcessName.Value) && !targetProcessName.Value.Equals("null", StringComparison.OrdinalIgnoreCase))
                            {
                                documentConfigured = true;
                            }

                            var folderID = mappedDocumentPackMember.SubMember.SingleOrDefault(param => param.Name == "FolderId");
                            // A folder Id qualifies by the same rule, independently of the target
                            // process. A member with TargetProcess Name "null" but FolderId "42"
                            // therefore still satisfies the rule.
                            if (folderID != null && !string.IsNullOrEmpty(folderID.Value) && !(folderID.Value.Equals("null",StringComparison.OrdinalIgnoreCase)))
                            {
                                documentConfigured = true;
                            }
                        }
                    });
                }
                // Only one error is added for the whole documents rule, however many members were
                // checked.
                if (!documentConfigured)
                {
                    errorText = string.Format(System.Globalization.CultureInfo.InvariantCulture, DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.DocumentIsMissingInCCMPact), Node.Identity.Name);
                    errorsList.Add(errorText);
                }
            }
        }
    }
}
