/*
 * Validates the parameter mapping of an Exchange server get-attachments activity and, in one case,
 * rewrites that mapping on the node. The mapping is accepted in two shapes: separate top-level
 * integrationSiteId, emailUniqueId and targetLocation parameters, or a single getAttachmentsInput
 * parameter whose members carry the same data, with the site id nested as the Id sub-member of
 * integrationSiteIdentity. Validate records which of the three values is missing in local flags,
 * and only after both branches does it add the matching errors. When the composite shape names a
 * target folder variable, that variable's folder type is copied into the TargetFolderTypeId
 * member, and ConvertParametersToXml writes the updated parameters back to Node.ParamsMappingXML.
 */
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.Xml;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Validations
{
    public class ExchangeServerGetAttachmentsNodeValidator : CustomNodeValidator
    {
        public ExchangeServerGetAttachmentsNodeValidator(DotNetActivity node, ProcessSummary process) : base(node, process)
        {
        }

        /// <summary>
        /// Because of that write to Node, calling Validate can change the activity's stored mapping
        /// as well as report errors.
        /// </summary>
        public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("errorsList", errorsList);
            base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);
            string error = string.Empty;
            if(!string.IsNullOrWhiteSpace(paramsMappingXML))
            {
                parameters parameters = null;
                XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(parameters));
                using (StringReader stringReader = new System.IO.StringReader(paramsMappingXML))
                {
                    var xmlTextReader = new XmlTextReader(stringReader);
                    xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                    parameters = (parameters)xmlSer.Deserialize(xmlTextReader);
                }

                // The presence of getAttachmentsInput chooses the shape; when it exists, any
                // top-level integrationSiteId, emailUniqueId or targetLocation parameters are
                // ignored.
                var outputMetainfoParameter = parameters.param.SingleOrDefault<Parameter>(param => param.Name == "getAttachmentsInput");

                var integrationSiteIdMemberNull = false;
                var emailUniqueIdMemberNull = false;
                var targetLocationMemberNull = false;

                if (outputMetainfoParameter == null)
                {
                    // Names in this flat shape are matched case-sensitively, while member names in
                    // the composite shape below are matched ignoring case.
                    var integrationSite = parameters.param.SingleOrDefault<Parameter>(param => param.Name == "integrationSiteId");
                    if (integrationSite == null || string.IsNullOrEmpty(integrationSite.Value))
                    {
                        integrationSiteIdMemberNull = true;
                    }

                    var emailUniqueId = parameters.param.SingleOrDefault<Parameter>(member => member.Name == "emailUniqueId");
                    if (emailUniqueId == null || string.IsNullOrEmpty(emailUniqueId.Value))
                    {
                        emailUniqueIdMemberNull = true;
                    }

                    var targetLocation = parameters.param.SingleOrDefault<Parameter>(member => member.Name == "targetLocation");

                    if(targetLocation == null || string.IsNullOrEmpty(targetLocation.Value))
                    {
                        targetLocationMemberNull = true;
                    }
                    else
                    {
                        // In a multitenant deployment, a flat-shape mapping that sets
                        // targetLocation is rejected with the same folder-type error code used
                        // below for a composite mapping that lacks TargetFolderTypeId.
                        if (ApplicationSettings.IsMultitenantDeployment)
                        {
                            error = ErrorStrings.GetErrorString(ErrorCode.GetAttachmentsNodeTargetFolderTypeParamNotExist, Node.Identity.Name);
                            errorsList.Add(error);
                        }
                    }
                }
                else
                {
                    var integrationSiteIdMember = outputMetainfoParameter.Member.SingleOrDefault<Member>(member => member.Name.Equals("integrationSiteIdentity", StringComparison.OrdinalIgnoreCase));

                    if (integrationSiteIdMember != null)
                    {
                        // Id is matched case-sensitively. An integrationSiteIdentity without a
                        // non-empty Id counts as missing, the same as having no
                        // integrationSiteIdentity at all.
                        var integrationSiteIdSubMember = integrationSiteIdMember.SubMember.SingleOrDefault<Member>(subMember => subMember.Name == "Id");
                        if (integrationSiteIdSubMember == null || string.IsNullOrEmpty(integrationSiteIdSubMember.Value))
                        {
                            integrationSiteIdMemberNull = true;
                        }
                    }
                    else
                    {
                        integrationSiteIdMemberNull = true;
                    }

                    var emailUniqueIdMember = outputMetainfoParameter.Member.SingleOrDefault<Member>(member => member.Name.Equals("emailUniqueId", StringComparison.OrdinalIgnoreCase));
                    if (emailUniqueIdMember == null || string.IsNullOrEmpty(emailUniqueIdMember.Value))
                    {
                        emailUniqueIdMemberNull = true;
                    }

                    var targetLocationMember = outputMetainfoParameter.Member.SingleOrDefault<Member>(member => member.Name.Equals("targetLocation", StringComparison.OrdinalIgnoreCase));
                    if (targetLocationMember == null || string.IsNullOrEmpty(targetLocationMember.Value))
                    {
                        targetLocationMemberNull = true;
                    }
                    else
                    {
                        var targetFolderTypeIdMember = outputMetainfoParameter.Member.SingleOrDefault<Member>(member => member.Name.Equals("TargetFolderTypeId", StringComparison.OrdinalIgnoreCase));
                        // The folder-type update requires the site and email flags computed above
                        // to be clear, which is why those members are checked first. If either is
                        // missing, the mapping is left unchanged and their errors follow.
                        if (targetFolderTypeIdMember != null && !integrationSiteIdMemberNull && !emailUniqueIdMemberNull)
                        {
                            // targetLocation holds a variable identity id. Example: the value "v1"
                            // is first looked for among process variables; case variables are
                            // searched only in a CaseFragment process and only if no process
                            // variable matched. A duplicated id makes SingleOrDefault throw.
                            var variable = processVariables.SingleOrDefault(var => var.Identity.Id == targetLocationMember.Value);
                            if (variable == null && Process.ProcessType == ProcessType.CaseFragment)
                            {
                                variable = caseVariables.SingleOrDefault<Variable>(var => var.Identity.Id == targetLocationMember.Value);
                            }

                            if (variable != null)
                            {
                                // The variable's value is cast to string and parsed as folder XML,
                                // and its FolderType overwrites whatever the TargetFolderTypeId
                                // member held.
                                var variableValue = new FolderVariableValue();
                                variableValue.SetValue((string)variable.Value, DataFormat.Xml);

                                targetFolderTypeIdMember.Value = variableValue.FolderType;

                                paramsMappingXML = ConvertParametersToXml(parameters);
                                // Anything reading Node.ParamsMappingXML afterwards sees the
                                // filled-in folder type, while the caller's string passed to
                                // Validate is unchanged.
                                Node.ParamsMappingXML = paramsMappingXML;
                            }
                        }
                        else if (targetFolderTypeIdMember == null && ApplicationSettings.IsMultitenantDeployment)
                        {
                            // A missing TargetFolderTypeId is an error only in multitenant
                            // deployments; elsewhere the member is simply not filled in.
                            error = ErrorStrings.GetErrorString(ErrorCode.GetAttachmentsNodeTargetFolderTypeParamNotExist, Node.Identity.Name);
                            errorsList.Add(error);
                        }
                    }
                }

                // The missing-value errors are appended in a fixed order of site, email and target
                // location, after any folder-type error added above.
                if (integrationSiteIdMemberNull)
                {
                    error = ErrorStrings.GetErrorString(ErrorCode.GetAttachmentsIntegrationSiteIdParamNotExist, Node.Identity.Name);
                    errorsList.Add(error);
                }

                if (emailUniqueIdMemberNull)
                {
                    error = ErrorStrings.GetErrorString(ErrorCode.EmailUniqueIdNotExist, Node.Identity.Name);
                    errorsList.Add(error);
                }

                if (targetLocationMemberNull)
                {
                    error = ErrorStrings.GetErrorString(ErrorCode.TargetLocationParamNotExist, Node.Identity.Name);
                    errorsList.Add(error);
                }
            }
        }

        /// <summary>
        /// Serializes parameters to XML, selects the first parameters element, drops its xmlns:xsd
        /// and xmlns:xsi namespace declarations and returns that element's markup, so the stored
        /// mapping holds only the parameters element and its contents.
        /// </summary>
        private string ConvertParametersToXml(parameters parameters)
        {
            var doc = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(XmlConverter.ConvertToXml(parameters));
            var node = doc.SelectSingleNode("//parameters");
            var attr0 = node.Attributes["xmlns:xsd"];
            var attr1 = node.Attributes["xmlns:xsi"];
            node.Attributes.Remove(attr0);
            node.Attributes.Remove(attr1);
            return node.OuterXml.ToString();
        } 
    } 

}
