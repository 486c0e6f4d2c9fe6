using System;
using System.Text;
using DalsaTix.Common;
using System.Net.Mail;
using DalsaTix.Core.Model;

using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Documents;
using Agility.Sdk.Model.Document;
using DalsaTix.Integration.Model;
using DalsaTix.Integration.Common;

namespace DalsaTix.Core.Upgrade
{
    /// <summary>
    /// Target Integration AddIn contains the methods for the processing of Integration Site Target
    /// </summary>
    public class Target
    {
        private static readonly System.Text.RegularExpressions.Regex TableReference = new System.Text.RegularExpressions.Regex(
            @"\b(FROM|JOIN)\s+(\[?[A-Za-z_][\w]*\]?(?:\.\[?[A-Za-z_][\w]*\]?)*)(\s+(?:AS\s+)?(?!(?:WHERE|ON|INNER|LEFT|RIGHT|FULL|CROSS|OUTER|JOIN|GROUP|ORDER|HAVING|UNION|WITH)\b)[A-Za-z_]\w*)?(?!\s*WITH\s*\()",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        /// <summary>
        /// Upgrades the XML of targets exported by an older version: each GeneratedSql statement that is a
        /// SELECT gets the WITH (NOLOCK) hint on every table it reads (after the table's alias, if any),
        /// so that target queries read without taking shared locks, as the current designer writes them.
        /// </summary>
        /// <param name="targetsXml">The exported targets XML.</param>
        /// <returns>The upgraded targets XML.</returns>
        public string Import(string targetsXml)
        {
            if (string.IsNullOrEmpty(targetsXml))
            {
                return targetsXml;
            }

            var document = new System.Xml.XmlDocument();
            document.LoadXml(targetsXml);
            foreach (System.Xml.XmlNode node in document.GetElementsByTagName("GeneratedSql"))
            {
                string sql = node.InnerText;
                if (sql.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase) && sql.IndexOf("WITH (NOLOCK)", StringComparison.OrdinalIgnoreCase) == -1)
                {
                    node.InnerXml = this.XmlEncode(TableReference.Replace(sql, match => match.Value + " WITH (NOLOCK)"));
                }
            }

            return document.OuterXml;
        }

        /// <summary>
        /// Encode given XML String
        /// </summary>
        private string XmlEncode(string value)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(value);
            // The ampersand is replaced first. If it came later, it would also re-escape the "&"
            // inside the entities added before it, turning "<" into "&amp;lt;". Apostrophes are
            // not escaped. A null value gives an empty string, because StringBuilder.Append
            // ignores null.
            return sb.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").ToString();
        }
    }
}
