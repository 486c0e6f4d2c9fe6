/*
 * Derives readable names and variable types for document container variables whose ids embed a
 * document container id. SetDocumentContainerPropertiesDisplayName walks a variable collection and
 * picks the container variables that still need a name. It hands each one to
 * SetVariableNameAndType. That method calls SplitVariableIdAttributes to pull a field id and an
 * attribute id out of the variable id, asks GetVariableType for the type, and builds the name from
 * localized labels and the matching document type's name. The three static id strings are shared
 * by all the methods, and the case and process ids both begin with the base id.
 */
using System;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.DocumentContainer;
using System.Linq;
using DalsaTix.Core.Model;
using Agility.Common.Validation;
using Agility.Common;

namespace DalsaTix.Core.Jobs
{
    /// <summary>
    /// JobDocumentsProcessor
    /// </summary>
    public static class JobDocumentsProcessor
    {
        #region Fields (3)

        /// <summary>
        /// Field: Case DocumentContainer id: _DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_C
        /// </summary>
        private static string caseDocumentContainerId = "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_C";

        /// <summary>
        /// Field: Process DocumentContainer id: _DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_P
        /// </summary>
        private static string processDocumentContainerId = "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E_P";

        /// <summary>
        /// Field: _DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E
        /// </summary>
        private static string underscoreDocTypeDocumentContainerId = "_DOC_TYPE_CC89A4D7034642B194DAE4B2DEF0579E";

        #endregion Fields

        #region Methods (4)

        // Public Methods (2) 

        /// <summary>
        /// Prefix the display name with the document type name if the container variable has empty display name.
        /// </summary>
        /// <param name="variableCollection">VariableCollection</param>
        /// <param name="documentProcessRules">DocumentProcessRuleCollection</param>
        /// <param name="jobDocumentRuleCollection">JobDocumentRuleCollection</param>
        /// <param name="associatedCaseJobId">bool</param>
        public static void SetDocumentContainerPropertiesDisplayName(VariableCollection variableCollection,
            DocumentProcessRuleCollection documentProcessRules, JobDocumentRuleCollection jobDocumentRuleCollection,
            bool associatedCaseJobId)
        {
            // Only the variable collection is validated; either rule collection may be null, and
            // SetVariableNameAndType then skips the document-type lookup for it.
            ArgumentValidator.ValidateForNotNull("variableCollection", variableCollection);

            foreach (Variable variable in variableCollection)
            {
                // Contains, not StartsWith, is used, so the base id may appear anywhere in the
                // variable id; variables without it are left untouched. Case and process variables
                // always pass this test because their ids begin with the base id.
                if (variable.Identity.Id.Contains(underscoreDocTypeDocumentContainerId))
                {
                    // A variable is named when its display name is null or empty. For a job with
                    // an associated case, a case container variable is also renamed when its
                    // display name lacks the Case_ prefix that SetVariableNameAndType adds, so
                    // once prefixed it is skipped on later passes. A null display name
                    // short-circuits on the first test, so the Contains call is not reached for
                    // it.
                    if (string.IsNullOrEmpty(variable.Identity.DisplayName) ||
                        (associatedCaseJobId && variable.Identity.Id.Contains(caseDocumentContainerId) && !variable.Identity.DisplayName.Contains("Case_")))
                    SetVariableNameAndType(variable, documentProcessRules, jobDocumentRuleCollection, associatedCaseJobId);
                }
            }
        }

