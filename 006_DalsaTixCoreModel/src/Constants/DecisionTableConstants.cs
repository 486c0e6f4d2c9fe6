/*
 * Fixed strings and numbers used to turn a decision table into a flow of nodes: node and row
 * names, colors, canvas coordinates, variable ids and names, and two C# source templates filled
 * with string.Format. Names built from the {0} row patterns must stay consistent with the else_
 * prefix checks. The templates depend on method, class and local variable names held in other
 * constants here, so those values change together. Doubled braces in the templates become single
 * braces after formatting; a single brace added by hand would make string.Format throw
 * FormatException.
 */
namespace DalsaTix.Core.Model.Constants
{
    public static class DecisionTableConstants
    {
        public const string ExecuteCalculationNode = "ExecuteCalculationNode";
        /// <summary>
        /// DefaultDecisionNodeColor, DefaultExpressionNodeColor and DecisionNodeDefaultColor hold
        /// the same #AARRGGBB value, but each is a separate constant, so editing one does not
        /// change the others.
        /// </summary>
        public const string DefaultDecisionNodeColor = "#FFD5DC43";
        public const string DefaultExpressionNodeColor = "#FFD5DC43";
        public const string EndNodeColor = "#FF9B0000";
        /// <summary>
        /// RuleXmlNode and ParametersXmlNodeXmlNode are XPath expressions; the leading // selects
        /// matching elements at any depth of the document, not only children of the root.
        /// </summary>
        public const string RuleXmlNode = "//Rule";
        public const string Between = "Between";
        public const string Dot = ".";
        public const string In = "In";
        public const string ParametersXmlNodeXmlNode = "//parameters";
        public const string DecisionNodeDefaultColor = "#FFD5DC43";
        /// <summary>
        /// Row name patterns for string.Format. For example, index 3 yields else_3_decision,
        /// else_3_output, row_3_decision and row_3_output. The else forms begin with
        /// ElseRowNameStart and NodeNameStartsWithElse, while the row forms begin with neither.
        /// </summary>
        public const string ElseDecisionNodeRowName = "else_{0}_decision";
        public const string ElseOutputNodeRowName = "else_{0}_output";
        public const string DecisionNodeRowName = "row_{0}_decision";
        public const string OutputNodeRowName = "row_{0}_output";
        public const string CSharpNodeName = "Collect_Operation";
        /// <summary>
        /// Produces one output mapping line per call. For example, Format with Total and 0 gives
        /// sp.OutputVariables["Total"] = hitPolicyCollectorOutput [0]; followed by CR LF, so
        /// several calls can be joined into the {3} slot of CSharpScript, where
        /// hitPolicyCollectorOutput is declared.
        /// </summary>
        public const string CSharpOutputVariablesMappingString = "sp.OutputVariables[\"{0}\"] = hitPolicyCollectorOutput [{1}]; \r\n";
        public const string ApplyHitPolicyCollectOperator = "ApplyHitPolicyCollectOperator";
        /// <summary>
        /// Namespace-qualified name of the class that both templates declare (namespace
        /// MyNamespace, class Class1); renaming only one side breaks the match.
        /// </summary>
        public const string MyNamespaceClass1 = "MyNamespace.Class1";
        /// <summary>
        /// Template for the else check, where {0} is the input variable key and {1} the output key.
        /// The generated Method1 writes false only when the input is a one-dimensional array with
        /// at least one element; null, a non-array, a multi-dimensional array or an empty array all
        /// give true.
        /// </summary>
        public const string ExecuteElseNodeScript = "using System; \r\n using DalsaTix.Scripting.ScriptAssembly; \r\n \r\n namespace MyNamespace \r\n{{\r\n    \r\npublic class Class1 \r\n{{\r\n  public Class1()   \r\n{{\r\n  }}\r\n  \r\n [StartMethodAttribute()]  \r\n public void Method1(ScriptParameters sp)   \r\n {{\r\n\t  bool isExecuteElse = true;   \r\n  Array array = sp.InputVariables[\"{0}\"] as Array; \r\n  if(array  != null &&  array.Rank == 1 && array.Length > 0) \r\n {{\r\n   isExecuteElse = false ; \r\n }} \r\n  sp.OutputVariables[\"{1}\"] = isExecuteElse ; \r\n }} \r\n }} \r\n }}";
        public const string TargetVariable = "TargetVariable";
        public const string AndDecisionText = " and ";
        public const string TrueDecisionText = "true";
        public const string ElseRowNameStart = "else_";
        public const string ParamCalculationNode = "CalculationNode";
        public const string ParamCalculationScriptCollection = "CalculationScriptCollection";
        public const string MemberScript = "Script";
        public const string MemberId = "Id";
        public const string DirectionIn = "in";
        /// <summary>
        /// Equal height and width give a square 60 by 60 decision node.
        /// </summary>
        public const double DecisionNodeHeight = 60;
        public const double DecisionNodeWidth = 60;
        public const string OutputComplexVariableId = "dynamic25729DC609414B96B77FD94D93EFEE16";
        public const string OutputComplexVariableName = "OUTPUTS";
        public const string ShortType = "System.Short";
        public const string StringType = "System.String";
        public const string ObjectType = "System.Object";
        public const string IntType = "System.Int32";
        public const string DoubleType = "System.Double";
        public const string Object = "object";
        public const string Short = "SHORT";
        public const string SystemSessionId = "SPP_SYSTEM_SESSION_ID";
        public const string SessionId = "sessionId";
        public const string ComplexVariableValueMemberName = "ComplexVariableValue";
        public const string ComplexVariableVariableIdMemberName = "VariableId";
        public const string CurrentProcessIdentityMemberName = "CurrentProcessIdentity";
        public const string ComplexVariableColumnCollectionDataType = "Agility.Sdk.Model.Variables.ComplexVarColumn[]";
        public const string ComplexVariableColumnDataType = "Agility.Sdk.Model.Variables.ComplexVarColumn";
        public const string ComplexVariableColumnDataMemberName = "ColumnData";
        public const string ColumnDataColIndexMemberName = "ColumnIndex";
        public const string ColumnDataColTypeMemberName = "ColumnType";
        public const string ColumnDataValueMemberName = "Value";
        public const string ComplexVariableActionMemberName = "Action";
        public const string ComplexVariableActionDataType = "Agility.Sdk.Model.Variables.UpdateComplexVariableAction";
        public const string Inline = "inline";
        public const string ProcessIdentityDataType = "Agility.Sdk.Model.Processes.ProcessIdentity";
        public const string ProcessIdentityName = "CurrentProcessIdentity";
        public const string NameMember = "Name";
        public const string VersionMember = "Version";
        public const string ExecuteComplexVariableNode = "UpdateJobComplexVariable";
        public const string ColumnDataColumnNameMember = "ColumnName";
        public const string ColumnDataColumnTypeMember = "ColumnType";
        public const string StringPlaceholder = "\"";
        public const string ExecuteElseNode = "ExecuteElse";
        /// <summary>
        /// Must equal the method name declared inside ExecuteElseNodeScript.
        /// </summary>
        public const string ExecuteElseNodeMethodName = "Method1";
        public const string CollectRuleCondition = " =false";
        public const string ElseRuleCondition = " =true";
        public const string ExecuteElseVariableId = "exeelse4BB1F63E55EA4703A2336FE38ECB3A65";
        public const string ExecuteElseVariableName = "ExecuteElse";
        public const string NodeNameStartsWithElse = "else";
        /// <summary>
        /// Fills the {2} slot of CSharpScript. It already ends in a semicolon, and its argument
        /// names match the locals hitPolicyOutputColumnsArray and collectorOperator that the
        /// template declares.
        /// </summary>
        public const string ApplyCollectOperatorMethod = "DalsaTix.Scripting.Utilities.DecisionTableHelper.ApplyCollectOperator(hitPolicyOutputColumnsArray , collectorOperator);";
        public const string CollectorOperatorId = "Collctyp5ABD8AC9CEB74DAFBA9E98A4EE79BF8C";
        public const string CollectorOperatorName = "CollectorOperator";
        public const string ExecutionResultId = "Exeres8B85205EDE8D4F799C27B483224B3D63";
        public const string ExecutionResultName = "ExecutionResult";
        public const string UsableResourcesId = "Usbres1247F70C509943ED86087FDF8406D06C";
        public const string OnBehalfOfId = "ONBEHALFOF";
        /// <summary>
        /// Placed around a value X, these yield .Contains("X"); UsableResourcesName + start + X +
        /// end reads UsableResources.Contains("X").
        /// </summary>
        public const string UsableResourcesContainsStart = ".Contains(\"";
        public const string UsableResourcesContainsEnd = "\")";
        public const string UsableResourcesName = "UsableResources";
        /// <summary>
        /// Collect template: {0} and {1} are the input keys for the output columns array and the
        /// collector operator, {2} is the expression assigned to hitPolicyCollectorOutput, and {3}
        /// holds the mapping lines. The generated method does nothing when the array input is null.
        /// </summary>
        public const string CSharpScript = "using System; \r\n using DalsaTix.Scripting.ScriptAssembly; \r\n \r\n namespace MyNamespace\r\n{{\r\n     \r\npublic class Class1 \r\n {{\r\n  public Class1()  \r\n {{\r\n  }}\r\n \r\n   [StartMethodAttribute()]  \r\n public void ApplyHitPolicyCollectOperator(ScriptParameters sp) \r\n  {{\r\n\t dynamic hitPolicyOutputColumnsArray = sp.InputVariables[\"{0}\"]; \r\n short collectorOperator = sp.InputVariables[\"{1}\"]; \r\n if(hitPolicyOutputColumnsArray  != null) \r\n {{  \r\n  dynamic hitPolicyCollectorOutput =  {2}  \r\n \r\n  {3} \r\n\r\n }} \r\n }} \r\n   }} \r\n }}";
        /// <summary>
        /// Canvas layout: the first decision node sits 135 right of the start node on the same row
        /// (y 250), and the first output node sits 150 further right and 100 lower (385, 350). With
        /// 60-wide decision nodes, a 120 horizontal step leaves a 60 gap between neighbours.
        /// </summary>
        public const double StartNodeXPosition = 100;
        public const double StartNodeYPosition = 250;
        public const double FirstDecisionNodeXPosition = 235;
        public const double FirstDecisionNodeYPosition = 250;
        public const double HorizontalDistanceBetweenDecisionNodes = 120;
        public const double VerticalDistanceBetweenDecisionNodes = 80;
        public const double FirstOutputNodeXPosition = 385;
        public const double FirstOutputNodeYPosition = 350;
        public const double HorizontalDistanceBetweenOutputNodes = 120;
        public const double VerticalDistanceBetweenOutputNodes = 80;
        public const double VerticalDistanceBetweenElseAndRowOutputNodes = 30;
        public const double VerticalDistanceBetweenExecuteElseAndElseOutputNodes = 60;
        public const double HorizontalDistanceBetweenNodeAndEndNode = 200;
        public const double VerticalDistanceBetweenNodeAndEndNode = 150;
    }
}
