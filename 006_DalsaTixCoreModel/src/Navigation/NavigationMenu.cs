using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Navigation
{
    /// <summary>
    /// A navigation menu of the forms: its tree of nodes, the control it is shown with and the
    /// strings that can be translated.
    /// </summary>
    [DataContract]
    public class NavigationMenu
    {
        public NavigationMenu()
        {
            this.Initialize();
        }

        [DataMember]
        public NavigationMenuIdentity Identity { get; set; }

        /// <summary>
        /// The name of the menu (that of its identity).
        /// </summary>
        public string Name
        {
            get { return Identity.Name; }
            set { Identity.Name = value; }
        }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public NavigationControlIdentity Control { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public DateTime InternalModifiedDate { get; set; }

        [DataMember]
        public treenodeentity NavigationData { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public StringMappingEntityCollection StringMappings { get; set; }

        [DataMember]
        public StringCollection ConfiguredLanguages { get; set; }

        [DataMember]
        public LocalisedStringCollection LocalisedStringCollection { get; set; }

        /// <summary>
        /// Collects the menu's translatable texts: one string per node name, keyed by the node id,
        /// recorded both as a string mapping and as a localised string.
        /// </summary>
        public void PopulateStringMappings()
        {
            this.StringMappings = new StringMappingEntityCollection();
            this.LocalisedStringCollection = new LocalisedStringCollection();
            if (this.NavigationData != null)
            {
                this.AddNodeStrings(this.NavigationData.treenode);
            }
        }

        /// <summary>
        /// Tells whether a node of the tree, or of its child trees, maps a parameter to the global
        /// variable of the given name.
        /// </summary>
        public bool IsGlobalVariableInUse(string variableName, treenodecollection nodes)
        {
            if (nodes == null)
            {
                return false;
            }

            foreach (treenode node in nodes)
            {
                if (node.mappings != null)
                {
                    foreach (ParamMapping mapping in node.mappings)
                    {
                        if (mapping.isGlobalVariable && mapping.varname == variableName)
                        {
                            return true;
                        }
                    }
                }

                if (this.IsGlobalVariableInUse(variableName, node.nodes))
                {
                    return true;
                }
            }

            return false;
        }

        private void AddNodeStrings(treenodecollection nodes)
        {
            if (nodes == null)
            {
                return;
            }

            foreach (treenode node in nodes)
            {
                if (!string.IsNullOrEmpty(node.id) && !string.IsNullOrEmpty(node.name))
                {
                    this.StringMappings.Add(new StringMappingEntity { ControlID = node.id, Property = "name", StringId = node.id });
                    this.LocalisedStringCollection.Add(new LocalisedString { Id = node.id, Value = node.name });
                }

                this.AddNodeStrings(node.nodes);
            }
        }

        private void Initialize()
        {
            this.Identity = new NavigationMenuIdentity();
            this.Category = new CategoryIdentity();
            this.Control = new NavigationControlIdentity();
            this.LastModifiedUser = new ResourceIdentity();
            this.NavigationData = new treenodeentity();
            this.StringMappings = new StringMappingEntityCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
