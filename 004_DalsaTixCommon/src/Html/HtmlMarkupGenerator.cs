/*
 * Builds HTML text in one StringBuilder buffer: callers either load a template and then swap
 * placeholders or strip lines, or compose markup line by line with tab indentation. Every method
 * edits the same buffer in place, and Markup reads its current text.
 */
namespace DalsaTix.Common.Html
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    public class HtmlMarkupGenerator
    {
        private const string TabStop = "\t";

        private StringBuilder markup;

        public HtmlMarkupGenerator()
        {
            this.markup = new StringBuilder();
        }

        /// <summary>
        /// Uses the caller's builder itself, so edits show up in it, and a null argument makes
        /// later calls fail.
        /// </summary>
        public HtmlMarkupGenerator(StringBuilder htmlCode)
        {
            this.markup = htmlCode;
        }

        public string Markup
        {
            get
            {
                return this.markup.ToString();
            }
        }

        public void LoadFromTemplate(string template)
        {
            this.markup.Clear();
            this.markup.Append(template);
        }

        public void ReplacePlaceholder(string placeholder, string value)
        {
            // Replaces every occurrence, not only the first.
            this.markup.Replace(placeholder, value);
        }

        public void RemoveFileNameScript(string name)
        {
            if (this.markup != null)
            {
                StringBuilder formatedMarkup = new StringBuilder();
                // Each match is one line including its line break; text after the last line break
                // is not matched and so is not copied back.
                Regex regex = new Regex(@"(.*)\r?\n");
                foreach (Match match in regex.Matches(this.markup.ToString()))
                {
                    // A line containing name anywhere is dropped; an empty name is contained in
                    // every line, so all lines are removed.
                    if (!match.Groups[0].Value.Contains(name))
                    {
                        formatedMarkup.Append(match.Groups[0].Value);
                    }
                }
                this.markup.Clear();
                this.markup.Append(formatedMarkup.ToString());
            }
        }

        public void AddNewLine()
        {
            this.markup.AppendLine();
        }

        public void AddHtmlLine(string htmlLine, IndentLevel indentLevel)
        {
            this.AppendLine(htmlLine, indentLevel);
        }

        public void Append(string text)
        {
            this.markup.Append(text);
        }

        public void AppendFormat(string format, params object[] args)
        {
            // Invariant culture keeps numbers stable, so {0} with 1.5 always writes 1.5, never
            // 1,5.
            IFormatProvider provider = CultureInfo.InvariantCulture;
            this.markup.AppendFormat(provider, format, args);
        }

        private void AppendLine(string lineToAdd, IndentLevel indentLevel)
        {
            this.markup.Append(this.GetIndentsForLevel(indentLevel));
            this.markup.AppendLine(lineToAdd);
        }

        private string GetIndentsForLevel(IndentLevel indentLevel)
        {
            string indents = string.Empty;
            // Level1 adds no tab, Level2 adds one and Level3 adds two; any other value falls
            // through with no indentation.
            switch (indentLevel)
            {
                case IndentLevel.Level1:
                    indents = string.Empty;
                    break;

                case IndentLevel.Level2:
                    indents = TabStop;
                    break;

                case IndentLevel.Level3:
                    indents = TabStop + TabStop;
                    break;
            }

            return indents;
        }
    }
}