        /// <summary>
        /// Step 2.1: Splits the variable id into three parts, to separate the field id and the attribute id, if any. The return value is the initial part of the variable id containing document container id.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "We are only checking for null/empty")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference", Justification="Porting as it is")]
        public static void SplitVariableIdAttributes(ref string variableId, ref string fieldId, ref string attributeId)
        {
            // Both outputs are cleared first, so a variable id that matches neither container id
            // returns empty field and attribute ids with variableId unchanged.
            fieldId = string.Empty;
            attributeId = string.Empty;
            string allIds = string.Empty;

            if (!string.IsNullOrEmpty(variableId))
            {
                // Example: variableId = caseId + "_ABC_NO_OF_DOCS" gives allIds "ABC_NO_OF_DOCS",
                // fieldId "ABC" and attributeId "NO_OF_DOCS", and rewrites variableId to the bare
                // case id.
                if (variableId.Contains(caseDocumentContainerId))
                {
                    // The +1 skips the separator after the container id. Because the substring
                    // starts at this fixed offset, the container id is expected at the very start
                    // of variableId and followed by a separator.
                    int fieldIdStartPosition = caseDocumentContainerId.Length + 1;
                    allIds = variableId.Substring(fieldIdStartPosition, variableId.Length - fieldIdStartPosition);
                    string[] splitingText = allIds.Split(new char[] { '_' });
                    // Only the first underscore-separated token is kept as the field id; the whole
                    // remainder is searched below for an attribute name.
                    fieldId = splitingText[0];
                    // variableId is passed by ref and replaced with the bare container id, so the
                    // caller's copy loses the field and attribute suffix.
                    variableId = caseDocumentContainerId;
                }
                else if (variableId.Contains(processDocumentContainerId))
                {
                    // Same split as the case branch, against the process container id.
                    int fieldIdStartPosition = processDocumentContainerId.Length + 1;
                    allIds = variableId.Substring(fieldIdStartPosition, variableId.Length - fieldIdStartPosition);
                    string[] splitingText = allIds.Split(new char[] { '_' });
                    fieldId = splitingText[0];
                    variableId = processDocumentContainerId;
                }
                // allIds stays empty when neither container id matched, so no attribute is looked
                // for in that case.
                if (!string.IsNullOrEmpty(allIds))
                {
                    // These are substring matches over the whole remainder. STATUS_DESCRIPTION
                    // must be tested before STATUS because it contains STATUS and would otherwise
                    // be reported as STATUS. If none match, attributeId stays empty and the field
                    // id alone identifies the variable.
                    if (allIds.Contains("NO_OF_DOCS"))
                    {
                        attributeId = "NO_OF_DOCS";
                    }
                    else if (allIds.Contains("STATUS_DESCRIPTION"))
                    {
                        attributeId = "STATUS_DESCRIPTION";
                    }
                    else if (allIds.Contains("STATUS"))
                    {
                        attributeId = "STATUS";
                    }
                    else if (allIds.Contains("COMMENT"))
                    {
                        attributeId = "COMMENT";
                    }
                }
            }
        }

        // Private Methods (2) 

