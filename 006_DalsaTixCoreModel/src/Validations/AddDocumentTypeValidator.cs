/*
 * Checks the parameter mapping XML of a document-type activity node and adds a formatted error
 * message, carrying the node's name, to the caller's list for each missing setting. After the base
 * validation, the XML is deserialized into a parameters object and its param list is searched by
 * name. The Name value and the first documentTypeIdentity member must be non-empty. Either a
 * documentProcessBasicRule with members or a documentProcessBusinessRule with members must be
 * present. Unless the basic rule's State is "0", SLA data is also required. Errors build up rather
 * than stopping the checks, so one call can report several.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.ErrorHandling;
using System.Linq;

namespace DalsaTix.Core.Model.Validations
{
	public class AddDocumentTypeValidator : CustomNodeValidator
	{
		public AddDocumentTypeValidator(DotNetActivity node, ProcessSummary process) : base(node, process) { }

		public override void Validate(ArrayList errorsList, VariableCollection secureServerVariables, VariableCollection caseVariables, VariableCollection processVariables, string paramsMappingXML, VariableCollection inputVariables)
		{
			// Every error path appends to errorsList, so a null list is rejected here, before the
			// base validation runs.
			ArgumentValidator.ValidateForNotNull("errorsList", errorsList);

			base.Validate(errorsList, secureServerVariables, caseVariables, processVariables, paramsMappingXML, inputVariables);

			// Blank or whitespace-only XML skips every parameter check, which leaves only the base
			// validation's result.
			if (!string.IsNullOrWhiteSpace(paramsMappingXML))
			{
				parameters parameters = null;
				XmlSerializer xml_serialize = new XmlSerializer(typeof(parameters));
				// Both flags start true and are only cleared by later findings, so a missing
				// setting keeps its requirement.
				bool isWorkItemRequired = true;
				bool isSLARequired = true;

				using (StringReader rdr = new StringReader(paramsMappingXML))
				{
					XmlTextReader xml_reader = new XmlTextReader(rdr);
					// With Prohibit, the reader throws on any DOCTYPE instead of processing it.
					xml_reader.DtdProcessing = DtdProcessing.Prohibit;
					parameters = (parameters)xml_serialize.Deserialize(xml_reader);
				}

				// Only this lookup ignores case, by upper-casing both sides, so "name" and "NAME"
				// both match; the other lookups need an exact name.
				Parameter nameParameter = parameters.param.FirstOrDefault((param) => param.Name.ToUpperInvariant() == "Name".ToUpperInvariant());
				if (nameParameter == null || string.IsNullOrEmpty(nameParameter.Value))
				{
					string strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_DMDocTypeNameMissing), Node.Identity.Name);
					errorsList.Add(strError);
				}

				Parameter docDefParameter = parameters.param.FirstOrDefault((param) => param.Name == "documentTypeIdentity");
				// Only Member[0] is checked, so an empty first member fails even when later
				// members have values.
				if (docDefParameter == null || docDefParameter.Member == null || docDefParameter.Member.Count == 0 || string.IsNullOrEmpty(docDefParameter.Member[0].Value))
				{
					string strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_DMDocDefNameMissing), Node.Identity.Name);
					errorsList.Add(strError);
				}

				Parameter documentProcessBasicRuleParameter = parameters.param.FirstOrDefault((param) => param.Name == "documentProcessBasicRule");
				// A basic rule with at least one member counts as the SLA configuration, and the
				// business rule is then not looked at.
				if (documentProcessBasicRuleParameter != null && documentProcessBasicRuleParameter.Member != null && documentProcessBasicRuleParameter.Member.Count > 0)
				{
					Member member = documentProcessBasicRuleParameter.Member.FirstOrDefault((param) => param.Name == "State");

					// Only an exact "0" turns SLA checks off; a missing State member, a null value
					// or "1" keeps them on.
					if (member != null && member.Value == "0")
					{
						isSLARequired = false;
					}
				}
				else
				{
					// Without basic-rule members, the business rule must have members.
					// isSLARequired stays true on this path, so the SLA data check below still
					// runs.
					Parameter documentProcessBusinessRuleParameter = parameters.param.FirstOrDefault((param) => param.Name == "documentProcessBusinessRule");
					if (documentProcessBusinessRuleParameter == null || documentProcessBusinessRuleParameter.Member == null || documentProcessBusinessRuleParameter.Member.Count == 0)
					{
						string strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_DMSLAConfigurationMissing), Node.Identity.Name);
						errorsList.Add(strError);
					}
				}

				if (isSLARequired)
				{
					Parameter dateRequiredParameter = parameters.param.FirstOrDefault((param) => param.Name == "dateRequired");
					// A non-empty dateRequired value satisfies the SLA data requirement on its
					// own.
					if (dateRequiredParameter != null && !string.IsNullOrEmpty(dateRequiredParameter.Value))
					{
						isWorkItemRequired = false;
					}

					Parameter milestoneIdentityParameter = parameters.param.FirstOrDefault((param) => param.Name == "milestoneIdentity");
					// The milestone is consulted only when no date was found, so either one is
					// enough. For example, an empty dateRequired with a first milestoneIdentity
					// member "M1" gives no error.
					if (isWorkItemRequired && milestoneIdentityParameter != null && milestoneIdentityParameter.Member != null && milestoneIdentityParameter.Member.Count > 0 && !string.IsNullOrEmpty(milestoneIdentityParameter.Member[0].Value))
					{
						isWorkItemRequired = false;
					}

					if (isWorkItemRequired)
					{
						string strError = ErrorStrings.GetErrorString((DalsaTix.Common.ErrorHandling.ErrorCode)(ErrorCode.U_DMSLADataMissing), Node.Identity.Name);
						errorsList.Add(strError);
					}
				}
			}
		}
	}
}
