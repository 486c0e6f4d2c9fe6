using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// The table definitions of a project: its global columns and its table models. They are read
    /// once from the project element; an update takes them out of the xml, lets the fields register
    /// the table models they need and writes them all back after the settings element.
    /// </summary>
    internal class Tables
    {
        private readonly XElement _projectElement;

        public Tables(XElement projectElement)
        {
            _projectElement = projectElement;
            TableColumnManager = new TableColumnManager(projectElement.Descendants(XmlNames.GlobalColumnNode));
            TableModels = projectElement.Descendants(XmlNames.TableModelElement).Select(KttTableModel.ConvertToTableModel).ToList();
        }

        public TableColumnManager TableColumnManager { get; }

        public List<KttTableModel> TableModels { get; }

        /// <summary>
        /// Returns the model of the project equal to the given one (same columns in the same
        /// order); a model the project lacks is added under the proposed name, numbered when a
        /// model of that name exists.
        /// </summary>
        public KttTableModel AddTableModel(KttTableModel tableModel, string proposedName)
        {
            var existingModel = TableModels.FirstOrDefault(m => m.Equals(tableModel));
            if (existingModel != null)
            {
                return existingModel;
            }

            var name = proposedName;
            for (int i = 1; TableModels.Any(m => m.Name == name); i++)
            {
                name = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", proposedName, i);
            }
            tableModel.Name = name;
            TableModels.Add(tableModel);
            return tableModel;
        }

        public void RemoveColumnsFromXml()
        {
            _projectElement.Descendants(XmlNames.GlobalColumnNode).Remove();
        }

        public void DeleteExistingTableModels()
        {
            _projectElement.Descendants(XmlNames.TableModelElement).Remove();
        }

        public void InsertColumnsToXml()
        {
            XElement anchor = GetSettingsElement();
            foreach (var column in TableColumnManager.Columns)
            {
                var columnNode = TableColumnManager.ToElement(column);
                anchor.AddAfterSelf(columnNode);
                anchor = columnNode;
            }
        }

        public void InsertTableModels()
        {
            XElement anchor = _projectElement.Elements(XmlNames.GlobalColumnNode).LastOrDefault() ?? GetSettingsElement();
            foreach (var tableModel in TableModels)
            {
                anchor = tableModel.InsertAt(anchor);
            }
        }

        private XElement GetSettingsElement()
        {
            var settingsElement = _projectElement.Element(XmlNames.SettingsElement);
            if (settingsElement == null)
            {
                throw new InvalidProjectXmlException("The project must have a settings node");
            }
            return settingsElement;
        }
    }
}
