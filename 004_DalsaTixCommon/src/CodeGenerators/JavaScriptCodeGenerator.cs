using System;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;

namespace DalsaTix.Common.CodeGenerators
{
    /// <summary>
    /// The JavaScriptCodeGenerator class is used to generate JavaScript code.
    /// </summary>
    public class JavaScriptCodeGenerator

    {
        #region Private Members

        private StringBuilder template;

        private StringBuilder code;

        private StringBuilder variable;

        private StringBuilder item;

        private StringBuilder header;

        private StringBuilder initialization;

        private StringBuilder dotNetEvents;

        #endregion

        #region Private Constants

        private readonly string tabStop = "\t";

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new JavaScript code generator.
        /// </summary>
        public JavaScriptCodeGenerator()
        {
            template = new StringBuilder();
            variable = new StringBuilder();
            code = new StringBuilder();
            item = new StringBuilder();
            header = new StringBuilder();
            initialization = new StringBuilder();
            dotNetEvents = new StringBuilder();
        }

        /// <summary>
        /// Template js code for this particular component
        /// </summary>
        public string Template
        {
            get
            {
                return template.ToString();
            }
        }

        /// <summary>
        /// code generated.
        /// </summary>
        public string Variable
        {
            get
            {
                return variable.ToString();
            }
        }

        /// <summary>
        /// code generated.
        /// </summary>
        public string Code
        {
            get
            {
                return code.ToString();
            }
        }

        /// <summary>
        /// code generated for the page or form initialization
        /// </summary>
        public string Initialization
        {
            get
            {
                return initialization.ToString();
            }
        }

        /// <summary>
        /// code generated for  view elements.
        /// </summary>
        public string Item
        {
            get
            {
                return item.ToString();
            }
        }

        /// <summary>
        /// code generated for header files.
        /// </summary>
        public string Header
        {
            get
            {
                return header.ToString();
            }
        }

        /// <summary>
        /// code generated for the calls to .NET code.
        /// </summary>
        public string DotNetEvents
        {
            get
            {
                return dotNetEvents.ToString();
            }
        }

