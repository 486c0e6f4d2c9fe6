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
