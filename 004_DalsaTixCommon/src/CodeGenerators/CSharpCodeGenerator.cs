using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Globalization;
using System.IO;
using System.Text;
using Agility.Common.Validation;
using Microsoft.CSharp;

namespace DalsaTix.Common.CodeGenerators
{
    /// <summary>
    /// The CSharpCodeGenerator class is used to 
    /// generate the C#
    /// </summary>
    public partial class CSharpCodeGenerator
    {
        private StringBuilder code;

        private readonly string placeHolderChar = "@";
        private readonly string tabStop = "\t";
        /// <summary>
        /// Holds the C# literal "\n" with its quotes, so it is pasted into generated code as a
        /// string expression.
        /// </summary>
        private readonly string newLine = "\"\\n\"";

        /// <summary>
        /// A composite format string; the "{0}" is filled with the action name in CatchBlock. The
        /// error text is formatted by ErrorStrings, which gives it unfilled where its placeholders
        /// ask for more values, so the event's own error is thrown.
        /// </summary>
        private readonly string errorMessage = "throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateException" +
                                                  "(ex, customMessage + ErrorStrings.GetErrorString(ErrorCode.DataTypeConversionErrorMessage," +
                                                   "\"{0}\"));";

        #region Public Methods

        /// <summary>
        /// Creates a new code generator.
        /// </summary>
        public CSharpCodeGenerator()
        {
            code = new StringBuilder();
        }
        /// <summary>
        ///  Creates new code generator
        /// </summary>
        /// <param name="existingCode">Existing code generator</param>
        public CSharpCodeGenerator(StringBuilder existingCode)
        {
            // Shares the caller's builder instead of copying it, so writes from either side appear
            // in both.
            this.code = existingCode;
        }

        /// <summary>
        ///  Creates new code generator
        /// </summary>
        /// <param name="existingCode">Existing code generator</param>
        public CSharpCodeGenerator(CSharpCodeGenerator existingCode)
        {
            ArgumentValidator.ValidateForNotNull("existingCode", existingCode);
            // Shares the other generator's buffer; both generators then append to the same text.
            this.code = existingCode.code;
        }

        /// <summary>
        /// Gets Code
        /// </summary>
        public StringBuilder Code
        {
            get
            {
                return this.code;
            }
        }

        /// <summary>
        /// Update place holder
        /// </summary>
        /// <param name="placeholder">Placeholder to update</param>
        /// <param name="value">new value</param>
        public void UpdatePlaceholder(string placeholder, string value)
        {
            // Replaces every "@name@" occurrence in the whole buffer.
            code.Replace(FormatPlaceholder(placeholder), value);
        }

        /// <summary>
        /// Add place holder
        /// </summary>
        /// <param name="placeholder">Placeholder to update</param>
        public void AddPlaceholder(string placeholder)
        {
            code.Append(FormatPlaceholder(placeholder));
        }

        /// <summary>
        /// Replace Placeholder
        /// </summary>
        /// <param name="placeholder">Placeholder to update</param>
        /// <param name="codeStatement">new value</param>
        public void ReplacePlaceholder(string placeholder, CSharpCodeGenerator codeStatement)
        {
            ArgumentValidator.ValidateForNotNull("cscode", codeStatement);
            this.ReplacePlaceholder(placeholder, codeStatement.Code.ToString());
        }

        /// <summary>
        /// Replace Placeholder
        /// </summary>
        /// <param name="placeholder">Placeholder to update</param>
        /// <param name="value">new value</param>
        public void ReplacePlaceholder(string placeholder, string value)
        {
            // Unlike UpdatePlaceholder, the placeholder is matched as given, without the "@"
            // markers.
            code.Replace(placeholder, value);
        }


        /// <summary>
        /// Add new line to code block.
        /// </summary>
        public void AddNewLine()
        {
            code.AppendLine();
        }

        /// <summary>
        /// Append line to code block
        /// </summary>
        /// <param name="text">new line code</param>
        public void Append(string text)
        {
            code.Append(text);
        }


