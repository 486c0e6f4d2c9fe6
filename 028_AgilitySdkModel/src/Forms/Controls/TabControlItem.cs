/*
 * Describes one tab of a tab control: its name and caption, the form columns it lays out, its
 * actions and client events, visibility, enabled state, security token and an identifier. Each
 * DataContract property raises PropertyChanged through a private helper, and serialized members
 * that aren't recognised are kept in ExtensionData for round-tripping. ConvertToCoreModel creates
 * a core TabControlItem and fills it through a protected overload that copies scalars, appends
 * converted columns and adds events; ConvertFromCoreModel reverses this into the existing
 * collections. A new item is enabled and carries a freshly generated Id, which conversion from the
 * core model overwrites.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml.Serialization;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using EventTypes = DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Specifies a tab control. 
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TabControlItem")]
    [XmlInclude(typeof(Agility.Sdk.Model.Forms.Controls.MobileControls.TouchTabControlItem))]
    [KnownType(typeof(Agility.Sdk.Model.Forms.Controls.MobileControls.TouchTabControlItem))]
    public class TabControlItem : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.TabControlItem>
    {
        /// <summary>
        /// Backing store for IExtensibleDataObject: members that a DataContract deserializer
        /// doesn't recognise are kept here and written back on serialization.
        /// </summary>
        ExtensionDataObject extensionDataObjectvalue;
        string name;
        string text;
        FormColumnCollection columns;
        FormActionSummaryCollection actions;
        bool visible;

        /// <summary>
        /// Holds the security token of the control
        /// </summary>
        string securityToken;
        bool enabled;

        /// <summary>
        /// Holds the guid of the control
        /// </summary>
        string id;
        FormEventCollection events;

        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts every collection empty, so conversions and CreateEvents can add to them without
        /// null checks, and marks the tab enabled; Visible keeps its false default, so a new tab is
        /// not visible until it is set.
        /// </summary>
        public TabControlItem()
        {
            this.Columns = new FormColumnCollection();
            this.Actions = new FormActionSummaryCollection();
            this.Events = new FormEventCollection();
            this.Enabled = true;
            // Each new instance gets its own Id from GuidGenerator; ConvertFromCoreModel replaces
            // it with the core item's Id.
            this.Id = GuidGenerator.GenerateGuid();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set
            {
                // Name, Text, Events and Actions notify only on an actual change, while Columns,
                // Visible, SecurityToken, Enabled and Id notify on every assignment.
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        [DataMember(Name = "Text", Order = 2, IsRequired = false)]
        public string Text
        {
            get { return this.text; }
            set
            {
                if (this.text != value)
                {
                    this.text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }

        [DataMember(Name = "Columns", Order = 3, IsRequired = false)]
        public FormColumnCollection Columns
        {
            get { return this.columns; }
            set
            {
                this.columns = value;
                this.OnPropertyChanged("Columns");
            }
        }

        [DataMember(Name = "Events", Order = 5, IsRequired = false)]
        public FormEventCollection Events
        {
            get { return this.events; }
            set
            {
                if ((this.events != value))
                {
                    this.events = value;
                    this.OnPropertyChanged("Events");
                }
            }
        }

        [DataMember(Name = "Actions", Order = 6, IsRequired = false)]
        public FormActionSummaryCollection Actions
        {
            get { return this.actions; }
            set
            {
                if ((this.actions != value))
                {
                    this.actions = value;
                    this.OnPropertyChanged("Actions");
                }
            }
        }

        [DataMember(Name = "Visible", Order = 7, IsRequired = false)]
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                OnPropertyChanged("Visible");
            }
        }

        [DataMember(Name = "SecurityToken", Order = 8, IsRequired = false)]
        public string SecurityToken
        {
            get { return securityToken; }
            set
            {
                securityToken = value;
                OnPropertyChanged("SecurityToken");
            }
        }

        [DataMember(Name = "Enabled", Order = 9, IsRequired = false)]
        public bool Enabled
        {
            get { return enabled; }

            set
            {
                enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1500", Justification = "The field name should be required")]
        [DataMember(Name = "Id", Order = 10, IsRequired = false)]
        public string Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Virtual so subtypes can replace it; this version fills a brand-new core item through the
        /// protected overload and returns it.
        /// </summary>
        public virtual DalsaTix.Core.Model.Forms.Controls.TabControlItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.TabControlItem();
            this.ConvertToCoreModel(coreModelObject);

            return coreModelObject;
        }

        /// <summary>
        /// Populates this SDK Tab Control Item instance from a Core model Tab Control Item
        /// </summary>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.TabControlItem coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            var tab = coreModelObject as DalsaTix.Core.Model.Forms.Controls.TabControlItem;
            // Id is copied from the core item, so the converted tab keeps the core identity
            // instead of the Id generated in the constructor.
            this.Id = tab.Id;

            this.Name = tab.Name;
            this.Text = tab.Text;
            this.Visible = tab.Visible;
            this.SecurityToken = tab.SecurityToken;
            this.Enabled = tab.Enabled;

            // Columns are filled in place into the existing collection rather than replaced.
            this.Columns.ConvertFromCoreModel(tab.Columns);

            // Events are converted only when the core item has a FormControlEvents collection;
            // otherwise this item's current events, such as the constructor's empty collection,
            // stay as they were.
            if (coreModelObject.FormControlEvents != null)
            {
                if (this.Events == null)
                {
                    this.Events = new FormEventCollection();
                }
                this.Events.ConvertFromCoreModel(coreModelObject.FormControlEvents);
            }
        }

        /// <summary>
        /// Appends one OnClientClick event with an empty action list; every call adds another, so
        /// calling it twice leaves two such events.
        /// </summary>
        public void CreateEvents()
        {
            var theEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnClientClick
            };

            this.Events.Add(theEvent);
        }

        protected void ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.TabControlItem coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Scalars are copied straight across, including Id, so the core item keeps the SDK
            // item's identity.
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.Text = this.Text;
            coreModelObject.Visible = this.Visible;
            coreModelObject.SecurityToken = this.SecurityToken;
            coreModelObject.Enabled = this.Enabled;

            var columns = this.Columns.ConvertToCoreModel();

            // Converted columns are appended to the core object's existing Columns collection in
            // SDK order, rather than replacing that collection.
            foreach (var column in columns)
            {
                coreModelObject.Columns.Add(column);
            }

            if (this.Events != null)
            {
                var events = this.Events.ConvertToCoreModel();

                foreach (var e in events)
                {
                    // The core collection is created lazily inside the loop, so zero SDK events
                    // leave FormControlEvents null rather than empty, and ConvertFromCoreModel
                    // then treats that as nothing to copy.
                    if (coreModelObject.FormControlEvents == null)
                    {
                        coreModelObject.FormControlEvents = new DalsaTix.Core.Model.Forms.Events.FormEventCollection();
                    }
                    coreModelObject.FormControlEvents.Add(e);
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copies the handler to a local first, so a subscriber removed on another thread
            // between the check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null))
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
