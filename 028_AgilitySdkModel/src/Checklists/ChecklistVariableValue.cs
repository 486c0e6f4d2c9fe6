/*
 * Wraps a chosen checklist template and its selected items so they can be handed on as one XML
 * fragment. Setting either property raises PropertyChanged. VariableValue has no setter and raises
 * no event of its own. It is rebuilt by GetVariableAsXml on every read, so it reflects the
 * template and items as they are at that moment.
 */
using Agility.Sdk.Model.Checklists;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Agility.Sdk.Model.Checklists
{
    #region ChecklistVariableValue
    /// <summary>
    /// Object for providing a wrapper around Checklist values in Checklist Variables
    /// </summary>
    [DataContract(Name = "ChecklistVariableValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ChecklistVariableValue : INotifyPropertyChanged
    {
        #region properties

        #region ChecklistItems
        /// <summary>
        /// Gets or sets the collection of selected ChecklistItems
        /// </summary>
        public ChecklistItemCollection ChecklistItems
        {
            get { return this.checklistItems; }
            set
            {
                this.checklistItems = value;
                this.OnPropertyChanged("ChecklistItems");
            }
        }
        #endregion ChecklistItems

        #region ChecklistTemplate

        /// <summary>
        /// Gets or sets the checklist template
        /// </summary>
        public ChecklistTemplate ChecklistTemplate
        {
            get { return this.checklistTemplate; }
            set
            {
                this.checklistTemplate = value;
                this.OnPropertyChanged("ChecklistTemplate");
            }
        }
        #endregion ChecklistTemplate

        #region VariableValue 

        /// <summary>
        /// Gets the Checklist expressed as an XML fragment
        /// </summary>
        public string VariableValue
        {
            // No caching: each read builds a new string, and it requires ChecklistTemplate and its
            // Identity to be set.
            get
            {
                return this.GetVariableAsXml();
            }
        }
        #endregion VariableValue

        #endregion properties

        private ChecklistItemCollection checklistItems;
        private ChecklistTemplate checklistTemplate;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChangedEvent = this.PropertyChanged;
            if (propertyChangedEvent != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                propertyChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Builds the template part, then the items part, then wraps both in a Checklist element,
        /// so the template id always comes before the items. For a template with Id T1 and items
        /// with Ids A and B, the result is
        /// &lt;Checklist&gt;&lt;TemplateID&gt;T1&lt;/TemplateID&gt;&lt;CheckListItems&gt;&lt;CheckListItem&gt;&lt;ID&gt;A&lt;/ID&gt;&lt;/CheckListItem&gt;&lt;CheckListItem&gt;&lt;ID&gt;B&lt;/ID&gt;&lt;/CheckListItem&gt;&lt;/CheckListItems&gt;&lt;/Checklist&gt;.
        /// </summary>
        private string GetVariableAsXml()
        {
            StringBuilder templateXml = new StringBuilder();
            templateXml.Append("<TemplateID>");
            // The id is appended as the raw string, with no null check on the template or its
            // Identity.
            templateXml.Append(this.checklistTemplate.Identity.Id);
            templateXml.Append("</TemplateID>");

            StringBuilder checkListItemsXml = new StringBuilder();
            checkListItemsXml.Append("<CheckListItems>");
            // A null collection and an empty one give the same output, an empty
            // <CheckListItems></CheckListItems> element.
            if (this.ChecklistItems != null)
            {
                // Items are written in the collection's enumeration order, one CheckListItem each.
                // Duplicates are written as often as they occur, and only each item's Identity.Id
                // is used.
                foreach (ChecklistItem item in this.ChecklistItems)
                {
                    checkListItemsXml.Append("<CheckListItem><ID>");
                    checkListItemsXml.Append(item.Identity.Id);
                    checkListItemsXml.Append("</ID></CheckListItem>");
                }
            }

            checkListItemsXml.Append("</CheckListItems>");

            StringBuilder checkListXml = new StringBuilder();
            checkListXml.Append("<Checklist>");
            checkListXml.Append(templateXml);
            checkListXml.Append(checkListItemsXml);
            checkListXml.Append("</Checklist>");

            return checkListXml.ToString();
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event fired when a property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
    #endregion
}