        /// <summary>
        /// Add code Statement
        /// </summary>
        /// <param name="codeStatement">Code to append</param>
        /// <param name="indentLevel">indent to use</param>
        public void AddCodeStatement(string codeStatement, IndentLevel indentLevel)
        {
            ArgumentValidator.ValidateForNotNull("codeStatement", codeStatement);
            // Only statements ending in ';', '{' or '}' are accepted; use AddCodeStatement2 for
            // anything else.
            if (
                !codeStatement.EndsWith(";", StringComparison.CurrentCulture) &&
                !codeStatement.EndsWith("{", StringComparison.CurrentCulture) &&
                !codeStatement.EndsWith("}", StringComparison.CurrentCulture))
            {
                throw new ArgumentException("Code should not contain ';','{',or'}' characters.",
                                            "codeStatement");
            }

            AppendLine(codeStatement, indentLevel);
        }

        /// <summary>
        /// End a namespace and close the code
        /// block for it.
        /// </summary>
        /// <param name="namespaceName">Name of the namespace are closing.</param>
        public void EndNamespace(string namespaceName)
        {
            EndCodeBlock("namespace: " + namespaceName, IndentLevel.GlobalLevel);
            AddNewLine();
        }

        /// <summary>
        /// Adds an attribute to a class, property,
        /// or method.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        public void AddAttribute(string attributeName)
        {
            string attribute = "[" + attributeName + "]";
            AppendLine(attribute, IndentLevel.NamespaceLevel);
        }

        /// <summary>
        /// Starts a new class
        /// </summary>
        /// <param name="classSignature">visibility, inheritance, child</param>
        public void StartClass(string classSignature)
        {
            AppendLine(classSignature, IndentLevel.NamespaceLevel);
            StartCodeBlock(IndentLevel.NamespaceLevel);
        }

        /// <summary>
        /// Ends the current class
        /// </summary>
        /// <param name="className">Name of the class.</param>
        public void EndClass(string className)
        {
            EndCodeBlock("class: " + className, IndentLevel.NamespaceLevel);
            AddNewLine();
        }

        /// <summary>
        /// Adds a comment line to the code
        /// </summary>
        /// <param name="commentStatement">
        /// Comment to add to the code... it will add //, just provide the
        /// comment
        /// </param>
        /// <param name="indentLevel">Set of indents to use on this comment.</param>
        public void AddCommentStatement(string commentStatement, IndentLevel indentLevel)
        {
            ArgumentValidator.ValidateForNotNull("commentStatement", commentStatement);
            // The comment must already start with "//"; it is not added here.
            if (!commentStatement.StartsWith("//", StringComparison.CurrentCulture))
            {
                throw new ArgumentException("comment should not start with //", "commentStatement");
            }

            AppendLine(commentStatement, indentLevel);
        }
        #endregion

        /// <summary>
        /// Add using statement
        /// </summary>
        /// <param name="namespaceName">Namespace</param>
        public void AddUsingStatement(string namespaceName)
        {
            AppendLine("using " + namespaceName + ";", IndentLevel.GlobalLevel);
        }

        /// <summary>
        /// Start a method.
        /// </summary>
        /// <param name="methodSignature">method name with parameters</param>
        public void StartMethod(string methodSignature)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("methodSignature", methodSignature);
            // The signature must end with ')' so that the brace opened on the next line follows a
            // parameter list.
            if (!methodSignature.EndsWith(")", StringComparison.CurrentCulture))
            {
                throw new ArgumentException("Method signature contain ) character", "methodSignature");
            }

            AppendLine(methodSignature, IndentLevel.ClassLevel);
            StartCodeBlock(IndentLevel.ClassLevel);
        }

        /// <summary>
        /// Ends a specific method
        /// </summary>
        /// <param name="methodName">name of the method to close.</param>
        public void EndMethod(string methodName)
        {
            EndCodeBlock("method: " + methodName, IndentLevel.ClassLevel);
            AddNewLine();
        }

