/*
 * Private helpers write indented lines into the shared code buffer that the public builder methods
 * fill. AppendLine puts the tab string for the chosen indent level in front of the text and adds a
 * line ending. StartCodeBlock and EndCodeBlock use it to write an opening brace, or a closing
 * brace followed by a block comment. FormatPlaceholder wraps a name in the placeholder character
 * on both sides, the form that UpdatePlaceholder searches for and AddPlaceholder writes.
 */
namespace DalsaTix.Common.CodeGenerators
{
    /// <summary>
    /// Private helpers of the C# code generator.
    /// </summary>
    public partial class CSharpCodeGenerator
    {
        #region Private Methods

        private void AppendLine(string lineToAdd, IndentLevel indentLevel)
        {
            code.Append(GetIndentsForLevel(indentLevel));
            code.AppendLine(lineToAdd);
        }

        /// <summary>
        /// Each level adds one tab: GlobalLevel gives none, ClassLevel two and MethodLevel5 seven,
        /// and a value outside these cases also gets no indent.
        /// </summary>
        private string GetIndentsForLevel(IndentLevel indentLevel)
        {
            string indent = string.Empty;
            switch(indentLevel)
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


        private string FormatPlaceholder(string placeHolder)
        {
            // With "@" as the placeholder character, "Name" becomes "@Name@".
            return placeHolderChar + placeHolder + placeHolderChar;
        }

        private void StartCodeBlock(IndentLevel indentLevel)
        {
            AppendLine("{", indentLevel);
        }

        private void EndCodeBlock(string comment, IndentLevel indentLevel)
        {
            AppendLine("} /* " + comment + " */", indentLevel);
        }
        #endregion
    }
}
