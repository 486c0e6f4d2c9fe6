/*
 * Builds CMIS activity XML, normalizes rule text and compares configuration between two versions
 * of an activity. The CMIS builders look up named parameters and append lowercase-tagged child
 * elements to a given activity data node; a parameter that is absent adds no element. The rule
 * updaters rewrite PreconditionText, PreconditionInputs and the exit condition on this instance in
 * place. The compare code adds one Changed entry per differing property to the ChildArtefacts of a
 * shared result, and its variable helpers reset identity versions on the activity's own
 * collections before comparison.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Xml;
using Agility.Common;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Users;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// Represents: BpmActivity Base Class
    /// </summary>
    public partial class ActivityNode : Node, IRepositoryPersistable, IXmlConvertible
    {
        /// <summary>
        /// Each lookup matches the parameter name exactly and case-sensitively. Element names are
        /// lowercased with the invariant culture, so "DocumentType" becomes "documenttype" and
        /// "pwcCopyId" becomes "pwccopyid". Elements are appended in lookup order, and the metadata
        /// fields come last.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "All xml tags should be in lower case")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to refactor")]
        private void DocumentCmisCheckinDocument(Core.Model.DotNet.parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            //DocumentType
            Core.Model.DotNet.Parameter DocumentType = parameterEntity.param.Find(x => x.Name == "DocumentType");
            if (DocumentType != null)
            {
                XmlElement DocumentTypeEle = existingXmlData.Document.CreateElement("DocumentType".ToLowerInvariant());
                DocumentTypeEle.InnerText = DocumentType.Value;
                activityDataNode.AppendChild(DocumentTypeEle);
            }

            //PWC Id copy from to
            Core.Model.DotNet.Parameter pwcCopyId = parameterEntity.param.Find(x => x.Name == "pwcCopyId");
            if (pwcCopyId != null)
            {
                XmlElement pwcCopyIdEle = existingXmlData.Document.CreateElement("pwcCopyId".ToLowerInvariant());
                pwcCopyIdEle.InnerText = pwcCopyId.Value;
                activityDataNode.AppendChild(pwcCopyIdEle);
            }

            //Source Document File Path
            Core.Model.DotNet.Parameter sourceDocFilePath = parameterEntity.param.Find(x => x.Name == "sourceDocFilePath");
            if (sourceDocFilePath != null)
            {
                // The path comes from a member named "Path" rather than from the parameter's
                // Value; when no such member exists, no sourcedocfilepath element is written.
                Member pathValue = sourceDocFilePath.Member.FirstOrDefault(y => y.Name == "Path");
                if (pathValue != null)
                {
                    XmlElement documentIdEle = existingXmlData.Document.CreateElement("sourceDocFilePath".ToLowerInvariant());
                    documentIdEle.InnerText = pathValue.Value;
                    activityDataNode.AppendChild(documentIdEle);
                }
            }

            //major version
            Core.Model.DotNet.Parameter majorVersion = parameterEntity.param.Find(x => x.Name == "majorVersion");
            if (majorVersion != null)
            {
                XmlElement majorVersionEle = existingXmlData.Document.CreateElement("majorVersion".ToLowerInvariant());
                // Only the exact string "True" gives "Major"; "true", "False" or an empty value
                // all give "Minor".
                if (majorVersion.Value == "True")
                {
                    majorVersionEle.InnerText = "Major";
                }
                else
                {
                    majorVersionEle.InnerText = "Minor";
                }

                activityDataNode.AppendChild(majorVersionEle);
            }

            //check-in commnets
            Core.Model.DotNet.Parameter checkinComment = parameterEntity.param.Find(x => x.Name == "checkinComment");
            if (checkinComment != null)
            {
                XmlElement checkinCommentEle = existingXmlData.Document.CreateElement("checkinComment".ToLowerInvariant());
                checkinCommentEle.InnerText = checkinComment.Value;
                activityDataNode.AppendChild(checkinCommentEle);
            }

            //Return Value
            Core.Model.DotNet.Parameter returnValue = parameterEntity.param.Find(x => x.Name == "Return Value");
            if (returnValue != null)
            {
                XmlElement returnValueEle = existingXmlData.Document.CreateElement("returnValue".ToLowerInvariant());
                returnValueEle.InnerText = returnValue.Value;
                activityDataNode.AppendChild(returnValueEle);
            }

            // Called last, so any metadata elements follow the fixed check-in elements under the
            // same activity data node.
            CMISMetadataFields(parameterEntity, existingXmlData, activityDataNode);
        }

        /// <summary>
        /// Writes at most one element, documentid, and only when a documentId parameter is present.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "All xml tags should be in lower case")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to refactor")]
        private void DocumentCmisCancelCheckoutDocument(Core.Model.DotNet.parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            //DocumentId
            Core.Model.DotNet.Parameter documentId = parameterEntity.param.Find(x => x.Name == "documentId");
            if (documentId != null)
            {
                XmlElement documentIdEle = existingXmlData.Document.CreateElement("documentId".ToLowerInvariant());
                documentIdEle.InnerText = documentId.Value;
                activityDataNode.AppendChild(documentIdEle);
            }
        }

        /// <summary>
        /// Writes documenttype, the condition part of the query after field substitution, and
        /// returnvalue, in that order, each only when its parameter exists.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "All xml tags should be in lower case")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to refactor")]
        private void DocumentCmisFindDocuments(Core.Model.DotNet.parameters parameterEntity, XmlData existingXmlData, XmlElement activityDataNode)
        {
            string queryValue = string.Empty;

            // Position of the next "{n}" placeholder; it advances once per field member, so the
            // first field fills {0}, the second {1}, and so on.
            int index = 0;

            //DocumentType
            Core.Model.DotNet.Parameter DocumentType = parameterEntity.param.Find(x => x.Name == "DocumentType");
            if (DocumentType != null)
            {
                XmlElement DocumentTypeEle = existingXmlData.Document.CreateElement("DocumentType".ToLowerInvariant());
                DocumentTypeEle.InnerText = DocumentType.Value;
                activityDataNode.AppendChild(DocumentTypeEle);
            }

            //query
            Core.Model.DotNet.Parameter query = parameterEntity.param.Find(x => x.Name == "query");
            if (query != null)
            {
                XmlElement queryEle = existingXmlData.Document.CreateElement("query".ToLowerInvariant());
                queryValue = query.Value;

                Core.Model.DotNet.Parameter fields = parameterEntity.param.Find(x => x.Name == "fields");
                if (fields != null && fields.Member != null)
                {
                    // Example: query "SELECT * FROM d WHERE {{cmis:name}} = '{0}'" with a first
                    // field whose Value submember is "abc" gives "SELECT * FROM d WHERE [name] =
                    // 'abc'". The bracket and "cmis:" rewrites run only inside this loop, so a
                    // query with no fields keeps its "{{", "}}" and "cmis:" text.
                    foreach (Member mem in fields.Member)
                    {
                        Member fieldValueMember = mem.SubMember.FirstOrDefault(y => y.Name == "Value");
                        queryValue = queryValue.Replace("{" + (index.ToString(CultureInfo.CurrentCulture)) + "}", fieldValueMember.Value);
                        queryValue = queryValue.Replace("{{", "[").Replace("}}", "]").Replace("cmis:", string.Empty);
                        ++index;
                    }
                }

                // All single quotes are removed, so the traced example becomes "SELECT * FROM d
                // WHERE [name] = abc".
                queryValue = queryValue.Replace("'", string.Empty);

                // The split is on the case-sensitive literal "WHERE". Element 1 is the text
                // between the first and any second occurrence, with its leading space kept, e.g. "
                // [name] = abc".
                string[] splitvalue = queryValue.Split(new string[] { "WHERE" }, StringSplitOptions.None);

                if (splitvalue != null && splitvalue.Length > 1 && splitvalue[1] != null)
                {
                    // Without "WHERE" in the query, this is skipped and an empty query element is
                    // still appended below.
                    queryEle.InnerText = splitvalue[1];
                }

                activityDataNode.AppendChild(queryEle);
            }

            //Return Value
            Core.Model.DotNet.Parameter returnValue = parameterEntity.param.Find(x => x.Name == "Return Value");
            if (returnValue != null)
            {
                XmlElement returnValueEle = existingXmlData.Document.CreateElement("returnValue".ToLowerInvariant());
                returnValueEle.InnerText = returnValue.Value;
                activityDataNode.AppendChild(returnValueEle);
            }
        }

        /// <summary>
        /// Updates the Precondition rules 
        /// </summary>
        private void UpdatePreconditionRules()
        {
            // Empty or null precondition text leaves everything unchanged. Otherwise the text is
            // parsed into the new rule format. When the parsed rule has inputs, PreconditionInputs
            // is replaced by inputs derived from that rule; when it has none, the existing inputs
            // stay as they are.
            if (!string.IsNullOrEmpty(PreconditionText))
            {
                try
                {
                    // Only InvalidOperationException is caught; any other exception from parsing
                    // propagates to the caller.
                    ConditionRuleParser ruleParser = new ConditionRuleParser();
                    Rules.Rule rule = ruleParser.TryParseRuleToNewFormat(PreconditionText);
                    if (rule.RuleInputs != null && rule.RuleInputs.Count > 0)
                    {
                        PreconditionInputs = new ActivityPreconditionCollection();
                        //if we got Rule inputs for Precondition then updating PreconditionInputs
                        PreconditionInputs = ruleParser.GetActivityPreconditionInputs(rule);
                    }
                }
                catch (InvalidOperationException)
                {
                    //Keeping backward compatibility 
                    //If it fails to convert then updating Precondition text same for method ParseRule
                    ConditionRuleParser ruleParser = new ConditionRuleParser();
                    // On fallback only the text is rewritten, and PreconditionInputs keeps its
                    // earlier value.
                    PreconditionText = ruleParser.UpgradeRule(PreconditionText, null, RuleEditorType.Precondition);
                }
            }
        }

        /// <summary>
        /// Converts the advanced workflow exit condition to the new rule script in place,
        /// validating against an empty variable identity set. A missing rules object or an empty
        /// condition leaves it untouched.
        /// </summary>
        private void UpdateExitConditionRules()
        {
            if (Resources.AdvanceWorkflowRules != null && !string.IsNullOrEmpty(Resources.AdvanceWorkflowRules.ExitCondition))
            {
                ConditionRuleParser ruleParser = new ConditionRuleParser();
                // A condition made only of whitespace passes the outer check but fails this one,
                // and is then cleared to an empty string instead of being converted.
                if (!string.IsNullOrEmpty(Resources.AdvanceWorkflowRules.ExitCondition.Trim()))
                {
                    RuleData newExitCondRuleData = ruleParser.ValidateAndConvertRuleToNewFormat(Resources.AdvanceWorkflowRules.ExitCondition, new VariableIdentityCollection(), RuleEditorType.ExitCondition);
                    Resources.AdvanceWorkflowRules.ExitCondition = newExitCondRuleData.RuleScript;
                }
                else
                {
                    Resources.AdvanceWorkflowRules.ExitCondition = string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the repository's group name for the given design-time type unchanged; a new
        /// repository is created on each call.
        /// </summary>
        public string GetCustomServiceGroupName(int designTimeType)
        {
            //To avoide creation of connection and reading system data
            var CustomActivityType = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServiceGroupName(designTimeType);
            return CustomActivityType;
        }

        #region Compare

        /// <summary>
        /// activityToCompareWith may be null. Every ?. on it then yields null, so any property of
        /// this activity that differs from null is reported as Changed. The two version numbers
        /// reach only the complex input/output variable entries; the scalar entries carry the old
        /// and new values instead.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void CompareConfigurationProperties(ref ArtefactCompareResult properties, ActivityNode activityToCompareWith, double version, double versionToCompareWith)
        {
            if (ShouldInputAndOutputVariablesBeCompared())
            {
                if (DoesInputVariablesApplicableForCaptureActivity((short)NodeType))
                {
                    // Both sides go through GetInputVariablesForCompare, which zeroes identity
                    // versions first, so version numbers alone never make the collections differ.
                    if (!JsonConverter.CompareComplexValues(GetInputVariablesForCompare(), activityToCompareWith?.GetInputVariablesForCompare()))
                    {
                        properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ActivityInputVariables), ArtefactCompareResultStatus.Changed,
                            version, versionToCompareWith);
                    }
                }

                if (DoesOutputVariablesApplicableForCaptureActivity((short)NodeType))
                {
                    if (!JsonConverter.CompareComplexValues(GetOutputVariablesForCompare(), activityToCompareWith?.GetOutputVariablesForCompare()))
                    {
                        properties.ChildArtefacts.AddComplexComparisonProperty(Strings.GetString(StringName.ActivityOutputVariables), ArtefactCompareResultStatus.Changed,
                            version, versionToCompareWith);
                    }
                }
            }

            // Compared with lifted equality: when the other activity is null, a non-null value
            // here counts as a change.
            if (!(TrackVariableChanges == activityToCompareWith?.TrackVariableChanges))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.TrackVariableChanges),
                    TrackVariableChanges, activityToCompareWith?.TrackVariableChanges, ArtefactCompareResultStatus.Changed);
            }

            // Thread pools are matched by Id but reported by Name. Two null pools, or a null pool
            // against a null activity, give no entry.
            if (!(ThreadPool?.Id == activityToCompareWith?.ThreadPool?.Id))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.ThreadPool),
                    ThreadPool?.Name, activityToCompareWith?.ThreadPool?.Name, ArtefactCompareResultStatus.Changed);
            }

            // Empty and null are mapped to null before comparing, so "" against null produces no
            // entry, while "a.xml" against null does.
            if ((string.IsNullOrEmpty(AssociatedFile) ? null : AssociatedFile) != (string.IsNullOrEmpty(activityToCompareWith?.AssociatedFile) ? null : activityToCompareWith?.AssociatedFile))
            {
                if (!string.IsNullOrEmpty(AssociatedFile) || !string.IsNullOrEmpty(activityToCompareWith?.AssociatedFile))
                {
                    properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.AssociatedFile),
                        AssociatedFile, activityToCompareWith?.AssociatedFile, ArtefactCompareResultStatus.Changed);
                }
            }

            // Same empty-equals-null rule as AssociatedFile, so only a real text difference is
            // reported.
            if ((string.IsNullOrEmpty(HelpText) ? null : HelpText) != (string.IsNullOrEmpty(activityToCompareWith?.HelpText) ? null : activityToCompareWith?.HelpText))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.HelpText),
                     HelpText, activityToCompareWith?.HelpText, ArtefactCompareResultStatus.Changed);
            }

            if (!(MobileFriendly == activityToCompareWith?.MobileFriendly))
            {
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.MobileFriendly),
                    MobileFriendly, activityToCompareWith?.MobileFriendly, ArtefactCompareResultStatus.Changed);
            }

            // Values are reported as enum descriptions rather than raw enum names; a null activity
            // to compare with is shown as an empty string.
            if (!(MFPReady == activityToCompareWith?.MFPReady))
            {
                var mfpReady = EnumDescriptor.GetDescription(MFPReady);
                var mfpReadyToCompareWith = activityToCompareWith != null ? EnumDescriptor.GetDescription(activityToCompareWith.MFPReady) : string.Empty;
                properties.ChildArtefacts.AddComparisonProperty(Strings.GetString(StringName.MFPReady),
                    mfpReady, mfpReadyToCompareWith, ArtefactCompareResultStatus.Changed);
            }
        }

        /// <summary>
        /// Returns false for the eight node types listed here and true for any other type. Only
        /// true lets CompareConfigurationProperties compare input and output variables.
        /// </summary>
        private bool ShouldInputAndOutputVariablesBeCompared()
        {
            if (NodeType != NodeType.DotNetActivity
                && NodeType != NodeType.GarrotixSignDocuments
                && NodeType != NodeType.CCMCompose
                && NodeType != NodeType.CCMDistribute
                && NodeType != NodeType.WebServiceActivity
                && NodeType != NodeType.DataAccessActivity
                && NodeType != NodeType.ResourceInfoActivity
                && NodeType != NodeType.JobVariableInfoActivity)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets Identity.Version to 0 on every input variable of this activity itself and returns
        /// that same collection, or null when there are no inputs. The reset persists on the
        /// activity after the comparison.
        /// </summary>
        internal VariableCollection GetInputVariablesForCompare()
        {
            if (InputVariables != null)
            {
                InputVariables.ForEach(var => var.Identity.Version = 0);
            }

            return InputVariables;
        }

        /// <summary>
        /// Same in-place version reset as the input variables, applied to OutputVariables.
        /// </summary>
        internal VariableCollection GetOutputVariablesForCompare()
        {
            if (OutputVariables != null)
            {
                OutputVariables.ForEach(var => var.Identity.Version = 0);
            }

            return OutputVariables;
        }

        /// <summary>
        /// Maps empty precondition text to null, so an empty precondition and a missing one compare
        /// as equal.
        /// </summary>
        internal String GetPreconditionForCompare()
        {
            if (string.IsNullOrEmpty(PreconditionText))
            {
                return null;
            }

            return PreconditionText;
        }

        #endregion
    }
}
