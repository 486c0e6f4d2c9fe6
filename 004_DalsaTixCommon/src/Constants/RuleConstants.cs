namespace DalsaTix.Common.Constants
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Encapsulates Rule Constants
    /// </summary>
    public static class RuleConstants
    {
        /// <summary>
        /// Opens Parenthesis (
        /// </summary>
        public const string OpenParenthesis = "(";

        /// <summary>
        /// Closes Parenthesis )
        /// </summary>
        public const string EndParenthesis = ")";

        /// <summary>
        /// White space constant
        /// </summary>
        public const string WhiteSpace = " ";

        /// <summary>
        /// Double white space constant
        /// </summary>
        public const string DoubleWhiteSpace = "  ";

        /// <summary>
        /// Identifier of a variable is ¬( Start  and ) End
        /// But we need just one character to identify
        /// </summary>
        public const char PlaceholderCharacter = '¬';

        /// <summary>
        /// Represents the separator
        /// </summary>
        public const string FunctionParamsSeparator = ",";

        /// <summary>
        /// Represents the separator
        /// </summary>
        public const string FunctionParamsSeparatorGUID = " 9A1A040A6EDB4E268AA4A6B1A6F2ADB9 ";

        /// <summary>
        /// @ symbol replacement character.
        /// </summary>
        public const char AtTheRateCharacterIdentifier = '⇤';

        /// <summary>
        /// @ symbol.
        /// </summary>
        public const string AtSymbol = "@\"";

        /// <summary>
        /// @ symbol.
        /// </summary>
        public const string AtTheRateSymbol = "@";

        /// <summary>
        /// Identifier of a variable
        /// </summary>
        public const string PlaceholderIdentifier = "¬";

        /// <summary>
        /// Represents the ErrorCode prefix
        /// </summary>
        public const string ErrorCodePrefixGuid = "04078DFDC16D448F863455B971D29EB7";

        /// <summary>
        /// Represents prefix for variable.
        /// </summary>
        public const string VariableGuid = "3A1A040A6EDB4E268AA4A6B1A6F2ADB5";

        /// <summary>
        /// Represents the Unique Separator string
        /// </summary>
        public const string UniqueSeparatorGuid = "3056B503785B4162AB112D9C72F58E08";

        /// <summary>
        /// Boolean true string
        /// </summary>
        public const string BooleanTrue = "True";

        /// <summary>
        /// Boolean false string
        /// </summary>
        public const string BooleanFalse = "False";

        /// <summary>
        /// Replacement string for event process scope.
        /// </summary>
        public const string EventProcessScopeGuid = "0F9DBFA9754D4A90A74E926D53924FFC";

        /// <summary>
        /// Replacement string for event case scope.
        /// </summary>
        public const string EventCaseScopeGuid = "1377275FC84A43309CA2D77814FE36C4";

        /// <summary>
        /// ClassDeclaration Constant .
        /// </summary>
        public const string ClassDeclaration = "Class";

        /// <summary>
        /// NodeNameComment Constant. 
        /// </summary>
        public const string NodeNameComment = "Node Name:";

        /// <summary>
        /// AssemblyClassDeclaration Constant. 
        /// </summary>
        public const string AssemblyClassDeclaration = "AssemblyClass";

        /// <summary>
        /// ProcessAssemblyMethodNamePrefix Constant. 
        /// </summary>
        public const string ProcessAssemblyMethodNamePrefix = "Evaluate_";

        /// <summary>
        /// ProcessAssemblyNamespaceName Constant. 
        /// </summary>
        public const string ProcessAssemblyNamespaceName = "Agility.ProcessAssembly";

        /// <summary>
        /// AssemblyInputVariableCollection Constant. 
        /// </summary>
        public const string AssemblyInputVariableCollection = " AssemblyInputVariableCollection runtimeInputVariables ";

        /// <summary>
        /// RuntimeVariableClassName Constant.
        /// </summary>
        public const string RuntimeVariableClassName = "( AssemblyInputVariableCollection runtimeInputVariables )";

        /// <summary>
        /// ExpressionVariableCollection Constant.
        /// </summary>
        public const string ExpressionVariableCollection = " ExpressionNodeVariableCollection runtimeInputVariables ";

        /// <summary>
        /// RuntimeExpressionVariableClassName Constant.
        /// </summary>
        public const string RuntimeExpressionVariableClassName = "( ExpressionNodeVariableCollection runtimeInputVariables )";

        /// <summary>
        /// BinaryLocation Constant.
        /// </summary>
        public const string BinaryLocation = "bin";

        /// <summary>
        /// AssemblySignFile Constant.
        /// </summary>
        public const string AssemblySignFile = "\\GenerateAssembly.snk";

        /// <summary>
        /// True Text Constant.
        /// </summary>
        public const string TrueValue = "true";

        /// <summary>
        /// False Text Constant.
        /// </summary>
        public const string FalseValue = "false";

        /// <summary>
        /// CaseScope Constant. 
        /// </summary>
        public const short CaseScope = 1;

        /// <summary>
        /// ProcessScope Constant.
        /// </summary>
        public const short ProcessScope = 0;

        /// <summary>
        /// ProcessAssemblyNameSuffix Constant. 
        /// </summary>
        public const string ProcessAssemblyNameSuffix = "Conditions.dll";

        /// <summary>
        /// ProcessAssemblyFolderName Constant. 
        /// </summary>
        public const string ProcessAssemblyFolderName = "Process Assemblies";

        /// <summary>
        /// Name of the folder where the generated scripts will be saved.
        /// </summary>
        public const string ProcessScriptAssemblyFolderName = "Script Assemblies";

        /// <summary>
        /// CheckStringCondition Constant. 
        /// </summary>
        public const string CheckStringConditionText = " is string";

        /// <summary>
        /// DLL Extension Constant.
        /// </summary>
        public const string AssemblyExtension = ".dll";

        /// <summary>
        /// Temporary.
        /// </summary>
        public const string TemporaryFolder = @"Temp\";

        /// <summary>
        /// Integration field prefix representation string.
        /// </summary>
        public const string IntegrationFieldPrefix = ":";

        /// <summary>
        /// Integration field prefix represnetation string GUID. Should only be used by the Rule Engine.
        /// </summary>
        public const string IntegrationFieldPrefixGuid = "03078DFDC16D448F863455B971D29EB6";

        /// <summary>
        /// " char.
        /// </summary>
        public const char QuotesIndicator = '"';

        /// <summary>
        /// String sepreator.
        /// </summary>
        public const char StringSeparator = ',';

        /// <summary>
        /// Underscore.
        /// </summary>
        public const char Underscore = '_';

        /// <summary>
        /// Skin Assembly Namespace Name.
        /// </summary>
        public const string SkinAssemblyNamespaceName = "Agility.SkinAssembly";

        /// <summary>
        /// Skin Assembly Method Name.
        /// </summary>
        public const string SkinAssemblyMethodName = "DetermineSkinForJob";

        /// <summary>
        /// Skin Assembly Suffix.
        /// </summary>
        public const string SkinAssemblyNameSuffix = "Skin.dll";

        /// <summary>
        /// Predictive model assembly method name for the GetWeightageForVariable
        /// </summary>
        public const string PredictiveModelAssemblyWeightMethodName = "GetWeightageForVariable";

        /// <summary>
        /// Predictive model assembly method name for the GetWeightageForVariable
        /// </summary>
        public const string PredictiveModelAssemblyWeightMethodNameCall = "GetWeightageForVariable(var{0}, {1})";

        /// <summary>
        /// Predictive model assembly method parameter name and type for the GetWeightageForVariable
        /// </summary>
        public const string PredictiveModelAssemblyWeightMethodParameters = "(string VariableId, object variableValue)";

        /// <summary>
        /// The value of the .net null keyword.
        /// </summary>
        public const string NullValue = "null";

        /// <summary>
        /// Start Div tag replacement string.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Div", Justification = "Required")]
        public const string StartDivEncodeString = "~d;";

        /// <summary>
        /// End Div tag replacement string.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Div", Justification = "Required")]
        public const string EndDivEncodeString = "~dv;";

        /// <summary>
        /// Backslash.
        /// </summary>
        public const string BackslashString = @"\\";

        /// <summary>
        /// Backslash GUID.
        /// </summary>
        public const string BackslashGuid = "1F606099E7CB436E85504BE8D10C70D6";

        /// <summary>
        /// The rule test variable id.
        /// </summary>
        public const string RuleTestVariableId = "ruleTest";

        /// <summary>
        /// The expression string
        /// </summary>
        public const string Expression = "Expression";

        /// <summary>
        /// Represents the expected part count for a column parsed using the rule operation separator.
        /// </summary>
        public const int RulePartsCount = 2;

        /// <summary>
        /// Greater Than operator.
        /// </summary>
        public const string GreaterThan = ">";

        /// <summary>
        /// Less Than operator.
        /// </summary>
        public const string LessThan = "<";

        /// <summary>
        /// Equal To operator.
        /// </summary>
        public const string EqualTo = "=";

        /// <summary>
        /// Not Equal To operator.
        /// </summary>
        public const string NotEqualTo = "!=";

        /// <summary>
        /// Greater Than or Equal To operator.
        /// </summary>
        public const string GreaterThanOrEqualTo = ">=";

        /// <summary>
        /// Less Than or Equal To operator.
        /// </summary>
        public const string LessThanOrEqualTo = "<=";

        /// <summary>
        /// Represents the Error code GUID
        /// </summary>
        public const string ErrorCodeGUID = "04078DFDC16D448F863455B971D29EB7";

        /// <summary>
        /// Represents the Beginning of a rule file
        /// </summary>
        public const string RuleStartWithString = "<Rule";

        /// <summary>
        /// Represents the char value for single backslash.
        /// </summary>
        public const string SingleBackslashString = @"\";

        /// <summary>
        /// Represents the char value for single at(@) character.
        /// </summary>
        public const char SingleAtString = '@';

        /// <summary>
        /// Represents the prefix that is used to identify that a string is an event, right curly bracket.
        /// </summary>
        public const string EventPrefix = "§";

        /// <summary>
        /// Represents the prefix that is used to identify that a string is an event, left curly bracket.
        /// </summary>
        public const string EventSuffix = "¶";

        /// <summary>
        /// Represents the temp prefix that is used to identify that a string is an event.
        /// </summary>
        public const string TempEventPrefix = "PREFIX";

        /// <summary>
        /// Represents the temp suffix that is used to identify that a string is an event.
        /// </summary>
        public const string TempEventSuffix = "POSTFIX";

        /// <summary>
        /// Represents the prefix that is used to identify that a string ia variable
        /// </summary>
        public const string VariablePrefix = "#[";

        /// <summary>
        /// Represents the suffix that is used to identify that a string ia variable
        /// </summary>
        public const string VariableSuffix = "]#";

        /// <summary>
        /// Represents the left bracket of a rule expression
        /// </summary>
        public const char LeftBracket = '(';

        /// <summary>
        /// Represents the right bracket of a rule expression
        /// </summary>
        public const char RightBracket = ')';

        /// <summary>
        /// Represents the name of the document set function UNIQUE, in upper case
        /// </summary>
        public const string FunctionNameUnique = "UNIQUE";

        /// <summary>
        /// Represents the name of the document set function MATCH, in upper case
        /// </summary>
        public const string FunctionNameMatch = "MATCH";

        /// <summary>
        /// Represents the logical operator AND
        /// </summary>
        public const string LogicalOperatorAnd = "AND";

        /// <summary>
        /// Represents the logical operator OR
        /// </summary>
        public const string LogicalOperatorOr = "OR";

        /// <summary>
        /// Represents the logical operator NOT
        /// </summary>
        public const string LogicalOperatorNot = "NOT";

        /// <summary>
        /// Represents that the event is a case event
        /// </summary>
        public const string CaseIndicator = "C";

        /// <summary>
        /// Represents that the event is a process event
        /// </summary>
        public const string ProcessIndicator = "P";

        /// <summary>
        /// Represents character used to seperate workflow variable from process name and activity name.
        /// </summary>
        public const char VariableDotSeparator = '.';

        /// <summary>
        /// Using function helper object in rule assembly.
        /// </summary>
        public const string ExpressionFunction = "Forms.FunctionHelper.";

        /// <summary>
        /// Function for checking variable has value in list of variables.
        /// </summary>
        public const string InOperator = ".In(";

        /// <summary>
        /// Function for checking variable has value in list of object.
        /// </summary>
        public const string BetweenOperator = ".Between(";

        /// <summary>
        /// Represents the document set field prefix string.
        /// </summary>
        public const string DocumentSetFieldPrefix = "DOCSET_";

        /// <summary>
        /// Represents the single quotes string.
        /// </summary>
        public const string SingleQuotes = "' '";

        /// <summary>
        /// Represents the tab operator string.
        /// </summary>
        public const string TabOperator = "\t";

        /// <summary>
        /// Represents the regular expression to identify form variables.
        /// </summary>
        public const string FormVariableIdentifierPattern = @"¬(.*?)¬";
    }
}