        /// <summary>
        /// Step 2.2: Sets the variable name and type for the variable that begins with _DOC_TYPE and that had no display name, to make it understandible to the user.
        /// </summary>
        /// <param name="var">Variable</param>
        /// <param name="documentProcessRules">DocumentProcessRuleCollection</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "All these conditions should be in one method only.")]
        private static void SetVariableNameAndType(Variable var, DocumentProcessRuleCollection documentProcessRules,
            JobDocumentRuleCollection jobDocumentRuleCollection, bool associatedCaseJobId)
        {
            // A local copy of the id is passed by ref, so the splitter's rewrite does not touch
            // the variable's own id, which is read again for the Case_ check at the end.
            string varId = var.Identity.Id;
            string fieldId = string.Empty, attributeId = string.Empty, varName = string.Empty;

            SplitVariableIdAttributes(ref varId, ref fieldId, ref attributeId);

            // The type is set even when no name can be built below.
            var.VariableType = GetVariableType(fieldId, attributeId);


            // With an attribute id, the name is the localized attribute label, prefixed with the
            // document type name when the field id matches a rule's document type id. Without an
            // attribute id, a fixed set of field ids maps straight to labels.
            if (!string.IsNullOrEmpty(attributeId))
            {
                if (attributeId == "NO_OF_DOCS")
                {
                    varName = Strings.GetString(StringName._KSS_D_Container_NoOfDocs);
                }
                else if (attributeId == "STATUS_DESCRIPTION")
                {
                    varName = Strings.GetString(StringName._KSS_D_Container_StatusText);
                }
                else if (attributeId == "STATUS")
                {
                    varName = Strings.GetString(StringName._KSS_D_Container_Status);
                }
                else if (attributeId == "COMMENT")
                {
                    varName = Strings.GetString(StringName._KSS_D_Container_Comment);
                }

                // Fetching the doc type using the fieldId

                if (documentProcessRules != null && documentProcessRules.Count > 0)
                {
                    // Document process rules take precedence, and the job document rules are
                    // consulted only when this collection is null or empty. The first rule whose
                    // document type id equals the field id wins.
                    DocumentProcessRule dpr = documentProcessRules.FirstOrDefault(item => item.DocumentType.Id == fieldId);
                    // Example: a document type named Invoice with attribute STATUS gives
                    // "Invoice_" plus the status label. When no rule matches, the name is cleared,
                    // unless the job has an associated case, in which case the bare label is kept.
                    if (dpr != null)
                    {
                        //Found DocType, set the variable name (As the DB enforces no duplicate names, this should not cause duplication)
                        varName = dpr.DocumentType.Name + "_" + varName;
                    }
                    else
                    {
                        //FieldId is invalid, ignore
                        if (!associatedCaseJobId)
                            varName = string.Empty;
                    }

                }
                else if (jobDocumentRuleCollection != null && jobDocumentRuleCollection.Count > 0)
                {
                    // Same lookup against the job document rules, with the same clearing rule when
                    // the field id matches no document type.
                    JobDocumentRule dpr = jobDocumentRuleCollection.FirstOrDefault(item => item.DocumentType.Id == fieldId);
                    if (dpr != null)
                    {
                        //Found DocType, set the variable name (As the DB enforces no duplicate names, this should not cause duplication)
                        varName = dpr.DocumentType.Name + "_" + varName;
                    }
                    else
                    {
                        //FieldId is invalid, ignore
                        if (!associatedCaseJobId)
                            varName = string.Empty;
                    }

                }
            }
            else
                if (!string.IsNullOrEmpty(fieldId))
                {
                    // Field ids outside these five leave varName empty, so the variable's name and
                    // display name are both set to empty.
                    if (fieldId == "156DD4B36B814F1FB682F8164F02D4A1") //FileCount
                    {
                        varName = Strings.GetString(StringName._KSS_D_Container_NoOfDocs);
                    }
                    else if (fieldId == "0863B97930804431BE6158B167886134") //Last Updated By
                    {
                        varName = Strings.GetString(StringName._KSS_D_Container_Last_Updated_By);
                    }
                    else if (fieldId == "F4E67F36B65B4694BD2275EE46456C76") //Last Updated Time
                    {
                        varName = Strings.GetString(StringName._KSS_D_Container_Last_Updated_Time);
                    }
                    else if (fieldId == "D95AFEAD12084557963298168E2029A6") //Released
                    {
                        varName = Strings.GetString(StringName._KSS_D_Container_Released);
                    }
                    else if (fieldId == "83D02A7CF0A94EC6B8D0CB311CC46748") //Status Desc
                    {
                        varName = Strings.GetString(StringName._KSS_D_Container_StatusDesc);
                    }
                }

            // This test uses the original id, not varId, because the splitter rewrote varId. Case_
            // is only added to a non-empty name, so an unresolved case variable stays empty and is
            // picked up again by the empty display-name check on a later pass.
            if (associatedCaseJobId && var.Identity.Id.Contains(caseDocumentContainerId))
                varName = !string.IsNullOrEmpty(varName) ? "Case_" + varName : varName;

            // Name and display name are always overwritten together, possibly with an empty
            // string.
            var.Identity.Name = varName;
            var.Identity.DisplayName = varName;
        }

        /// <summary>
        /// Step 2.3: Gets the variable type from the attribute id.
        /// </summary>
        /// <param name="fieldId">string</param>
        /// <param name="attributeId">string</param>
        /// <returns>VariableType</returns>
        private static VariableType GetVariableType(string fieldId, string attributeId)
        {
            // Mirrors the branches in SetVariableNameAndType: attribute ids decide first, then the
            // known field ids. STATUS maps to Decimal while STATUS_DESCRIPTION maps to String.
            if (!string.IsNullOrEmpty(attributeId))
            {
                if (attributeId == "NO_OF_DOCS")
                    return VariableType.Integer;
                else if (attributeId == "STATUS_DESCRIPTION")
                    return VariableType.String;
                else if (attributeId == "STATUS")
                    return VariableType.Decimal;
                else if (attributeId == "COMMENT")
                    return VariableType.String;
            }
            else
            {
                if (!string.IsNullOrEmpty(fieldId))
                {
                    if (fieldId == "156DD4B36B814F1FB682F8164F02D4A1") //FileCount
                        return VariableType.Integer;
                    else if (fieldId == "0863B97930804431BE6158B167886134") //Last Updated By
                        return VariableType.Lookup;
                    else if (fieldId == "F4E67F36B65B4694BD2275EE46456C76") //Last Updated Time
                        return VariableType.Lookup;
                    else if (fieldId == "D95AFEAD12084557963298168E2029A6") //Released
                        return VariableType.String;
                    else if (fieldId == "83D02A7CF0A94EC6B8D0CB311CC46748") //Status Desc
                        return VariableType.String;
                }
            }

            // Anything unmatched, including empty field and attribute ids, falls back to String.
            return VariableType.String;
        }

        #endregion Methods
    }
}
