using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutTemplate class as per design
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutTemplate : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutTemplate>
    {
        /// <summary>
        /// Layout Template Constructor
        /// </summary>
        public LayoutTemplate()
        {
            Ref = new LayoutTemplateIdentity();
            Rows = new LayoutTemplateRowCollection();
        }

        /// <summary>
        /// Layout Template Constructor 
        /// </summary>
        /// <param name="name">Name</param>
        public LayoutTemplate(string name)
            : this()
        {
            // Replaces the identity made by the chained constructor, so the Id generated there is
            // discarded and a new one is generated here.
            Ref = new LayoutTemplateIdentity();
            Ref.Name = name;
        }


        /// <summary>
        /// Get number of controls in a LayoutTemplate
        /// </summary>
        [DataMember(Order = 1, IsRequired = false)]
        public int NumberOfControls
        {
            get
            {
                // The stored value is overwritten on every read, so a count set by a caller or by
                // deserialization is never returned; the getter always reflects the current rows
                // and columns.
                this.numberOfControls = CountNumberOfControls(this);
                return this.numberOfControls;
            }
            set
            {
                // Only holds the value until the next read; assigning here does not change what
                // the getter reports.
                this.numberOfControls = value;
            }
        }

        /// <summary>
        /// Gets or sets the ref
        /// </summary>
        [DataMember(Order = 2, IsRequired = false)]
        public LayoutTemplateIdentity Ref { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false)]
        public string Description { get; set; }


        /// <summary>
        /// Gets or sets the rows.
        /// </summary>
        [DataMember(Order = 4, IsRequired = false)]
        public LayoutTemplateRowCollection Rows { get; set; }

        private int numberOfControls;

        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Gets or sets the extension data obj.
        /// </summary>
        /// <value>
        /// The extension data obj.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        /// <summary>
        /// This method converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Dashboards.LayoutTemplate ConvertToCoreModel()
        {
            var root = new DalsaTix.Core.Model.Dashboards.LayoutTemplate();
            root.Description = this.Description;
            // Ref is assumed non-null; the constructors always set it, but a caller can assign
            // null and this line would then throw.
            root.Ref = this.Ref.ConvertToCoreModel();
            root.NumberOfControls = this.NumberOfControls;
            // Rows are copied one by one into the core model's own collection rather than
            // assigning a collection, so the core object keeps its own instance.
            foreach (DalsaTix.Core.Model.Dashboards.LayoutTemplateRow row in this.Rows.ConvertToCoreModel())
            {
                root.Rows.Add(row);
            }
            return root;

        }

        /// <summary>
        /// This method converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.LayoutTemplate coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Description = coreModelObject.Description;
            // Converts into the existing Ref and Rows instances, so they must be non-null before
            // this runs.
            this.Ref.ConvertFromCoreModel(coreModelObject.Ref);
            // Has no lasting effect, because the NumberOfControls getter recounts from Rows.
            this.NumberOfControls = coreModelObject.NumberOfControls;
            this.Rows.ConvertFromCoreModel(coreModelObject.Rows);
        }

        /// <summary>
        /// Counts the number of controls.
        /// </summary>
        /// <param name="layout">The OLO.</param>
        /// <returns></returns>
        private int CountNumberOfControls(LayoutTemplate layout)
        {
            int retval = 0;
            foreach (LayoutTemplateRow row in layout.Rows)
            {
                foreach (LayoutTemplateColumn col in row.Columns)
                {                    
                    if (col.ColumnTemplateLayout != null)
                    {
                        retval += CountNumberOfControls(col.ColumnTemplateLayout);
                    }
                    else
                    {
                        retval++;
                    }
                }
            }
            return retval;
        }
    }
}
