/*
 * Turns the stored parameter mapping of a knowledge-base search activity into child XML elements
 * of an activity data node. The mapping XML is deserialized into a parameters object. Settings are
 * read from its second parameter and the search result member from the parameter whose direction
 * is "Ret". Index fields are fetched once from the rag configuration id and index name. They then
 * resolve the identifiers of filters and content fields. Input variable ids in the query script
 * and in filter values are replaced with variable names, so the output shows readable names
 * instead of internal ids.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;

using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Model.Nodes
{
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {

        /// <summary>
        /// The suppression covers the ToLowerInvariant calls that build most element names.
        /// Elements are appended to activityDataNode in a fixed order. The RagFilters,
        /// ContentFields and VectorizedFields containers keep mixed-case names and are not lowered.
        /// The method expects the settings member, the AIRagConfigurationId, AzureAISearchIndex,
        /// OverrideMaxNumberOfDocuments and UseSeed sub-members, and a "Ret" parameter to exist,
        /// because their Value is read without a null check.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "All xml tags should be in lower case")]
        private void DocumentSearchKnowledgeBaseNode(XmlData existingXmlData, XmlElement activityDataNode, DotNetActivity dotNetActivity)
        {
            // param[1] below means the second parameter of the deserialized mapping. The settings,
            // Query and UseResponseProfile members are all taken from it.
            var pm = (parameters)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(dotNetActivity.ParamsMappingXML, typeof(parameters));

            // The settings lookup ignores case, but every lookup of a sub-member below uses exact,
            // case-sensitive == comparison.
            var settingsMembers = pm.param[1].Member.Find(i => i.Name.Equals("settings", StringComparison.OrdinalIgnoreCase));

            // airagcid keeps the configuration id as read. The marker removal further down changes
            // only the member value written to the XML, so GetIndexFields still receives the
            // unmodified id.
            string airagcid = string.Empty;
            var aimember = settingsMembers.SubMember.Find(x => x.Name == "AIRagConfigurationId");
            var airagconfigurationid = existingXmlData.Document.CreateElement("airagconfigurationid");

            // When the value is blank, the element is still appended, but it is empty.
            if (!string.IsNullOrWhiteSpace(aimember.Value))
            {
                airagcid = aimember.Value;

                //To remove generated AI rag config id while reading data from template
                if (!string.IsNullOrWhiteSpace(aimember.Value))
                {
                    // Every occurrence of this fixed marker string is removed from the value. An
                    // id made only of the marker becomes an empty element.
                    if (aimember.Value.Contains("951337EDF6124CC48EB026BBFC02E4B8"))
                    {
                        aimember.Value = aimember.Value.Replace("951337EDF6124CC48EB026BBFC02E4B8", string.Empty);
                    }
                }

                airagconfigurationid.InnerText = aimember.Value;
            }
            activityDataNode.AppendChild(airagconfigurationid);

            var azuresearchindexmember = settingsMembers.SubMember.Find(x => x.Name == "AzureAISearchIndex");
            string index = string.Empty;
            var azureaisearchindex = existingXmlData.Document.CreateElement("azureaisearchindex");

            // Like the configuration id, a blank index name still produces an empty
            // azureaisearchindex element. The empty string is then passed on to GetIndexFields.
            if (!string.IsNullOrWhiteSpace(azuresearchindexmember.Value))
            {
                index = azuresearchindexmember.Value;
                azureaisearchindex.InnerText = azuresearchindexmember.Value;
            }
            activityDataNode.AppendChild(azureaisearchindex);

            //To fetch fields of mapping table, that has been choosen in the Azure AI search activity.
            var querymember = pm.param[1].Member.Find(i => i.Name.Equals("Query", StringComparison.OrdinalIgnoreCase));

            // The input element appears only when a Query member exists. When it exists but its
            // script is empty, the element is written with empty text.
            if (querymember != null)
            {
                var scriptmember = querymember.SubMember.Find(i => i.Name.Equals("Script", StringComparison.OrdinalIgnoreCase));

                var query = existingXmlData.Document.CreateElement("input".ToLowerInvariant());

                var convertedQueryRule = string.Empty;

                // A non-empty script goes through the rule converter as an expression with an
                // empty input collection, and only the resulting Script text is kept.
                if (!string.IsNullOrEmpty(scriptmember.Value))
                {
                    var corerule = new DalsaTix.Core.Model.Rules.Rule();

                    convertedQueryRule = corerule.ConvertRule(scriptmember.Value, RuleEditorType.Expression, new Rules.RuleInputCollection()).Script;
                }

                // Variables appear in the converted script as their id wrapped in ¬ marks. For
                // example, "¬a1¬ > 5" with a variable whose Id is a1 and Name is Age becomes "Age
                // > 5". Ids with no matching variable stay in the text unchanged.
                foreach (var oinputvariables in InputVariables)
                {
                    convertedQueryRule = convertedQueryRule.Replace(string.Format("¬{0}¬", oinputvariables.Identity.Id), oinputvariables.Identity.Name);
                }

                query.InnerText = convertedQueryRule;

                activityDataNode.AppendChild(query);
            }

            // These index fields serve both RagFilter identifiers and ContentFields ids through
            // SetRAGSourceIdentifier. VectorizedFields ids further down are written unchanged.
            var indexFields = GetIndexFields(airagcid, index);

            var RagFilters = settingsMembers.SubMember.FirstOrDefault(y => y.Name == "RagFilters");

            var ragFilters = existingXmlData.Document.CreateElement("RagFilters");

            // A RagFilters member with no sub-members still produces an empty RagFilters
            // container, so the element is always present.
            if (RagFilters != null && RagFilters.SubMember != null)
            {
                foreach (var eachRagFilter in RagFilters.SubMember)
                {
                    var ragFilter = existingXmlData.Document.CreateElement("RagFilter");
                    // Each filter is expected to carry an IndexFieldId sub-member, because its
                    // Value is read without a null check.
                    var indexFieldIdMember = eachRagFilter.SubMember.FirstOrDefault(item => item.Name == "IndexFieldId");

                    var indentifier = existingXmlData.Document.CreateElement("identifier");
                    indentifier.InnerText = SetRAGSourceIdentifier(indexFieldIdMember.Value, indexFields);

                    var indexFieldOperatorMember = eachRagFilter.SubMember.FirstOrDefault(item => item.Name == "IndexFieldOperator");
                    // A missing operator defaults to "0", which short.Parse turns into the
                    // IndexFieldOperatorType value 0. A present but non-numeric value makes
                    // short.Parse throw.
                    if (indexFieldOperatorMember == null)
                    {
                        indexFieldOperatorMember = new Member()
                        {
                            Value = 0.ToString(CultureInfo.InvariantCulture)
                        };
                    }
                    var indexFieldOperator = short.Parse(indexFieldOperatorMember.Value, CultureInfo.InvariantCulture);
                    var rOperator = existingXmlData.Document.CreateElement("operator");
                    // The operator is written as the enum's description text, not as its number.
                    rOperator.InnerText = EnumDescriptor.GetDescription((IndexFieldOperatorType)indexFieldOperator);

                    var indexFieldValueMember = eachRagFilter.SubMember.FirstOrDefault(item => item.Name == "IndexFieldValue");
                    var rValue = existingXmlData.Document.CreateElement("value");

                    // A whitespace-only filter value leaves the value element empty. Otherwise the
                    // value is matched by exact id against the input variables. A match writes the
                    // variable name, and anything else is copied as a literal.
                    if (!string.IsNullOrWhiteSpace(indexFieldValueMember.Value))
                    {
                        var variable = InputVariables.FirstOrDefault(a => a.Identity.Id == indexFieldValueMember.Value);

                        if (variable is null)
                        {
                            rValue.InnerText = indexFieldValueMember.Value;
                        }
                        else
                        {
                            rValue.InnerText = variable.Identity.Name;
                        }
                    }

                    // Children are appended as identifier, value, operator. The value is created
                    // after the operator but placed before it.
                    ragFilter.AppendChild(indentifier);
                    ragFilter.AppendChild(rValue);
                    ragFilter.AppendChild(rOperator);
                    ragFilters.AppendChild(ragFilter);
                }
            }

            activityDataNode.AppendChild(ragFilters);

            //To fetch filter operator
            var filterOperatorMember = settingsMembers.SubMember.Find(x => x.Name == "FilterOperator");
            // When FilterOperator is absent, it defaults to "0", so LogicalOperatorType value 0
            // decides how the filters are combined.
            if (filterOperatorMember == null)
            {
                filterOperatorMember = new Member()
                {
                    Value = 0.ToString(CultureInfo.InvariantCulture)
                };
            }
            var filterOperator = short.Parse(filterOperatorMember.Value, CultureInfo.InvariantCulture);
            LogicalOperatorType lOperator = (LogicalOperatorType)filterOperator;
            var fOperator = existingXmlData.Document.CreateElement("FilterOperator".ToLowerInvariant());
            fOperator.InnerText = EnumDescriptor.GetDescription(lOperator);

            activityDataNode.AppendChild(fOperator);

            var ContentFields = settingsMembers.SubMember.FirstOrDefault(y => y.Name == "ContentFields");

            var contentFields = existingXmlData.Document.CreateElement("ContentFields");

            // Each content field id goes through the same SetRAGSourceIdentifier lookup as the
            // filter identifiers.
            if (ContentFields != null && ContentFields.SubMember != null)
            {
                foreach (var eachContentField in ContentFields.SubMember)
                {
                    var indexField = existingXmlData.Document.CreateElement("IndexField");
                    var Id = eachContentField.SubMember.FirstOrDefault(item => item.Name == "Id");
                    var SourceIdentifier = existingXmlData.Document.CreateElement("Id");
                    SourceIdentifier.InnerText = SetRAGSourceIdentifier(Id.Value, indexFields);
                    indexField.AppendChild(SourceIdentifier);
                    contentFields.AppendChild(indexField);
                }
            }

            activityDataNode.AppendChild(contentFields);

            var overrideQueryType = settingsMembers.SubMember.Find(x => x.Name == "OverrideQueryType");

            var OverrideQueryType = existingXmlData.Document.CreateElement("OverrideQueryType".ToLowerInvariant());
            // The overridequerytype element is written only when the member exists and has a
            // non-null SubMember list. Otherwise no element appears, unlike the max-documents flag
            // below, which is always written.
            if (overrideQueryType != null && overrideQueryType.SubMember != null)
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case and returns false
                // for null. Other text, such as "1", throws a FormatException.
                var override_query_type = Convert.ToBoolean(overrideQueryType.Value, CultureInfo.InvariantCulture);
                // The flag is normalized, so a stored "true" is written as "True".
                OverrideQueryType.InnerText = override_query_type ? "True" : "False";
                activityDataNode.AppendChild(OverrideQueryType);

                if (override_query_type)
                {
                    var queryType = settingsMembers.SubMember.Find(x => x.Name == "QueryType");

                    var QueryType = existingXmlData.Document.CreateElement("QueryType".ToLowerInvariant());

                    // The query type is stored as a number. It is cast to AzureAISearchQueryType
                    // and written as that value's description.
                    var query_type = short.Parse(queryType.Value, CultureInfo.InvariantCulture);

                    QueryType.InnerText = ((Enumerations.AzureAISearchQueryType)query_type).GetEnumDescription();

                    activityDataNode.AppendChild(QueryType);
                }
            }

            var VectorizedFields = settingsMembers.SubMember.FirstOrDefault(y => y.Name == "VectorizedFields");

            var vectorizedFields = existingXmlData.Document.CreateElement("VectorizedFields");

            if (VectorizedFields != null && VectorizedFields.SubMember != null)
            {
                foreach (var eachVectorizedField in VectorizedFields.SubMember)
                {
                    var indexField = existingXmlData.Document.CreateElement("IndexField");
                    var Id = eachVectorizedField.SubMember.FirstOrDefault(item => item.Name == "Id");
                    var SourceIdentifier = existingXmlData.Document.CreateElement("Id");
                    // Vectorized field ids are copied as stored, with no index-field lookup.
                    SourceIdentifier.InnerText = Id.Value;
                    indexField.AppendChild(SourceIdentifier);
                    vectorizedFields.AppendChild(indexField);
                }
            }

            activityDataNode.AppendChild(vectorizedFields);

            var overrideMaxNumberOfDocuments = settingsMembers.SubMember.Find(x => x.Name == "OverrideMaxNumberOfDocuments");
            var OverrideMaxNumberOfDocuments = existingXmlData.Document.CreateElement("OverrideMaxNumberOfDocuments".ToLowerInvariant());
            // The overridemaxnumberofdocuments element is always appended. maxnumberofdocuments
            // follows only when the flag is true, and its value is copied as stored text without
            // any number parsing.
            var override_maxdoc = Convert.ToBoolean(overrideMaxNumberOfDocuments.Value, CultureInfo.InvariantCulture);
            OverrideMaxNumberOfDocuments.InnerText = override_maxdoc ? "True" : "False";
            activityDataNode.AppendChild(OverrideMaxNumberOfDocuments);

            if (override_maxdoc)
            {
                var maxNumberOfDocumentsTobeRetrieved = settingsMembers.SubMember.Find(x => x.Name == "MaxNumberOfDocuments");
                var MaxNumberOfDocumentsTobeRetrieved = existingXmlData.Document.CreateElement("MaxNumberOfDocuments".ToLowerInvariant());
                MaxNumberOfDocumentsTobeRetrieved.InnerText = maxNumberOfDocumentsTobeRetrieved.Value;
                activityDataNode.AppendChild(MaxNumberOfDocumentsTobeRetrieved);
            }

            // UseResponseProfile and ResponseProfile are looked up on the parameter itself, not
            // among the settings sub-members.
            var UseResponseProfileItem = pm.param[1].Member.Find(x => x.Name == "UseResponseProfile");
            var UseResponseProfile = existingXmlData.Document.CreateElement("UseResponseProfile".ToLowerInvariant());
            var use_response_profile = Convert.ToBoolean(UseResponseProfileItem.Value, CultureInfo.InvariantCulture);
            UseResponseProfile.InnerText = use_response_profile ? "True" : "False";
            activityDataNode.AppendChild(UseResponseProfile);

            if (use_response_profile)
            {
                var responseprofilemember = pm.param[1].Member.Find(x => x.Name == "ResponseProfile");
                var ResponseProfile = existingXmlData.Document.CreateElement("ResponseProfile".ToLowerInvariant());
                ResponseProfile.InnerText = responseprofilemember.Value;
                activityDataNode.AppendChild(ResponseProfile);
            }



            var UseSeedMember = settingsMembers.SubMember.Find(x => x.Name == "UseSeed");
            var UseSeed = existingXmlData.Document.CreateElement("UseSeed".ToLowerInvariant());

            // Both branches write text equal to the stored value. An exact "True" round-trips
            // through Convert.ToBoolean to "True", and any other value, such as "false" or an
            // empty string, is copied unchanged.
            if (UseSeedMember.Value == "True")
            {
                var useSeed = Convert.ToBoolean(UseSeedMember.Value, CultureInfo.InvariantCulture);
                UseSeed.InnerText = useSeed ? "True" : "False";
                activityDataNode.AppendChild(UseSeed);
            }
            else
            {
                UseSeed.InnerText = UseSeedMember.Value;
                activityDataNode.AppendChild(UseSeed);
            }

            // Seed is written whenever the member exists, whatever UseSeed says.
            var SeedMember = settingsMembers.SubMember.Find(x => x.Name == "Seed");
            if (SeedMember != null)
            {
                var Seed = existingXmlData.Document.CreateElement("Seed".ToLowerInvariant());
                Seed.InnerText = SeedMember.Value;
                activityDataNode.AppendChild(Seed);
            }

            var CaseInputDataMember = settingsMembers.SubMember.Find(x => x.Name == "CaseInputData");

            var CaseInputData = existingXmlData.Document.CreateElement("CaseInputData".ToLowerInvariant());
            var case_input_data = false;

            // Whether the CaseInputData member is present decides the flag. Its own value is never
            // read.
            if (CaseInputDataMember != null)
            {
                case_input_data = true;
                CaseInputData.InnerText = "True";
            }
            else
            {
                CaseInputData.InnerText = "False";
            }

            activityDataNode.AppendChild(CaseInputData);

            if (case_input_data)
            {
                var caseReferenceTypeMember = CaseInputDataMember.SubMember.Find(x => x.Name == "CaseReferenceType");
                // The reference type is parsed to choose the identity member, but the element
                // keeps the stored text. For example, a value of 0 reads CaseReference, and any
                // other number reads CaseId. Both are written as caseidentifier.
                var caseReferenceType = System.Convert.ToInt16(caseReferenceTypeMember.Value, CultureInfo.InvariantCulture);

                var caseidentity = CaseInputDataMember.SubMember.Find(x => x.Name == "CaseIdentity");
                var caseReferenceTypeElement = existingXmlData.Document.CreateElement("CaseReferenceType".ToLowerInvariant());
                caseReferenceTypeElement.InnerText = caseReferenceTypeMember.Value;
                activityDataNode.AppendChild(caseReferenceTypeElement);

                if (caseReferenceType == 0)
                {
                    var caseIdMember = caseidentity.SubMember.Find(x => x.Name == "CaseReference");
                    var caseIdentifier = existingXmlData.Document.CreateElement("CaseIdentifier".ToLowerInvariant());
                    caseIdentifier.InnerText = caseIdMember.Value;
                    activityDataNode.AppendChild(caseIdentifier);
                }
                else
                {
                    var caseIdMember = caseidentity.SubMember.Find(x => x.Name == "CaseId");
                    var caseIdentifier = existingXmlData.Document.CreateElement("CaseIdentifier".ToLowerInvariant());
                    caseIdentifier.InnerText = caseIdMember.Value;
                    activityDataNode.AppendChild(caseIdentifier);
                }

                var caseincludekeycasedetailsMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeKeyCaseDetails");
                var case_includekeycasedetails = existingXmlData.Document.CreateElement("IncludeKeyCaseDetails".ToLowerInvariant());
                // Each include flag is written as "False" when its member is missing. Otherwise
                // the member's boolean value is normalized to "True" or "False".
                case_includekeycasedetails.InnerText = caseincludekeycasedetailsMember != null && Convert.ToBoolean(caseincludekeycasedetailsMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includekeycasedetails);

                var caseincludehistoryMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeHistory");
                var case_includehistory = existingXmlData.Document.CreateElement("IncludeHistory".ToLowerInvariant());
                case_includehistory.InnerText = caseincludehistoryMember != null && Convert.ToBoolean(caseincludehistoryMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includehistory);

                // historylevel depends only on whether an IncludeHistory member exists. It is
                // written even when that member's value is false, and it then expects a
                // HistoryLevel sub-member.
                if (caseincludehistoryMember != null)
                {
                    var caseincludehistorylevelMember = CaseInputDataMember.SubMember.Find(x => x.Name == "HistoryLevel");
                    var case_includehistorylevel = existingXmlData.Document.CreateElement("HistoryLevel".ToLowerInvariant());
                    case_includehistorylevel.InnerText = caseincludehistorylevelMember.Value;
                    activityDataNode.AppendChild(case_includehistorylevel);
                }

                var caseincludevariablesMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeVariables");
                var case_includevariables = existingXmlData.Document.CreateElement("IncludeVariables".ToLowerInvariant());
                case_includevariables.InnerText = caseincludevariablesMember != null && Convert.ToBoolean(caseincludevariablesMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includevariables);

                var caseincludenotesMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeNotes");
                var case_includenotes = existingXmlData.Document.CreateElement("IncludeNotes".ToLowerInvariant());
                case_includenotes.InnerText = caseincludenotesMember != null && Convert.ToBoolean(caseincludenotesMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includenotes);

                var caseincludemilestonesMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeMilestones");
                var case_includemilestones = existingXmlData.Document.CreateElement("IncludeMilestones".ToLowerInvariant());
                case_includemilestones.InnerText = caseincludemilestonesMember != null && Convert.ToBoolean(caseincludemilestonesMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includemilestones);

                var caseincludeeventsMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeEvents");
                var case_includeevents = existingXmlData.Document.CreateElement("IncludeEvents".ToLowerInvariant());
                case_includeevents.InnerText = caseincludeeventsMember != null && Convert.ToBoolean(caseincludeeventsMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includeevents);

                var caseincludestatehistoryMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeStateHistory");
                var case_includestatehistory = existingXmlData.Document.CreateElement("IncludeStateHistory".ToLowerInvariant());
                case_includestatehistory.InnerText = caseincludestatehistoryMember != null && Convert.ToBoolean(caseincludestatehistoryMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includestatehistory);

                var caseincluderolesMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeRoles");
                var case_includeroles = existingXmlData.Document.CreateElement("IncludeRoles".ToLowerInvariant());
                case_includeroles.InnerText = caseincluderolesMember != null && Convert.ToBoolean(caseincluderolesMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includeroles);

                var caseincludelinkedcasesMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeLinkedCases");
                var case_includelinkedcases = existingXmlData.Document.CreateElement("IncludeLinkedCases".ToLowerInvariant());
                case_includelinkedcases.InnerText = caseincludelinkedcasesMember != null && Convert.ToBoolean(caseincludelinkedcasesMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includelinkedcases);

                var caseincludeassociatedjobsMember = CaseInputDataMember.SubMember.Find(x => x.Name == "IncludeAssociatedJobs");
                var case_includeassociatedjobs = existingXmlData.Document.CreateElement("IncludeAssociatedJobs".ToLowerInvariant());
                case_includeassociatedjobs.InnerText = caseincludeassociatedjobsMember != null && Convert.ToBoolean(caseincludeassociatedjobsMember.Value, CultureInfo.InvariantCulture) ? "True" : "False";
                activityDataNode.AppendChild(case_includeassociatedjobs);

            }

            // The result member is looked up on the first parameter whose direction is "Ret",
            // ignoring case, and its value is written as stored.
            var ragprocessresultmember = pm.param.Find(x => x.Direction.Equals("Ret", StringComparison.OrdinalIgnoreCase)).Member.Find(x => x.Name == "RagSearchResultJson");

            var RagProcessResult = existingXmlData.Document.CreateElement("RagSearchResultJson".ToLowerInvariant());
            RagProcessResult.InnerText = ragprocessresultmember.Value;

            activityDataNode.AppendChild(RagProcessResult);
        }
    }
}
