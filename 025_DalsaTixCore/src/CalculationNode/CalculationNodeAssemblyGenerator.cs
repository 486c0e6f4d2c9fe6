/*
 * Builds the C# source text for a calculation node and emits it through a CSharpCodeGenerator. A
 * static helper emits a library of string, math, date and document-set functions for scripts to
 * call. GenerateCodeForCalculationScript declares a dynamic local for each rule target that is not
 * an input, then emits, per rule, a try/catch that assigns the rewritten expression and adds the
 * value to outputVariables. FormatExpressionScript does the rewriting: in arithmetic scripts it
 * hides known function calls behind random tokens, wraps variable references in
 * ConvertVariableValue calls, then restores the calls and fills the @...@ placeholders. The
 * emitted code refers to runtimeInputVariables, outputVariables, ErrorStrings and HttpUtility by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Localization;
using DalsaTix.Common.Rules;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Core.Variables;

namespace DalsaTix.Core.CalculationNode
{
  /// <summary>
  /// This class is responsible to generate C# Calculation node code.
  /// </summary>
  public class CalculationNodeAssemblyGenerator : ProcessAssemblyGenerator
  {
    /// <summary>
    /// Constant variable id value.
    /// </summary>
    private const string VariableId = "@VARIABLE_ID@";

    /// <summary>
    /// Constant rule input variable id value.
    /// </summary>
    private const string RuleInputVariableId = "@INPUT_VARIABLE_ID@";

    /// <summary>
    /// Constant Process Name.
    /// </summary>
    private const string ProcessName = "@PROCESS_NAME@";

    /// <summary>
    /// Constant target variable id.
    /// </summary>
    private const string TargetVariableId = "@TARGET_VARIABLE_ID@";

    /// <summary>
    /// Constant target variable name.
    /// </summary>
    private const string TargetVariableName = "@TARGET_VARIABLE_NAME@";

    /// <summary>
    /// A template of funcion which converts vriable value from one type to another.
    /// </summary>
    private string convertVariableValueTemplateForInputVariable = "runtimeInputVariables.ConvertVariableValue(@VARIABLE_ID@, runtimeInputVariables.GetVariableType(\"@INPUT_VARIABLE_ID@\"), \"@PROCESS_NAME@\", \"@INPUT_VARIABLE_ID@\")";

    /// <summary>
    /// A template of funcion which converts vriable value from one type to another.
    /// </summary>
    private string convertVariableValueTemplateForOthers = "runtimeInputVariables.ConvertVariableValue(@VARIABLE_ID@, runtimeInputVariables.GetVariableType(\"@TARGET_VARIABLE_ID@\"), \"@PROCESS_NAME@\", \"@TARGET_VARIABLE_NAME@\")";

    /// <summary>
    /// A template of funcion which converts vriable value from one type to Decimal.
    /// </summary>
    private string convertVariableValueTemplateForDecimal = "runtimeInputVariables.ConvertVariableValue(@VARIABLE_ID@, typeof(Decimal), \"@PROCESS_NAME@\", \"@TARGET_VARIABLE_NAME@\")";

    /// <summary>
    /// Constant value to replace input variable value with the format human can untestand.
    /// </summary>
    private const string FormattingConstant = "5F6CC6B92AF847B7B64F89C2410BE0AF";

    /// <summary>
    /// All available functions.
    /// </summary>
    private string[] availableFunctions = { 
            "Left", "Right", "Find", "Contains", "LowerCase", "UpperCase", "Length", "LeftTrim", "RightTrim", "Trim", "Mid", "Replace", "PadLeft", "PadRight", "ToString",
            "Random", "RandomBetween", "RoundUp", "RoundDown", "Integer", "AddDays", "AddHours", "AddMinutes", "AddSeconds", "AddMonths", "AddYears", "Day", "Hour", "Minute", "Second", "Month", 
            "Year", "Weekday", "WeekdayName", "IsLeapYear", "Now","Yesterday", "Tomorrow", "DaysDifference", "MonthName", "SubtractDays", "SubtractHours", "SubtractMinutes", "SubtractSeconds", 
            "SubtractMonths", "SubtractYears", "ConvertVariableValue", "GetVariableType", "MinutesDifference","Round", "Pow", "Abs", "UrlEncode", "Unique", "Match", "ToISODateString", "FromDateString" };

    /// <summary>
    /// This function is used to get conversion template for non dicission input variables.
    /// </summary>
    public string ConvertVariableValueTemplateForOthers
    {
      // Returns whatever template was last set; AddVariableConvertionCode reads it through this
      // property, so a replacement must keep the @VARIABLE_ID@ and @...@ tokens it expects to
      // substitute.
      get { return convertVariableValueTemplateForOthers; }
      // Assigning here changes the text inserted for every later same-type, non-numeric input
      // reference handled by this instance.
      set { convertVariableValueTemplateForOthers = value; }
    }

    /// <summary>
    /// This function is used to get conversion template for dicission (input rule) variables.
    /// </summary>
    public string ConvertVariableValueTemplateForInputVariable
    {
      // Used when a non-numeric input of a different type than the target is converted to its own
      // declared type, looked up by @INPUT_VARIABLE_ID@.
      get { return convertVariableValueTemplateForInputVariable; }
      // A replacement should keep both @VARIABLE_ID@ and @INPUT_VARIABLE_ID@, because
      // AddVariableConvertionCode replaces exactly those two tokens in this template.
      set { convertVariableValueTemplateForInputVariable = value; }
    }

    /// <summary>
    /// This function is used to get conversion template for variables to be converted to Decimal.
    /// </summary>
    public string ConvertVariableValueTemplateForDecimal
    {
      // Used for numeric inputs, and for string inputs feeding a numeric target, so the value
      // reaches the expression as Decimal.
      get { return convertVariableValueTemplateForDecimal; }
      // @TARGET_VARIABLE_NAME@ and @PROCESS_NAME@ in this template are filled in later by
      // FormatExpressionScript, not by AddVariableConvertionCode.
      set { convertVariableValueTemplateForDecimal = value; }
    }

    /// <summary>
    /// This function generates custom code for standard functions
    /// </summary>
    /// <param name="codeGenerator">C# code generator.</param>
    /// <returns>Returns an instance of <see cref="T:DalsaTix.Common.CodeGenerators.CSharpCodeGenerator"/> object.</returns>
    public static CSharpCodeGenerator GenerateCodeForFunctions(CSharpCodeGenerator codeGenerator)
    {
      // A null generator throws before any statement is emitted, so the output is never left
      // half-written by this method.
      ArgumentValidator.ValidateForNotNull("CodeGenerator", codeGenerator);
      // String Functions
      codeGenerator.AddCommentStatement(@"// STRING FUNCTIONS", IndentLevel.IndentThrice);
      // Left("abcdef", "3") converts the count to 3 and returns "abc"; a count longer than the
      // string makes Substring throw at run time.
      codeGenerator.AddCodeStatement(@"string Left(string main, dynamic place) 
                                            {
                                                place = ConvertToInteger(place, ""Left(string, dynamic)"", ""length"");
                                                string ret = main.Substring(0, place); 
                                                return ret; 
                                            }", IndentLevel.IndentThrice);
      // Takes the last characters: Right("abcdef", 2) gives Substring(4, 2), which is "ef".
      codeGenerator.AddCodeStatement(@"string Right(string main, dynamic place)
                                            {           
                                                place = ConvertToInteger(place, ""Right(string, dynamic)"", ""length"");
                                                string ret = main.Substring(main.Length - place, place); 
                                                return ret;
                                            }", IndentLevel.IndentThrice);
      // The text to find comes first and the searched string second; the result is the zero-based
      // index, or -1 when absent.
      codeGenerator.AddCodeStatement("int Find(string find, string Main) { int ret = Main.IndexOf(find); return ret; }", IndentLevel.IndentThrice);
      // Argument order matches Find: the searched-for text first, then the string to search.
      codeGenerator.AddCodeStatement("bool Contains(string find, string Main) { bool ret = Main.Contains(find); return ret; }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement("string LowerCase(string Main) { string ret = Main.ToLower(); return ret; }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement("string UpperCase(string Main) { string ret = Main.ToUpper(); return ret; }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement("int Length(string Main) { int ret = Main.Length; return ret; }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement("string LeftTrim(string Main) { string ret = Main.TrimStart(); return ret; }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement("string RightTrim(string Main) { string ret = Main.TrimEnd(); return ret; }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement("string Trim(string Main) { string ret = Main.Trim(); return ret; }", IndentLevel.IndentThrice);
      // The one-argument-count Mid takes a zero-based start and returns the rest: Mid("abcdef", 2)
      // gives "cdef".
      codeGenerator.AddCodeStatement(@"string Mid(string main, dynamic place) 
                                            {
                                                place = ConvertToInteger(place, ""Mid(string, dynamic)"", ""start"");

                                                string ret = main.Substring(place); 
                                                return ret; 
                                            }", IndentLevel.IndentThrice);
      // With a length, Mid("abcdef", 1, 3) gives "bcd"; start plus length past the end makes
      // Substring throw.
      codeGenerator.AddCodeStatement(@"string Mid(string main, dynamic place, dynamic length) 
                                             { 
                                                place = ConvertToInteger(place, ""Mid(string, dynamic, dynamic)"", ""start"");
                                                length = ConvertToInteger(length, ""Mid(string, dynamic, dynamic)"", ""length"");

                                                string ret = main.Substring(place, length); 
                                                return ret; 
                                            }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"string Replace(string main, string oldValue, string newValue) { string ret = main.Replace(oldValue,newValue); return ret; }", IndentLevel.IndentThrice);
      // PadLeft("7", 3, '0') gives "007"; a length shorter than the string leaves it unchanged.
      codeGenerator.AddCodeStatement(@"string PadLeft(string main, dynamic length, char pad) 
                                            {
                                                length = ConvertToInteger(length, ""PadLeft(string, dynamic, char)"", ""length"");
                                                string ret = main.PadLeft(length, pad); 
                                                return ret;
                                            }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"string PadRight(string main, dynamic length, char pad)
                                            {
                                                length = ConvertToInteger(length, ""PadRight(string, dynamic, char)"", ""length"");
                                                string ret = main.PadRight(length, pad);
                                                return ret;
                                            }", IndentLevel.IndentThrice);
      // Accepts any value through dynamic dispatch, so numbers and dates are turned into text with
      // their own ToString.
      codeGenerator.AddCodeStatement("string ToString(dynamic main) { string ret = main.ToString(); return ret; }", IndentLevel.IndentThrice);
      // Relies on HttpUtility being resolvable in the generated code; this generator does not add
      // a using for it in BeginNamespaces.
      codeGenerator.AddCodeStatement("string UrlEncode(string main) { string ret = HttpUtility.UrlEncode(main); return ret; }", IndentLevel.IndentThrice);

      codeGenerator.AddNewLine();

      // Math Functions
      codeGenerator.AddCommentStatement(@"// MATH FUNCTIONS", IndentLevel.IndentThrice);
      // A single Random instance is kept per generated object so repeated RandomBetween calls draw
      // from one sequence.
      codeGenerator.AddCodeStatement(@"private Random r = new Random();", IndentLevel.IndentThrice);

      // Bounds may be given in either order and are cast to int; the upper bound is exclusive, so
      // RandomBetween(10, 5) calls r.Next(5, 10) and yields 5 to 9.
      codeGenerator.AddCodeStatement(@"dynamic RandomBetween(dynamic min, dynamic max) 
                                            {                                                
                                                if (min > max) 
                                                { 
                                                    return r.Next((int)max, (int)min); 
                                                }
                                                else
                                                {
                                                    return r.Next((int)min, (int)max); 
                                                }
                                            }", IndentLevel.IndentThrice);
      // Midpoints go away from zero: 2.5 becomes 3 and -2.5 becomes -3; the result is cast to
      // decimal.
      codeGenerator.AddCodeStatement("dynamic RoundUp(dynamic main) { dynamic ret = (decimal)Math.Round(main, MidpointRounding.AwayFromZero); return ret; }", IndentLevel.IndentThrice);
      // Uses banker's rounding: 2.5 becomes 2 and 3.5 becomes 4, with the result cast to decimal.
      codeGenerator.AddCodeStatement("dynamic RoundDown(dynamic main) { dynamic ret = (decimal)Math.Round(main, MidpointRounding.ToEven); return ret; }", IndentLevel.IndentThrice);
      // Truncation drops the fraction toward zero, so -2.7 becomes -2 and 2.7 becomes 2.
      codeGenerator.AddCodeStatement("dynamic Integer(dynamic main) { dynamic ret = (decimal)Math.Truncate(main); return ret; }", IndentLevel.IndentThrice);
      // The overload of Math.Round is picked at run time from the dynamic argument types;
      // Round(2.345m, 2) gives 2.34 under the default to-even midpoint rule.
      codeGenerator.AddCodeStatement("dynamic Round(dynamic main, dynamic places) { dynamic ret = (decimal)Math.Round(main, places); return ret; }", IndentLevel.IndentThrice);
      // Both operands go through double with the invariant culture, so Pow(2, 10) yields 1024 as a
      // decimal.
      codeGenerator.AddCodeStatement("dynamic Pow(dynamic main, dynamic power) { dynamic ret = (decimal)Math.Pow(Convert.ToDouble(main, CultureInfo.InvariantCulture), Convert.ToDouble(power, CultureInfo.InvariantCulture)); return ret; }", IndentLevel.IndentThrice);
      // Unlike the other math helpers there is no decimal cast, so the result keeps the numeric
      // type of the input.
      codeGenerator.AddCodeStatement("dynamic Abs(dynamic main) { dynamic ret = Math.Abs(main); return ret; }", IndentLevel.IndentThrice);

      codeGenerator.AddNewLine();

      // Date -> Methods
      codeGenerator.AddCommentStatement(@"// DATE FUNCTIONS", IndentLevel.IndentThrice);
      // Each Add* date helper normalizes the date through ConvertToDate and the amount through
      // ConvertToDouble, so strings are accepted for both.
      codeGenerator.AddCodeStatement(@"dynamic AddDays(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = ConvertToDouble(interval); 
                    dynamic ret = main.AddDays(interval); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic AddHours(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = ConvertToDouble(interval); 
                    dynamic ret = main.AddHours(interval); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic AddMinutes(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = ConvertToDouble(interval); 
                    dynamic ret = main.AddMinutes(interval); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic AddSeconds(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = ConvertToDouble(interval); 
                    dynamic ret = main.AddSeconds(interval); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      // Months and years take whole numbers through Convert.ToInt32 with the invariant culture,
      // because DateTime.AddMonths and AddYears only accept int.
      codeGenerator.AddCodeStatement(@"dynamic AddMonths(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = Convert.ToInt32(interval, CultureInfo.InvariantCulture); 
                    dynamic ret = main.AddMonths(interval); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic AddYears(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = Convert.ToInt32(interval, CultureInfo.InvariantCulture); 
                    dynamic ret = main.AddYears(interval); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic Day(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = main.Day; 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic Hour(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = main.Hour; 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic Minute(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = main.Minute; 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic Second(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = main.Second; 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic Month(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = main.Month; 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic Year(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = main.Year; 
                    return ret; 
                }", IndentLevel.IndentThrice);
      // DayOfWeek counts Sunday as 0, so adding 1 makes Sunday 1 and Saturday 7.
      codeGenerator.AddCodeStatement(@"dynamic Weekday(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = (int)main.DayOfWeek + 1; 
                    return ret; 
                }", IndentLevel.IndentThrice);
      // Returns the enum name, which is the English day name regardless of culture.
      codeGenerator.AddCodeStatement(@"dynamic WeekdayName(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = main.DayOfWeek.ToString(); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic IsLeapYear(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    dynamic ret = DateTime.IsLeapYear(main.Year); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      // Includes the current time of day, unlike Yesterday and Tomorrow, which are based on
      // midnight of today.
      codeGenerator.AddCodeStatement(@"dynamic Now() 
                { 
                    dynamic ret = DateTime.Now;
                    return ret; 
                }", IndentLevel.IndentThrice);
      // Midnight of today minus one day through SubtractDays.
      codeGenerator.AddCodeStatement(@"dynamic Yesterday() 
                { 
                    dynamic ret = SubtractDays(DateTime.Today,1); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic Tomorrow() 
                { 
                    dynamic ret = DateTime.Today.AddDays(1); 
                    return ret; 
                }", IndentLevel.IndentThrice);
      // Always returns a non-negative whole number of days by subtracting the earlier date from
      // the later; 1 Jan 18:00 to 3 Jan 06:00 is 1.5 days, truncated to 1.
      codeGenerator.AddCodeStatement(@"dynamic DaysDifference(dynamic main, dynamic main2) 
                { 
                    main = ConvertToDate(main); 
                    main2 = ConvertToDate(main2);
                    if (main.CompareTo(main2) == 1) 
                    { 
                        return (int)(main.Subtract(main2)).TotalDays; 
                    } 
                    else 
                    { 
                        return (int)(main2.Subtract(main)).TotalDays; 
                    }; 
                }", IndentLevel.IndentThrice);
      // Uses a fixed English list indexed by Month - 1, so March maps to index 2 and "March"
      // independent of culture.
      codeGenerator.AddCodeStatement(@"dynamic MonthName(dynamic main) 
                { 
                    main = ConvertToDate(main); 
                    string[] str = { ""January"", ""February"", ""March"", ""April"", ""May"", ""June"", ""July"", ""August"", ""September"", ""October"", ""November"", ""December"" }; 
                    dynamic ret = str[main.Month-1] ; 
                    return ret; 
                }", IndentLevel.IndentThrice);
      // The converted count fills the days slot of the five-part TimeSpan constructor (days,
      // hours, minutes, seconds, milliseconds); the other Subtract* helpers use the next slots.
      codeGenerator.AddCodeStatement(@"dynamic SubtractDays(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = Convert.ToInt32(interval, CultureInfo.InvariantCulture); 
                    TimeSpan t = new TimeSpan(interval, 0, 0, 0, 0); 
                    return main.Subtract(t); 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic SubtractHours(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = Convert.ToInt32(interval, CultureInfo.InvariantCulture); 
                    TimeSpan t = new TimeSpan(0, interval, 0, 0, 0); 
                    return main.Subtract(t); 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic SubtractMinutes(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = Convert.ToInt32(interval, CultureInfo.InvariantCulture); 
                    TimeSpan t = new TimeSpan(0, 0, interval, 0, 0); 
                    return main.Subtract(t); 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic SubtractSeconds(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = Convert.ToInt32(interval, CultureInfo.InvariantCulture); 
                    TimeSpan t = new TimeSpan(0, 0, 0, interval, 0); 
                    return main.Subtract(t); 
                }", IndentLevel.IndentThrice);
      // Months and years are subtracted by adding the negated count, which lets AddMonths clamp
      // the day, such as 31 March minus 1 month giving 28 or 29 February.
      codeGenerator.AddCodeStatement(@"dynamic SubtractMonths(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = Convert.ToInt32(interval, CultureInfo.InvariantCulture); 
                    return main.AddMonths(-1 * interval); 
                }", IndentLevel.IndentThrice);
      codeGenerator.AddCodeStatement(@"dynamic SubtractYears(dynamic main, dynamic interval) 
                { 
                    main = ConvertToDate(main); 
                    interval = Convert.ToInt32(interval, CultureInfo.InvariantCulture); 
                    return main.AddYears(-1 * interval); 
                }", IndentLevel.IndentThrice);
      // Shared by every date helper. An invariant-culture parse is tried first and only a
      // FormatException retries with the current culture; the result's Kind is set to Local
      // without shifting the clock value.
      codeGenerator.AddCodeStatement(@"dynamic ConvertToDate(dynamic main) 
                { 
                  try
                  { 
                   main = Convert.ToDateTime(main, CultureInfo.InvariantCulture);
                  }
                  catch (FormatException)
                  {
                    main = Convert.ToDateTime(main, CultureInfo.CurrentCulture);
                  }
                  main = DateTime.SpecifyKind((DateTime)main, DateTimeKind.Local);
                  return main;
                }", IndentLevel.IndentThrice);
      // The culture used for numeric text follows Localizer.ShouldLocalize(); parse errors are not
      // caught here and reach the caller.
      codeGenerator.AddCodeStatement(@"dynamic ConvertToDouble(dynamic main) 
                { 
                    if (DalsaTix.Common.Localization.Localizer.ShouldLocalize())
                    {
                        main = Convert.ToDouble(main, CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        main = Convert.ToDouble(main, CultureInfo.InvariantCulture);
                    }
                  return main;
                }", IndentLevel.IndentThrice);
      // Only an OverflowException is turned into an ArgumentException naming the calling helper
      // and parameter; a FormatException propagates unchanged. A double 2.5 becomes 2 because
      // Convert.ToInt32 rounds to even.
      codeGenerator.AddCodeStatement(@"dynamic ConvertToInteger(dynamic main, string methodName, string parameterName)
                {
                    try
                    {
                        if (DalsaTix.Common.Localization.Localizer.ShouldLocalize())
                        {
                            main = Convert.ToInt32(main, CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            main = Convert.ToInt32(main, CultureInfo.InvariantCulture);
                        }
                    }
                    catch (OverflowException)
                    {
                        // Rethorwing the error to include the method name and parameter name
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, ""The best overloaded method match for '{0}' has some invalid arguments"", methodName);
                        throw new ArgumentException(errorMessage, parameterName);
                    }

                    return main;
                }", IndentLevel.IndentThrice);
      // Unlike DaysDifference this keeps the sign and the fraction: the first date minus the
      // second, in minutes.
      codeGenerator.AddCodeStatement(@"dynamic MinutesDifference(dynamic main, dynamic main2) 
                { 
                    main = ConvertToDate(main); 
                    main2 = ConvertToDate(main2);
                    return main.Subtract(main2).TotalMinutes;
                }", IndentLevel.IndentThrice);
      // Null or empty input is returned unchanged; otherwise the date is normalized, converted to
      // UTC and handed to DateHelper for formatting.
      codeGenerator.AddCodeStatement(@"dynamic ToISODateString(dynamic date) 
            { 
				if (string.IsNullOrEmpty(Convert.ToString(date, System.Globalization.CultureInfo.InvariantCulture)))
				{
					return date;
				}

                return DalsaTix.Common.Utilities.DateHelper.ConvertToISODateTimeFormat(
                        ConvertToDate(date).ToUniversalTime());
            }", IndentLevel.IndentThrice);
      // Null or empty input is returned as is; other values go to
      // DateHelper.ConvertValueToDateTimeFormat with false as its second argument.
      codeGenerator.AddCodeStatement(@"dynamic FromDateString(dynamic dateStr)
            { 
				if (string.IsNullOrEmpty(Convert.ToString(dateStr, System.Globalization.CultureInfo.InvariantCulture)))
				{
					return dateStr;
				}

                return DalsaTix.Common.Utilities.DateHelper.ConvertValueToDateTimeFormat(
                        dateStr,
                        false);
            }", IndentLevel.IndentThrice);

      codeGenerator.AddNewLine();

      // Document Set functions
      codeGenerator.AddCommentStatement(@"// DOCUMENT SET FUNCTIONS", IndentLevel.IndentThrice);

      // The document count is normalized to int so an out-of-range count produces the named
      // ArgumentException before the executor is called.
      codeGenerator.AddCodeStatement(@"bool Unique(dynamic field, string fieldOperator, dynamic value, dynamic numberOfDocuments) 
                                            {
                                                numberOfDocuments = ConvertToInteger(numberOfDocuments, ""Unique(dynamic, string, dynamic, dynamic)"", ""numberOfDocuments"");
                                                return DocumentSetRuleFunctionsExecutor.Unique(field, fieldOperator, value, numberOfDocuments);
                                            }", IndentLevel.IndentThrice);

      codeGenerator.AddNewLine();

      // Same conversion as Unique, then delegates to DocumentSetRuleFunctionsExecutor.Match.
      codeGenerator.AddCodeStatement(@"bool Match(dynamic field, string fieldOperator, dynamic value, dynamic numberOfDocuments) 
                                            {
                                                numberOfDocuments = ConvertToInteger(numberOfDocuments, ""Match(dynamic, string, dynamic, dynamic)"", ""numberOfDocuments"");
                                                return DocumentSetRuleFunctionsExecutor.Match(field, fieldOperator, value, numberOfDocuments);
                                            }", IndentLevel.IndentThrice);

      codeGenerator.AddNewLine();

      // Returns the same instance that was passed in, so the caller can keep appending to it.
      return codeGenerator;
    }

    #region Formatting script

    /// <summary>
    /// This method updates the rule text to be human-readalbe.
    /// </summary>
    /// <param name="script">UnFormatted script.</param>
    /// <param name="inputVariables">A collection containing variables referenced in the proces.</param>
    /// <param name="targetVariable">A value of a varaible to set from rule evaluation</param>
    /// <returns>Human-readalbe string.</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Intended")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "intended")]
    public string FormatExpressionScript(string script,
                                         AssemblyInputVariableCollection inputVariables,
                                         string targetVariable,
                                         string processName,
                                         string variableName,
                                         VariableType targetVariableType)
    {
      // Only inputVariables and targetVariable are validated; script, processName and variableName
      // are used as given.
      ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);
      ArgumentValidator.ValidateStringForNotNullOrEmpty("targetVariable", targetVariable);

      // All later steps work on the formatted rule text rather than the raw script.
      string retval = FormatRuleText(script, inputVariables, true);
      // Arithmetic operators decide whether conversion code is added at all.
      char[] scales = { '+', '-', '*', '/' };
      // IndexOfAny must be above 0, so an operator only at the first position, as in "-5", does
      // not trigger the rewrite, while "a+b" does.
      if (retval.IndexOfAny(scales) > 0)
      {
        // Any logical or comparison operator, including those inside ">=" or "<=", stops the
        // rewrite.
        if (Regex.IsMatch(retval, "(&&)") || Regex.IsMatch(retval, @"(\|\|)")
            || Regex.IsMatch(retval, "(>)")
            || Regex.IsMatch(retval, "(<)") || Regex.IsMatch(retval, "(!=)")
            || Regex.IsMatch(retval, "(==)"))
        {
          // This early return also skips the placeholder substitution below, so such scripts come
          // back exactly as formatted.
          return retval;
        }

        // Function calls are swapped for tokens first, so the conversion pass below only wraps
        // variable references outside function calls; references inside an argument list sit in
        // the dictionary and come back unchanged.
        var functions = FormatScriptForFunctionDeclaration(ref retval);

        foreach (AssemblyInputVariable inputVariable in inputVariables)
        {
          // Each input variable is tried in turn; variables the script does not reference leave it
          // unchanged.
          retval = AddVariableConvertionCode(retval, inputVariable, targetVariableType);
        }

        // Restores the original calls in place of their tokens after conversion is done.
        ReplaceFunctionGuids(functions, ref retval);

        // When no qualifying variable appears alongside RoundUp, each RoundUp( call gets a
        // (double) cast on its argument.
        if (!IsValidRoundUpScript(retval, inputVariables, targetVariable))
        {
          retval = UpdateRoundUpScript(retval);
        }
      }

      // Placeholder substitution comes last because the conversion templates inserted above carry
      // @PROCESS_NAME@, @TARGET_VARIABLE_ID@ and @TARGET_VARIABLE_NAME@.
      retval = retval.Replace(ProcessName, processName);
      retval = retval.Replace(TargetVariableId, targetVariable);
      retval = retval.Replace(TargetVariableName, variableName);

      return retval;
    }
    /// <summary>
    /// Appends the calculation body to the caller's generator: first one dynamic declaration per
    /// new target variable, then one guarded assignment per rule, and finally the return of
    /// outputVariables.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "intended")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "scriptToWrite", Justification = "to me removed later")]
    public CSharpCodeGenerator GenerateCodeForCalculationScript(RuleMetaDataCollection rulesMetaData,
                                                                       AssemblyInputVariableCollection inputVariables,
                                                                       string processName,
                                                                       VariableCollection allVariables,
                                                                       DalsaTix.Common.CodeGenerators.CSharpCodeGenerator parentCodeGenerator)
    {
      // Only the rule collection is checked; inputVariables is dereferenced on the next lines
      // without a check.
      ArgumentValidator.ValidateForNotNull("ruleData", rulesMetaData);
      // Statements are written into the parent's generator, so they land wherever the caller has
      // positioned it.
      this.CodeGenerator = parentCodeGenerator;

      RuleFormatter formatter = new RuleFormatter();

      // Seeded with input ids so targets that are also inputs get no second declaration.
      List<string> variableIds = inputVariables.Select(x => x.VarId).ToList();

      foreach (RuleMetaData ruleMetadata in rulesMetaData)
      {
        // Adding each id once prevents a duplicate local when several rules write the same target.
        if (!variableIds.Contains(ruleMetadata.TargetVariableIdentity.Id))
        {
          CodeGenerator.AddNewLine();
          variableIds.Add(ruleMetadata.TargetVariableIdentity.Id);

          string variableId = formatter.FormatVariableId(ruleMetadata.TargetVariableIdentity.Id, true);
          CodeGenerator.AddCodeStatement("dynamic " + variableId + " = null;", IndentLevel.IndentThrice);
        }
      }

      // Numbers the emitted locals so each rule gets a distinct name: outputVariable0,
      // outputVariable1 and so on.
      int i = 0;

      // Execution of script starts
      foreach (RuleMetaData ruleMetadata in rulesMetaData)
      {
        // Code for target variable
        if (ruleMetadata.TargetVariableIdentity is not null && allVariables is not null)
        {
          // Also rewrites the identity's DisplayName and Name in place, and the display name is
          // what the conversion templates show.
          VariableType variableType = UpdateTargetVariableAttributes(ruleMetadata.TargetVariableIdentity, allVariables);

          // The try and catch braces are emitted as separate statements, so any exception while
          // evaluating this rule is caught by the code emitted below.
          CodeGenerator.AddCodeStatement("try {", IndentLevel.IndentThrice);
          string excuteScript = FormatExpressionScript(ruleMetadata.Rule.Script, inputVariables, ruleMetadata.TargetVariableIdentity.Id, processName, ruleMetadata.TargetVariableIdentity.DisplayName, variableType);
          string variableId = formatter.FormatVariableId(ruleMetadata.TargetVariableIdentity.Id, true);
          CodeGenerator.AddCodeStatement(variableId + " = " + excuteScript + ";", IndentLevel.IndentThrice);

          CodeGenerator.AddNewLine();

          // i is incremented only for rules that emit code, keeping the numbering dense.
          var args = string.Concat("outputVariable", i++);
          CodeGenerator.AddCodeStatement(string.Concat("ExpressionNodeVariable ", args, " = new ExpressionNodeVariable();"), IndentLevel.IndentThrice);
          CodeGenerator.AddCodeStatement(string.Concat(args, ".VarId = @\"", ruleMetadata.TargetVariableIdentity.Id, "\";"), IndentLevel.IndentThrice);
          CodeGenerator.AddCodeStatement(string.Concat(args, ".VariableValue =", variableId, ";"), IndentLevel.IndentThrice);
          CodeGenerator.AddCodeStatement(string.Concat("outputVariables.Add(", args, ");"), IndentLevel.IndentThrice);

          CodeGenerator.AddCodeStatement("} catch (Exception ex) {", IndentLevel.IndentThrice);

          CodeGenerator.AddNewLine();
          // The rethrown exception is prefixed with the target id and a localized
          // evaluation-failure text, followed by the original message.
          CodeGenerator.AddCodeStatement("throw new Exception(\"" + ruleMetadata.TargetVariableIdentity.Id + ": \" + ErrorStrings.GetErrorString(ErrorCode.VariableEvaluationFailed) + ex.Message);", IndentLevel.IndentThrice);

          CodeGenerator.AddCodeStatement("}", IndentLevel.IndentThrice);
        }
      }
      // Emitted once after all rules, so the generated method returns every collected output
      // together.
      CodeGenerator.AddCodeStatement("return outputVariables;", IndentLevel.IndentThrice);

      return CodeGenerator;
    }

    /// <summary>
    /// Creates a generator when none exists, adds the usings the emitted code needs and opens the
    /// namespace; nothing here closes it.
    /// </summary>
    protected internal override void BeginNamespaces()
    {
      if (CodeGenerator is null)
      {
        CodeGenerator = new CSharpCodeGenerator();
      }
      CodeGenerator.AddUsingStatement("System");
      CodeGenerator.AddUsingStatement("System.Globalization");
      CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.ProcessAssembly");
      CodeGenerator.AddUsingStatement("DalsaTix.Core.Model.Variables");
      CodeGenerator.AddNewLine();
      CodeGenerator.StartNamespace("Agility.ProcessAssembly");
    }

    /// <summary>
    /// This function replaces a GUID with associated converstion code.
    /// </summary>
    /// <param name="script">Script to format.</param>
    /// <param name="inputVariable">An input variable to add conversion code for</param>
    /// <param name="targetVariableType">Type of the target variable</param>
    /// <returns>Converted script.</returns>
    private string AddVariableConvertionCode(string script, AssemblyInputVariable inputVariable, VariableType targetVariableType)
    {
      ArgumentValidator.ValidateStringForNotNullOrEmpty("script", script);
      ArgumentValidator.ValidateForNotNull("inputVariable", inputVariable);

      // References in the formatted script are located by the variable id followed by this fixed
      // suffix.
      string variableId = inputVariable.VarId + "3A1A040A6EDB4E268AA4A6B1A6F2ADB5";

      // The presence check ignores case, but the replacement below is case-sensitive and needs a
      // space on each side, so only " <id><suffix> " occurrences are rewritten.
      if (script.IndexOf(variableId, System.StringComparison.OrdinalIgnoreCase) > -1)
      {
        string converterScript = string.Empty;
        // Variables with no declared type are left in the script untouched.
        if (inputVariable.VarType != VariableType.NotSpecified)
        {
          // Numeric inputs skip the type comparison and always use the Decimal template at the
          // else branch.
          if (!VariableValidator.IsNumericType(inputVariable.VarType))
          {
            // For non-numeric inputs of the same type as the target, the Others template converts
            // to the target's type via @TARGET_VARIABLE_ID@.
            if (targetVariableType != inputVariable.VarType)
            {
              // A string input feeding a numeric target is converted to Decimal rather than to the
              // input's own type.
              if (VariableValidator.IsNumericType(targetVariableType) && (inputVariable.VarType == VariableType.String))
              {
                converterScript = ConvertVariableValueTemplateForDecimal.Replace(VariableId, variableId);
              }
              else
              {
                // Any other mismatch converts to the input's own type, such as a Date input used
                // in a String target.
                converterScript = ConvertVariableValueTemplateForInputVariable.Replace(VariableId, variableId).Replace(RuleInputVariableId, inputVariable.VarId);
              }
            }
            else
            {
              converterScript = ConvertVariableValueTemplateForOthers.Replace(VariableId, variableId);
            }
          }
          else
          {
            converterScript = ConvertVariableValueTemplateForDecimal.Replace(VariableId, variableId);
          }

          string space = " ";
          // The surrounding spaces are consumed by the replacement, so "a + <ref> + b" becomes "a
          // +runtimeInputVariables.ConvertVariableValue(...)+ b".
          script = script.Replace(space + variableId + space, converterScript);
        }
      }

      return script;
    }

    /// <summary>
    /// The word boundary keeps names such as MyRoundUp( from matching; "RoundUp(x)" becomes
    /// "RoundUp((double)x)".
    /// </summary>
    private string UpdateRoundUpScript(string script)
    {
      Regex pattern = new Regex(@"\bRoundUp\b\(");
      script = pattern.Replace(script, "RoundUp((double)");

      return script;
    }

    /// <summary>
    /// Returns true only when the script mentions RoundUp, in any case, and some input variable
    /// that fails the Equals check against targetVariable also has its id in the script; otherwise
    /// false.
    /// </summary>
    private bool IsValidRoundUpScript(string script, AssemblyInputVariableCollection inputVariables, string targetVariable)
    {
      if (script.IndexOf("RoundUp", System.StringComparison.OrdinalIgnoreCase) > -1)
      {
        foreach (AssemblyInputVariable variable in inputVariables)
        {
          if (!variable.Equals(targetVariable) && script.IndexOf(variable.VarId, System.StringComparison.OrdinalIgnoreCase) > -1)
          {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Copies the display name and name from the matching variable in allVariables and returns its
    /// type, or NotSpecified when no id matches.
    /// </summary>
    private VariableType UpdateTargetVariableAttributes(VariableIdentity targetVariable, VariableCollection allVariables)
    {
      VariableType targetVariableType = VariableType.NotSpecified;
      Variable sourceVariable = allVariables.Find(x => x.Identity.Id == targetVariable.Id);
      if (sourceVariable is not null)
      {
        targetVariable.DisplayName = sourceVariable.Identity.DisplayName;
        targetVariable.Name = sourceVariable.Identity.Name;
        targetVariableType = sourceVariable.VariableType;
      }

      // With no display name from either source the id is used, so error and conversion text never
      // shows an empty name.
      targetVariable.DisplayName = string.IsNullOrEmpty(targetVariable.DisplayName) ? targetVariable.Id : targetVariable.DisplayName;
      return targetVariableType;
    }

    /// <summary>
    /// Replaces each recognized function call with a 32-character uppercase hex token and returns a
    /// map from token to the call text, with whitespace between the name and the parenthesis
    /// removed.
    /// </summary>
    private Dictionary<string, string> FormatScriptForFunctionDeclaration(ref string formattedScript)
    {
      Dictionary<string, string> functions = new Dictionary<string, string>();

      // Names are processed in list order, so an inner call handled earlier leaves a token inside
      // a later outer call's stored text.
      foreach (string funcName in availableFunctions)
      {
        // The + repeats only the name's last letter, \s* allows spaces before the parenthesis, and
        // the lazy group ends at the first closing parenthesis.
        string pattern = @"{0}+\s*\((.*?)\)"; // function start
        pattern = string.Format(CultureInfo.InvariantCulture, pattern, funcName);
        Regex regex = new Regex(pattern);

        foreach (Match match in regex.Matches(formattedScript))
        {
          // String.Replace removes every copy of the matched text, so a repeated call is replaced
          // once and later identical matches are skipped, avoiding a duplicate dictionary key.
          if (formattedScript.Contains(match.Groups[0].Value))
          {
            // Format "N" gives 32 hex digits with no hyphens.
            string guid = Guid.NewGuid().ToString("N").ToUpperInvariant();

            formattedScript = formattedScript.Replace(match.Groups[0].Value, guid);
            // Splitting on the name and re-prefixing trimmed pieces normalizes spacing: "Length (
            // name )" splits into "" and " ( name )", which is rebuilt as "Length( name )".
            string[] parts = Regex.Split(match.Groups[0].Value, funcName);
            string paramParts = string.Empty;

            for (int i = 1; i < parts.Length; i++)
            {
              paramParts = paramParts + funcName + parts[i].Trim();
            }

            functions.Add(guid, paramParts);
          }
        }
      }

      return functions;
    }

    /// <summary>
    /// Puts the original call text back for each token. Restoring an outer call can reveal a token
    /// of an inner call, so passes repeat until every key has been found once.
    /// </summary>
    private void ReplaceFunctionGuids(Dictionary<string, string> functions, ref string formattedText)
    {
      List<string> remove = new List<string>();

      if (functions is not null && functions.Keys.Count > 0)
      {
        // Each pass records the keys it found; the loop ends when the recorded count reaches the
        // number of keys.
        while (remove.Count < functions.Keys.Count)
        {
          foreach (string key in functions.Keys)
          {
            if (formattedText.Contains(key))
            {
              // Replaces every copy of the token; the key is not found again in later passes, so
              // it is recorded only once.
              formattedText = formattedText.Replace(key, functions[key]);
              remove.Add(key);
            }
          }
        }
      }
    }

    #endregion
  }
}
