/*
 * Models the always-valid and manual-confirmation flags of one table column. It reads them from
 * the colvalid and confirm children of a field element whose colname matches the column, and it
 * produces those elements again for writing.
 */
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    [DebuggerDisplay("{Name}, AlwaysValid = {AlwaysValid}, ManualConfirmationRequired={ManualConfirmationRequired}")]
    internal class TableFieldColumn
    {
        public TableFieldColumn(XElement fieldElement, string columnName)
        {
            this.Name = columnName;
            // Column name matching is exact and case-sensitive, and each colvalid or confirm entry
            // is expected to have a colname child.
            this.AlwaysValid = fieldElement.Elements("colvalid")
                .FirstOrDefault(x => x.Element("colname").Value == columnName) != null;
            this.ManualConfirmationRequired = fieldElement.Elements("confirm")
                .FirstOrDefault(x => x.Element("colname").Value == columnName) != null;
        }

        public TableFieldColumn(string columnName)
        {
            this.Name = columnName;
        }

        public string Name { get; }

        public bool AlwaysValid { get; set; }

        public bool ManualConfirmationRequired { get; set; }

        public XElement GetAlwaysValidElement()
        {
            // A cleared flag yields null instead of an element, so nothing is produced for this
            // column in that case.
            if (!AlwaysValid)
            {
                return null;
            }

            return new XElement("colvalid",
                new XElement("colname", Name));
        }

        public XElement GetManualConfirmationRequiredElement()
        {
            if (!ManualConfirmationRequired)
            {
                return null;
            }

            return new XElement("confirm",
                new XElement("colname", Name));
        }
    }
}
