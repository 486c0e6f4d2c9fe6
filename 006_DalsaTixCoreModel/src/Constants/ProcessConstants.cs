using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using Agility.Common;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for Process Library Item.
    /// </summary>
    public static class ProcessConstants
    {
       /// <summary>
       /// Exception code raised when releasing a process.
       /// </summary>
        public const string ReleaseProcessExceptionCode = "EXP0024";
        /// <summary>
        /// Library item id.
        /// </summary>
        public const string LibraryItemId = "C538E8620E9211D3817300104B71BA14";

        /// <summary>
        /// Id of the virtual folder root.
        /// </summary>
        public const string VirtualFolderRootId = "AFD2009A6D68475C87B3A6E0302CB300";

        /// <summary>
        /// Name of the virtual folder root.
        /// </summary>
        public const string VirtualFolderRoot = "ROOT";

        /// <summary>
        /// Library item version.
        /// </summary>
        public const double LibraryItemVersion = 1;

        /// <summary>
        /// Name of the default thread pool.
        /// </summary>
        public const string DefaultThreadPoolName = "Default AWF Thread Pool";

        /// <summary>
        /// Any version used with the proocess.
        /// </summary>
        public const double AnyVersion = -1;

        /// <summary>
        /// Schema file name.
        /// </summary>
        public const string MapSchemaFileName = "mapschema.xsd";

        /// <summary>
        /// Maximum virtual folder index data.
        /// </summary>
        public const short VirtualFolderMaxIndexData = 20;

        /// <summary>
        /// Available to use process status.
        /// </summary>
        public const int AvailableToUse = 1; // AdministrationConstants.ProcessStatus.AvailableToUse

        /// <summary>
        /// Available to use for server process status.
        /// </summary>
        public const int AvailableToUseForServer = 2; // AdministrationConstants.ProcessStatus.AvailableToUseForServer

        /// <summary>
        /// Version of process when using/referencing it not in the library.
        /// </summary>
        public const double ZeroVersion = 0;

        /// <summary>
        /// XPath and other things.
        /// </summary>
        public const string ProcDataXPath = "processmaps/processmap/procdata";

        /// <summary>
        /// Constant string for business process.
        /// </summary>
        public const string BusinessProcess = "Business Process";

        /// <summary>
        /// Constant string for case definition.
        /// </summary>
        public const string CaseDefinition = "Case Definition";

        /// <summary>
        /// Constant string for case fragment.
        /// </summary>
        public const string CaseFragment = "Case Fragment";

        /// <summary>
        /// Constant string for priority.
        /// </summary>
        public const string Priority = "Priority";

        /// <summary>
        /// Constant string for budget.
        /// </summary>
        public const string Budget = "Budget";

        /// <summary>
        /// Constant string for expected duration.
        /// </summary>
        public const string ExpectedDuration = "Expected Duration";

        /// <summary>
        /// Constant string for expected cost.
        /// </summary>
        public const string ExpectedCost = "Expected Cost";

        /// <summary>
        /// Constant string for target duration.
        /// </summary>
        public const string TargetDuration = "Target Duration";

        /// <summary>
        /// Constant string for target due date.
        /// </summary>
        public const string TargetDueDate = "Target Due Date";

        /// <summary>
        /// Constant string for resources.
        /// </summary>
        public const string Resources = "Resources";

        /// <summary>
        /// Constant string for fixed role members.
        /// </summary>
        public const string FixedRoleMembers = "Fixed Role members";

        /// <summary>
        /// Capture Profile.
        /// </summary>
        public const string DefaultScanVrsProfileId = "C525FA863EB74348961543C740ED00A0";

        /// <summary>
        /// Quick Capture Profile.
        /// </summary>
        public const string QuickCaptureScanVrsProfileId = "278985F37644523ADBA102221A49357E";

        /// <summary>
        /// MinimumPriority value.
        /// </summary>
        public const short MinimumPriority = 1;

        /// <summary>
        /// Constant string for unknow process.
        /// </summary>
        public const string UnknownProcess = "Could not find process";

        /// <summary>
        /// Constant string for entity definition.
        /// </summary>
        public const string EntityDefinition = "Entity Definition";

        /// <summary>
        /// Constant string for resource extension.
        /// </summary>
        public const string ResourceExtension = "Resource Extension";

        /// <summary>
        /// Constant string for checklist item.
        /// </summary>
        public const string ChecklistItem = "Checklist item";

        /// <summary>
        /// Constant string for lookup.
        /// </summary>
        public const string Lookup = "Lookup";

        /// <summary>
        /// Constant string for document type variant.
        /// </summary>
        public const string DocumentTypeVariant = "Document Type Variant";

        /// <summary>
        /// Case Scope Format.
        /// </summary>
        public const string CaseScopeFormat = " (Case)";

        /// <summary>
        /// Process Scope Format.
        /// </summary>
        public const string ProcessScopeFormat = " (Process)";

        /// <summary>
        /// Product Process Version.
        /// </summary>
        public const string MaxProcessSavedVersion = "99";

        /// <summary>
        /// Default Maximum Loop Count for automatic loop back
        /// </summary>
        public const short DefaultMaximumLoopCount = 0;
        /// <summary>
        /// Invalid Precondition error message.
        /// </summary>
        public const string InvalidPrecondition = "Invalid Precondition ";

        /// <summary>
        /// Invalid Business Rule error message.
        /// </summary>
        public const string InvalidBusinessRule = "Invalid Business Rule ";

        /// <summary>
        /// Invalid Condition Path.
        /// </summary>
        public const string InvalidConditionPath = "Invalid condition path ";

        /// <summary>
        /// Process name lenth.
        /// </summary>
        public const int ProcessNameLength = 40;

        /// <summary>
        /// Designtimetype.
        /// </summary>
        public const string DesignTimeType = "designtimetype";

        #region Quick App Constants
        /// <summary>
        /// Id of the Quick App Dashboard Landing Page.
        /// </summary>
        public const string QuickAppDashboardLandingPageID = "B395CED847684E8AB8821849DECF6F49";

        /// <summary>
        /// Designtype for a custom Service Node
        /// </summary>
        public const short CustomServiceDesignType = 10001;

        /// <summary>
        /// Default height in pixels for the primary pool in a new process diagram.
        /// </summary>
        public const short PrimaryPoolDefaultHeight = 600;

        /// <summary>
        /// Default width in pixels for the primary pool in a new process diagram.
        /// </summary>
        public const short PrimaryPoolDefaultWidth = 1400;

        /// <summary>
        /// X position of the primary pool in a new process diagram.
        /// </summary>
        public const short PrimaryPoolXPosition = 25;

        /// <summary>
        /// Y position of the primary pool in a new process diagram.
        /// </summary>
        public const short PrimaryPoolYPosition = 25;
        #endregion

        /// <summary>
        /// Gets the conditional operators.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public static List<string> GetConditionalOperators()
        {
            // Returns a new list on each call, so callers may change it without affecting others.
            // Both "=" and "==" are listed, and operatorConversion maps both.
            return new List<string> { ">", "<", ">=", "<=", "=", "==", "!=" };
        }

        /// <summary>
        /// Converts the RuleEntity object to Language text.
        /// </summary>
        /// <param name="rule"></param>
        /// <returns></returns>
        public static string ConvertRuleEntityToRuleData(SkinRuleEntity rule, VariableSummaryCollection ruleVariables)
        {
            // Stays empty when the rule is null or has no criteria.
            string ruleData = string.Empty;
            // Counts the values of the current criterion; it is reset for each criterion.
            int loopCount;
            if (rule != null)
            {
                // Opening word of the sentence, followed by a space before the first criterion.
                string IfTag = Strings.GetString(StringName.Whenbasic) + " ";                
                // A null rule.criterion list throws here; rule itself was checked above but its
                // list is not.
                int criteriaCount = rule.criterion.Count;
                if (criteriaCount > 0)
                {
                    // The opening word is written only when at least one criterion exists.
                    ruleData = IfTag;
                    // Counts only criteria whose variable was found. It decides where the "and"
                    // joiners go, so skipped criteria shift the joins.
                    int count = 0;
                    int foundCount = rule.criterion.Count(c => ruleVariables.Any(x => x.Identity.Name == c.varid));
                    foreach (criterion criteria in rule.criterion)
                    {                    
                        loopCount = 0;
                        // Looks the variable up by its identity name; a criterion whose variable
                        // is not found adds nothing to the sentence. FirstOrDefault on a parallel
                        // query still returns the first match in source order.
                        VariableSummary _summary = ruleVariables.AsParallel().FirstOrDefault(x => x.Identity.Name == criteria.varid);
                        // A null values list or a null values.value throws here before any check.
                        StringCollection values = criteria.values.value;
                        if (_summary != null)
                        {               
                            string strValue = string.Empty;
                            // Joins the values in this form: for a, b, c it builds "a,b and c";
                            // for a and b it builds "a and b"; for a single value it builds just
                            // "a".
                            if (values.Count > 0)
                            {
                                foreach (string item in values)
                                {
                                    loopCount++;
                                    // Each value except the last two is followed by a comma with
                                    // no space after it.
                                    if (loopCount < values.Count - 1)
                                    {
                                        strValue = strValue + item.Trim() + ",";
                                    }
                                    else if (loopCount == values.Count - 1)
                                    {
                                        // The value before the last is followed by the localized
                                        // "and" word.
                                        strValue = strValue + item.Trim() + " " + Strings.GetString(StringName.And) + " ";
                                    }
                                    else
                                    {
                                        // The last value is added with no separator.
                                        strValue += item.Trim();
                                    }
                                }
                            }
                            // String, nullable string and nullable date variables with no values
                            // read as "<name> <operator> empty".
                            if ((_summary.SimpleVariableType == SimpleVariableType.NullableDate || _summary.SimpleVariableType == SimpleVariableType.NullableString || _summary.SimpleVariableType == SimpleVariableType.String)
                                && string.IsNullOrEmpty(strValue))
                            {
                                ruleData = string.Concat(ruleData, _summary.Identity.DisplayName, ' ',
                      operatorConversion(criteria.CompareOperator), ' ',
                      Strings.GetString(StringName.Empty) + ' ');
                            }
                            else if (!string.IsNullOrEmpty(strValue))
                            {
                                // Any variable with at least one value reads as "<name> <operator>
                                // <values>".
                                ruleData = string.Concat(ruleData, _summary.Identity.DisplayName, ' ',
                                    operatorConversion(criteria.CompareOperator), ' ', strValue);
                            }
                            else if (string.IsNullOrEmpty(strValue) && criteriaCount < 2)
                            {
                                // A lone criterion with no values on any other type replaces the
                                // whole sentence with the opening word alone. This looks up
                                // StringName.WhenBasic, which differs only in case from
                                // StringName.Whenbasic used above and reads the same text.
                                ruleData = Strings.GetString(StringName.WhenBasic);
                            }

                            // Counted only for criteria whose variable was found.
                            count++;
                            // Adds "and" after every counted criterion except the last one whose
                            // variable was found.
                            if (foundCount > 1 && count < foundCount)
                            {
                                ruleData = ruleData + ' ' +
                                            Strings.GetString(StringName.AndCondition) + ' ';
                            }
                        }
                    }
                }
            }
            // The sentence is localized through Strings, so its wording depends on the current
            // culture.
            return ruleData;
        }

        /// <summary>
        /// Determines whether [is excluded exception] [the specified exception code].
        /// </summary>
        /// <param name="exceptionCode">The exception code.</param>
        /// <returns>
        /// 	<c>true</c> if [is excluded exception] [the specified exception code]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsExcludedException(string exceptionCode)
        {
            // Null or empty codes are never excluded.
            if (!string.IsNullOrEmpty(exceptionCode))
            {
                // Exact, case sensitive match against the fixed list; "exp0024" does not match.
                var result = GetExcludedExceptions().Where(code => code == exceptionCode);
                // Where never returns null, so this check reduces to whether any code matched.
                if (result != null && result.Count() > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Operators for comparison.
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        private static string operatorConversion(string operation)
        {
            // Operators not listed below produce an empty string, leaving a
            // double space in the sentence.
            string @operator = string.Empty;
            switch (operation)
            {
                // The word form and the symbol form give the same text.
                case "Equals":
                case "=":
                case "==":
                    @operator = Strings.GetString(StringName.Equals);
                    break;
                case "GreaterThan":
                case ">":
                    // Every operator except plain equals is built as the "equals" word followed by
                    // a qualifier word.
                    @operator = Strings.GetString(StringName.Equals) + " " + Strings.GetString(StringName.GreterThan);
                    break;
                case "GreaterThanEqualTo":
                case ">=":
                    @operator = Strings.GetString(StringName.Equals) + " "
                                + Strings.GetString(StringName.GreterThanEqualsTo);
                    break;
                case "LessThan":
                case "<":
                    @operator = Strings.GetString(StringName.Equals) + " " + Strings.GetString(StringName.LessThan);
                    break;
                case "LessThanEqualTo":
                case "<=":
                    @operator = Strings.GetString(StringName.Equals) + " "
                                + Strings.GetString(StringName.LessThanEqualsTo);
                    break;
                case "NotEqualTo":
                case "!=":
                    // Not-equal is built as the "equals" word followed by the "not" word.
                    @operator = Strings.GetString(StringName.Equals) + " " + Strings.GetString(StringName.Not);
                    break;
            }

            return @operator;
        }

        /// <summary>
        /// Gets the excluded exceptions.
        /// </summary>
        /// <returns></returns>
        private static string[] GetExcludedExceptions()
        {
            // Includes EXP0024, the value of ReleaseProcessExceptionCode, so release-process
            // exceptions count as excluded. The array is rebuilt on every call.
            string[] excludedExceptions = { "EXP0003", "EXP0007", "EXP0008", "EXP0011", "EXP0012", "EXP0014", "EXP0015"
                                                  , "EXP0016","EXP0021","EXP0024","EXP0026" , "EXP0028", "EXP0029", "EXP0030"
                                                  , "EXP0031", "EXP0032", "EXP0033" ,"EXP0034"};
            return excludedExceptions;
        }
    }
}