        /// <summary>
        /// Escape all special characters
        /// </summary>
        /// <param name="stringContent">String to update.</param>
        /// <returns>Updated javascript string</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "needed")]
        public static string EscapeJSSpecialCharacters(string stringContent)
        {
            // Null and empty come back unchanged.
            if (string.IsNullOrEmpty(stringContent))
            {
                return stringContent;
            }
            StringBuilder sb = new StringBuilder(stringContent);
            // Backslashes are doubled first so that the backslashes added for quotes below are not
            // doubled again; e.g. a\'b becomes a\\\'b.
            sb.Replace(@"\", @"\\");
            sb.Replace(@"'", @"\'");
            sb.Replace("\"", "\\\"");
            return sb.ToString();
        }

        /// <summary>
        /// Load a the Template from a text string
        /// </summary>
        /// <param name="text">Text to replace.</param>
        public void LoadFromTemplate(string text)
        {
            template.Clear();
            template.Append(text);
        }

        /// <summary>
        /// Add text to the template.
        /// </summary>
        /// <param name="text">Text to add to template.</param>
        public void AddToTemplate(string text)
        {
            // Entries are separated by a comma and newline, as needed for items in a JavaScript
            // object or array literal.
            if (template.Length > 0)
            {
                template.AppendLine(",");
            }
            template.Append(text);
        }

        /// <summary>
        /// Add text to the .NET event.
        /// </summary>
        /// <param name="text">Text to add to .Net</param>
        public void AddDotNetEvents(string text)
        {
            dotNetEvents.Append(text);
        }

        /// <summary>
        /// Append text to the template.
        /// </summary>
        /// <param name="text">Text to be added.</param>
        public void AppendToTemplate(string text)
        {
            // Does nothing while the template is empty; use AppendToTemplateUnconditionally to
            // write the first text.
            if (template.Length > 0)
            {
                 template.Append(text);
            }
        }

        /// <summary>
        /// Append text to the template.
        /// </summary>
        /// <param name="text">Text to be added.</param>
        public void AppendToTemplateUnconditionally(string text)
        {
            template.Append(text);
        }

        /// <summary>
        /// Add to variable with new line.
        /// </summary>
        /// <param name="text">Text to add</param>
        public void AddToVariable(string text)
        {
            // Each variable starts on its own line, with no newline after the last one.
            if (variable.Length > 0)
            {
                variable.AppendLine();
            }
            variable.Append(text);
        }

        /// <summary>
        /// Replace a given placeholder string with a new value
        /// within the Template.
        /// </summary>
        /// <param name="placeholder">placeholder to replace</param>
        /// <param name="value">value to replace with</param>
        public void ReplaceTemplatePlaceholder(string placeholder, string value)
        {
            template.Replace(placeholder, value);
        }

        /// <summary>
        /// Replace a given placeholder string with a new value
        /// within the CompleteCode.
        /// </summary>
        /// <param name="placeholder">Placeholder to replace.</param>
        /// <param name="value">Value to replace.</param>
        public void ReplaceCodePlaceholder(string placeholder, string value)
        {
            code.Replace(placeholder, value);
        }
      
        /// <summary>
        /// Replace the place holder in variables
        /// </summary>
        /// <param name="placeholder">Placeholder to update</param>
        /// <param name="value">Value to replace</param>
        public void ReplaceVariablePlaceholder(string placeholder, string value)
        {
            variable.Replace(placeholder, value);
        }

        /// <summary>
        /// Replace a given placeholder string with a new value
        /// within the completed Initialization.
        /// </summary>
        /// <param name="placeholder">Placeholder to replace.</param>
        /// <param name="value">Value to replace.</param>
        public void ReplaceInitializationPlaceholder(string placeholder, string value)
        {
            initialization.Replace(placeholder, value);
        }

        /// <summary>
        /// Replace the last occurance of the place holder
        /// </summary>
        /// <param name="placeholder">Place holder in the file to update.</param>
        /// <param name="value">New valueu</param>
        public void ReplaceCodeLastPlaceholder(string placeholder, string value)
        {
            // An empty value is rejected, so the placeholder can't be removed this way.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("value", value);

            // The search matches case, as StringBuilder.Replace below does.
            int startPlace = code.ToString().LastIndexOf(placeholder, StringComparison.Ordinal);

            if (startPlace > -1)
            {
                // Replaces from the last match to the end, so any later copies are replaced as
                // well, not just one.
                code.Replace(placeholder, value, startPlace, code.Length - startPlace);
            }
        }

        /// <summary>
        /// Add item to the expanded view
        /// </summary>
        /// <param name="text">Text to append</param>
        public void AppendToItem(string text)
        {
            // Items are joined with ", " and have no trailing separator.
            if (item.Length > 0)
            {
                item.Append(", ");
                item.Append(text);
            }
            else
            {
                item.Append(text);
            }
        }

        /// <summary>
        /// Append a line to the complete code.
        /// </summary>
        /// <param name="text">Text to be added.</param>
        public void AppendToCode(string text)
        {
            code.AppendLine(text);
        }


        /// <summary>
        /// Add code to the code area
        /// </summary>
        /// <param name="codeStatement">Code to add</param>
        /// <param name="indentLevel">Level for indents (by default that of a method, as in StartMethod)</param>
        public void AddCodeStatement(string codeStatement, IndentLevel indentLevel = IndentLevel.MethodLevel1)
        {
            ArgumentValidator.ValidateForNotNull("codeStatement", codeStatement);

            AppendLine(codeStatement, indentLevel);
        }


        /// <summary>
        /// Append a line to the initialize code segment
        /// </summary>
        /// <param name="text">Text to append.</param>
        public void AppendToInitialize(string text)
        {
            initialization.AppendLine(text);
        }

        /// <summary>
        /// Add code to the code area
        /// </summary>
        /// <param name="codeStatement">Code to add</param>
        /// <param name="indentLevel">Level for indents</param>
        public void AddInitializeStatement(string codeStatement, IndentLevel indentLevel = IndentLevel.MethodLevel1)
        {
            // Unlike AddCodeStatement, an empty statement is rejected here.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("codeStatement", codeStatement);

            AppendIntializationLine(codeStatement, indentLevel);
        }

        /// <summary>
        /// Add comments
        /// </summary>
        /// <param name="comment">comment regarding step</param>
        /// <param name="indentLevel">level of comment added to the numbering</param>
        public void AddInitializationCommentStatement(string comment, IndentLevel indentLevel = IndentLevel.MethodLevel1)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("comment", comment);
            if (!comment.StartsWith("//", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid AddCommentStatement");
            }
            AppendIntializationLine(comment, indentLevel);
        }

        /// <summary>
        /// Add new line to the initialize code block.
        /// </summary>
        public void AddNewLineToInitialize()
        {
            initialization.AppendLine();
        }

        /// <summary>
        /// Adds a comment line to the code
        /// </summary>
        /// <param name="comment">comment regarding step</param>
        /// <param name="indentLevel">level of comment added to the numbering</param>
        public void AddCommentStatement(string comment, IndentLevel indentLevel = IndentLevel.MethodLevel1)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("comment", comment);

            if (!comment.StartsWith("//", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid AddCommentStatement");
            }

            AppendLine(comment, indentLevel);
        }

        /// <summary>
        /// Start a method.
        /// </summary>
        /// <param name="methodSignature">method name with parameters</param>
        public void StartMethod(string methodSignature)
        {
            // JavaScript methods default to MethodLevel1, three tabs.
            StartMethod(methodSignature, IndentLevel.MethodLevel1);
        }

        /// <summary>
        /// Start a method.
        /// </summary>
        /// <param name="methodSignature">method name with parameters</param>
        /// <param name="indentLevel">level of the method added to the numbering</param>
        public void StartMethod(string methodSignature, IndentLevel indentLevel)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("methodSignature", methodSignature);
            if (!methodSignature.EndsWith(")", StringComparison.CurrentCulture))
            {
                throw new ArgumentException("Method signature contain ) character", "methodSignature");
            }

            AppendLine(methodSignature, indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// Ends a specific method with a semi-colon at the end.
        /// Usually this is used when ending a method
        /// that was created inside a specific object.
        /// </summary>
        /// <param name="methodName">name of the method to close</param>
        public void EndMethod(string methodName)
        {
            EndMethod(methodName, IndentLevel.MethodLevel1);
        }

        /// <summary>
        /// Ends a specific method with a semi-colon at the end.
        /// Usually this is used when ending a method
        /// that was created inside a specific object.
        /// </summary>
        /// <param name="methodName">Name of the method to close</param>
        /// <param name="indentLevel">Level for indents</param>
        public void EndMethod(string methodName, IndentLevel indentLevel)
        {
            // The "};" suits a function assigned to a variable or property; use EndMethodWithComma
            // for members inside an object literal.
            EndCodeBlock("method: " + methodName, indentLevel, ClosingBraceCharacter.BracketWithSemicolon);
            AddNewLine();
        }

        /// <summary>
        /// Ends a specific method with a comma at the end.
        /// Usually this is used when ending a method
        /// that was created inside a specific object.
        /// </summary>
        /// <param name="methodName">Name of the method to close</param>
        /// <param name="indentLevel">Level for indents</param>
        public void EndMethodWithComma(string methodName, IndentLevel indentLevel)
        {
            EndCodeBlock("method: " + methodName, indentLevel, ClosingBraceCharacter.BracketWithComma);
            AddNewLine();
        }

        /// <summary>
        /// Starts an if block
        /// </summary>
        /// <param name="ifCondition">contents of the if check</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void StartIf(string ifCondition, IndentLevel indentLevel)
        {
            AppendLine("if (" + ifCondition + ")", indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// Ends an if block
        /// </summary>
        /// <param name="ifCondition">this will be automatically included as part of the end
        /// block comment.</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void EndIf(string ifCondition, IndentLevel indentLevel)
        {
            EndCodeBlock("if: " + ifCondition, indentLevel, ClosingBraceCharacter.BracketOnly);
            AddNewLine();
        }

        /// <summary>
        /// Starts an else if block
        /// </summary>
        /// <param name="ifCondition">contents of the if check</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void StartElseIf(string ifCondition, IndentLevel indentLevel)
        {
            AppendLine("else if (" + ifCondition + ")", indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// Ends an else if block
        /// </summary>
        /// <param name="ifCondition">this will be automatically included as part of the end
        /// block comment.</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void EndElseIf(string ifCondition, IndentLevel indentLevel)
        {
            EndCodeBlock("else if: " + ifCondition, indentLevel, ClosingBraceCharacter.BracketOnly);
            AddNewLine();
        }

        /// <summary>
        /// Starts an else block
        /// </summary>
        /// <param name="indentLevel">spacing for the code</param>
        public void StartElse(IndentLevel indentLevel)
        {
            AppendLine("else", indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// Ends an else block
        /// </summary>
        /// <param name="indentLevel">spacing for the code</param>
        public void EndElse(IndentLevel indentLevel)
        {
            EndCodeBlock("else", indentLevel, ClosingBraceCharacter.BracketOnly);
            AddNewLine();
        }

        /// <summary>
        /// Starts an try block
        /// </summary>
        /// <param name="indentLevel">spacing for the code</param>
        public void StartTry(IndentLevel indentLevel)
        {
            AppendLine("try", indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// Ends an try block
        /// </summary>
        /// <param name="comment">Comment for end block</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void EndTry(string comment, IndentLevel indentLevel)
        {
            EndCodeBlock(comment, indentLevel, ClosingBraceCharacter.BracketOnly);
            AddNewLine();
        }

        /// <summary>
        /// Starts an catch block
        /// </summary>
        /// <param name="error">Error for this catch</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void StartCatch(string error, IndentLevel indentLevel)
        {
            AppendLine("catch (" + error + ")", indentLevel);
            StartCodeBlock(indentLevel);
        }


        /// <summary>
        /// Ends an catch block
        /// </summary>
        /// <param name="comment">Comment for End catch block</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void EndCatch(string comment, IndentLevel indentLevel)
        {
            EndCodeBlock(comment, indentLevel, ClosingBraceCharacter.BracketOnly);
            AddNewLine();
        }

        /// <summary>
        /// Append a lönge to the code.
        /// </summary>
        /// <param name="text">Text to be added.</param>
        public void Append(string text)
        {
            code.Append(text);
        }

        /// <summary>
        /// Add new line to code block.
        /// </summary>
        public void AddNewLine()
        {
            code.AppendLine();
        }

        #endregion

        #region Private Methods


        private void StartCodeBlock(IndentLevel indentLevel)
        {
            AppendLine("{", indentLevel);
        }

        private void EndCodeBlock(string comment, IndentLevel indentLevel, ClosingBraceCharacter closingBraceCharacter = ClosingBraceCharacter.BracketOnly)
        {
            string closingBrace = "}";
            if (closingBraceCharacter == ClosingBraceCharacter.BracketWithSemicolon)
            {
                closingBrace = "};";
            }
            else if (closingBraceCharacter == ClosingBraceCharacter.BracketWithComma)
            {
                closingBrace = "},";
            }
            // A line comment follows the brace, so nothing else can go on that line.
            AppendLine(closingBrace + " // " + comment, indentLevel);
        }

        private void AppendLine(string lineToAdd, IndentLevel indentLevel)
        {
            code.Append(GetIndentsForLevel(indentLevel));
            code.AppendLine(lineToAdd);
        }

        private void AppendIntializationLine(string lineToAdd, IndentLevel indentLevel)
        {
            initialization.Append(GetIndentsForLevel(indentLevel));
            initialization.AppendLine(lineToAdd);
        }

        /// <summary>
        /// Same mapping as the C# generator: one tab per level, none for GlobalLevel or an unlisted
        /// value.
        /// </summary>
        private string GetIndentsForLevel(IndentLevel indentLevel)
        {
            string indent = string.Empty;
            switch (indentLevel)
            {
                case IndentLevel.GlobalLevel:
                    indent = string.Empty;
                    break;
                case IndentLevel.NamespaceLevel:
                    indent = tabStop;
                    break;
                case IndentLevel.ClassLevel:
                    indent = tabStop + tabStop;
                    break;
                case IndentLevel.MethodLevel1:
                    indent = tabStop + tabStop + tabStop;
                    break;
                case IndentLevel.MethodLevel2:
                    indent = tabStop + tabStop + tabStop + tabStop;
                    break;
                case IndentLevel.MethodLevel3:
                    indent = tabStop + tabStop + tabStop + tabStop + tabStop;
                    break;
                case IndentLevel.MethodLevel4:
                    indent = tabStop + tabStop + tabStop + tabStop + tabStop + tabStop;
                    break;
                case IndentLevel.MethodLevel5:
                    indent = tabStop + tabStop + tabStop + tabStop + tabStop + tabStop + tabStop;
                    break;
            }

            return indent;
        }

        #endregion
    }
}