        /// <summary>
        /// Starts a for, foreach, or while loop.
        /// </summary>
        /// <param name="loopType">specifies the type of loop to beginning</param>
        /// <param name="loopCondition">conditional logic to create the type of loop</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void StartLoop(LoopType loopType, string loopCondition, IndentLevel indentLevel)
        {
            string loop = string.Empty;
            if (loopType == LoopType.For)
            {
                loop = "for";
            }
            else if (loopType == LoopType.While)
            {
                loop = "while";
            }
            else if (loopType == LoopType.ForEach)
            {
                loop = "foreach";
            }

            // An unknown loop type leaves the keyword empty, giving a line that starts with " (".
            AppendLine(loop + " (" + loopCondition + ")", indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// Ends a code block created by a loop.
        /// </summary>
        /// <param name="loopCondition">this is used in the comment generated, it should
        /// be the same as it was on the begining of the loop.</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void EndLoop(string loopCondition, IndentLevel indentLevel)
        {
            EndCodeBlock("loop: " + loopCondition, indentLevel);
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
            EndCodeBlock("if: " + ifCondition, indentLevel);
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
            EndCodeBlock("else if: " + ifCondition, indentLevel);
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
            EndCodeBlock("else", indentLevel);
            AddNewLine();
        }

        /// <summary>
        /// Starts a namespace declaration.
        /// </summary>
        /// <param name="namespaceName">Name to use for the namespace.</param>
        public void StartNamespace(string namespaceName)
        {
            AppendLine("namespace " + namespaceName, IndentLevel.GlobalLevel);
            StartCodeBlock(IndentLevel.GlobalLevel);
        }

        /// <summary>
        ///  Starts try block
        /// </summary>
        /// <param name="indentLevel">spacing for the code</param>
        public void TryBlock(IndentLevel indentLevel)
        {
            AppendLine("try", indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// This code block will catch any exceptions and log it
        /// To the database.
        /// </summary>
        /// <param name="actionName">Name of the action for which we are logging exceptions</param>
        /// <param name="indentLevel">spacing for the code</param>
        public void CatchBlock(string actionName, IndentLevel indentLevel)
        {
            // Closes the try block opened by TryBlock; the matching TryBlock must have been called
            // first.
            EndCodeBlock("end try block", indentLevel);
            AppendLine("catch(Exception ex)", indentLevel);

            StartCodeBlock(indentLevel);
            AppendLine("string customMessage = ex.Message + " + newLine + ";", indentLevel);
            // The first format fills {0} with the action name; the second pass works on that
            // result, so braces in the action name go through string.Format again.
            string temp = string.Format(CultureInfo.InvariantCulture, errorMessage, actionName);
            // Lines inside the catch use the same indent as the catch itself.
            AppendLine(string.Format(CultureInfo.InvariantCulture, temp, actionName), indentLevel);

            EndCodeBlock("end try block", indentLevel);
        }

        /// <summary>
        /// This code block will catch any exceptions and log it
        /// To the database.
        /// </summary>
        /// <param name="indentLevel">spacing for the code</param>
        public void CatchBlock(IndentLevel indentLevel)
        {
            EndCodeBlock("end try block", indentLevel);
            AppendLine("catch(Exception ex)", indentLevel);

            StartCodeBlock(indentLevel);

            AppendLine("string message = string.Empty;", indentLevel);

            // The inner exception's message is added to the rethrown message when there is one.
            this.StartIf("ex.InnerException != null", indentLevel);
            AppendLine("message = ex.InnerException.Message;", indentLevel);
            this.EndIf("ex.InnerException != null", indentLevel);

            AppendLine("throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateException(ex, ex.Message+ \" \" + message);", indentLevel);

            EndCodeBlock("end try block", indentLevel);
        }

        /// <summary>
        /// Adding code statement with out ( ';' )
        /// </summary>
        /// <param name="codeStatement">Code to append</param>
        /// <param name="indentLevel">Indent level</param>
        public void AddCodeStatement2(string codeStatement, IndentLevel indentLevel)
        {
            ArgumentValidator.ValidateForNotNull("codeStatement", codeStatement);
            AppendLine(codeStatement, indentLevel);
        }

        /// <summary>
        /// Adding start switch statement
        /// </summary>
        /// <param name="condition">Condition</param>
        /// <param name="indentLevel">Level for indents</param>
        public void StartSwitch(string condition, IndentLevel indentLevel)
        {
            AppendLine("switch(" + condition + ")", indentLevel);
            StartCodeBlock(indentLevel);
            AddNewLine();
        }

        /// <summary>
        /// End the switch block end
        /// </summary>
        /// <param name="condition">End te case statements</param>
        /// <param name="indentLevel">Indent level</param>
        public void EndSwitch(string condition, IndentLevel indentLevel)
        {
            EndCodeBlock("switch: " + condition, indentLevel);
            AddNewLine();
        }

        /// <summary>
        /// Adding start of case statement
        /// </summary>
        /// <param name="caseStatement">What case</param>
        /// <param name="defaultCase">Value default</param>
        /// <param name="indentLevel">Level for intents</param>
        public void StartCase(string caseStatement, bool defaultCase, IndentLevel indentLevel)
        {
            if (!defaultCase)
            {
                AppendLine("case " + caseStatement + ":", indentLevel);
            }
            else
            {
                AppendLine("default: ", indentLevel);
            }
            AddNewLine();
            // The brace opened here is closed by EndCase, so each case gets its own scope.
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// Add end of the case statement
        /// </summary>
        /// <param name="caseStatement">Why the case end</param>
        /// <param name="addBreak">Add a break to the statement</param>
        /// <param name="indentLevel">Level for intent</param>
        public void EndCase(string caseStatement, bool addBreak, IndentLevel indentLevel)
        {
            AddNewLine();
            if (addBreak)
            {
                // The leading space puts "break;" one character further in than the other lines.
                AppendLine(" break;", indentLevel);
            }
            AddNewLine();
            EndCodeBlock("case: " + caseStatement, indentLevel);
            AddNewLine();
        }

        /// <summary>
        /// Add comments
        /// </summary>
        /// <param name="commentTag">Comment mark</param>
        /// <param name="comment">Comment to add</param>
        /// <param name="indentLevel">Indent</param>
        public void CommentBlock(string commentTag, string comment, IndentLevel indentLevel)
        {
            AppendLine("//" + commentTag + " " + comment, indentLevel);
        }

        /// <summary>
        /// End the try block
        /// </summary>
        /// <param name="exceptionType">Exception type</param>
        /// <param name="indentLevel">Level for indent</param>
        public void EndTryBlock(string exceptionType, IndentLevel indentLevel)
        {
            EndCodeBlock("end try block", indentLevel);
            // Closes the open try and opens the catch; the caller must close it with
            // EndCatchBlock.
            AppendLine("catch(" + exceptionType + ")", indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// End the catch block
        /// </summary>
        /// <param name="comment">Comment for end block</param>
        /// <param name="indentLevel">Level for indents</param>
        public void EndCatchBlock(string comment, IndentLevel indentLevel)
        {
            EndCodeBlock(comment, indentLevel);
        }

        /// <summary>
        /// Adding start finally block
        /// </summary>
        /// <param name="indentLevel">level for start of level</param>
        public void StartFinallyBlock(IndentLevel indentLevel)
        {
            AppendLine("finally", indentLevel);
            StartCodeBlock(indentLevel);
        }

        /// <summary>
        /// End the finally block
        /// </summary>
        /// <param name="indentLevel">Level for intent</param>
        public void EndFinallyBlock(IndentLevel indentLevel)
        {
            EndCodeBlock("End of finally block", indentLevel);
            AddNewLine();
        }

        /// <summary>
        /// Replaces the special characters with escaped characters
        /// </summary>
        /// <param name="inputText">Input Text</param>
        /// <returns>Returns formatted input text</returns>
        public string FormatInputText(string inputText)
        {
            string encodeString = string.Empty;
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                using (TextWriter writer = new StringWriter())
                {
                    // CodeDOM writes the string as a quoted C# literal with escapes, so the result
                    // includes the surrounding quotes; e.g. a"b becomes "a\"b".
                    provider.GenerateCodeFromExpression(new CodePrimitiveExpression(inputText), writer, null);
                    encodeString = writer.ToString();
                }
            }

            return encodeString;
        }
    }
}
