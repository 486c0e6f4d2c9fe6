/*
 * Report field that adds sort, group, order, position and function settings to ReportField and
 * converts to and from a core DisplayField. Conversion to the core type copies every inherited
 * ReportField property by hand and then the five settings of this class. Conversion from the core
 * type delegates the inherited part to ReportField and copies only the five settings itself. A
 * property added to ReportField therefore also has to be copied in ConvertToCoreModel.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model.Server;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Reports
{
    [DataContract(Name = "DisplayField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DisplayField : ReportField, IExtensibleDataObject, ICoreModelConvertible<CoreModel::DisplayField>
    {
        /// <summary>
        /// Backing fields for the five serialized properties below. The properties read and write
        /// them with no checks, so any short or int value is accepted.
        /// </summary>
        private int function;
        private int fieldPosition;
        private Boolean orderBy;
        private Boolean groupBy;
        private short sortBy;

        public DisplayField()
        {
        }

        /// <summary>
        /// Order numbers restart at 1 here because the data contract serializer writes base-class
        /// members, here those of ReportField, before those of the derived class.
        /// </summary>
        [DataMember(Name = "SortBy", Order = 1, IsRequired = true)]
        public short SortBy
        {
            get
            {
                return this.sortBy;
            }
            set
            {
                this.sortBy = value;
            }
        }

        [DataMember(Name = "GroupBy", Order = 2, IsRequired = true)]
        public Boolean GroupBy
        {
            get
            {
                return this.groupBy;
            }

            set
            {
                this.groupBy = value;
            }
        }

        [DataMember(Name = "OrderBy", Order = 3, IsRequired = true)]
        public Boolean OrderBy
        {
            get
            {
                return this.orderBy;
            }
            set
            {
                this.orderBy = value;
            }
        }

        [DataMember(Name = "FieldPosition", Order = 4, IsRequired = true)]
        public int FieldPosition
        {
            get
            {
                return this.fieldPosition;
            }
            set
            {
                this.fieldPosition = value;
            }
        }
        
        [DataMember(Name = "Function", Order = 5, IsRequired = true)]
        public int Function
        {
            get
            {
                return this.function;
            }
            set
            {
                this.function = value;
            }
        }

        /// <summary>
        /// No base conversion is called; the new core DisplayField is filled directly from the
        /// inherited properties.
        /// </summary>
        public DalsaTix.Core.Model.Server.DisplayField ConvertToCoreModel()
        {
            CoreModel::DisplayField displayField = new CoreModel::DisplayField();

            displayField.ControlTypeToDisplay = ControlTypeToDisplay;
            displayField.MaxLength = MaxLength;
            displayField.FieldType = FieldType;
            displayField.Name = Name;
            displayField.TableName = TableName;
            displayField.DataType = DataType;
            displayField.DisplayName = DisplayName;
            displayField.Lookup = Lookup;
            displayField.ID = ID;
            displayField.Source = Source;

            // Items are converted only when present: a fresh core ReportFieldEntityCollection is
            // created and passed to ConvertCollectionToCoreModel. When ItemsToDisplay is null,
            // arrItemsToDisplay keeps its core default.
            if (ItemsToDisplay != null)
            {
                displayField.arrItemsToDisplay = new CoreModel::ReportFieldEntityCollection();

                this.ItemsToDisplay.ConvertCollectionToCoreModel(displayField.arrItemsToDisplay);
            }

            displayField.SortBy = SortBy;
            displayField.GroupBy = GroupBy;
            displayField.OrderBy = OrderBy;
            displayField.FieldPosition = FieldPosition;
            displayField.Function = Function;

            return displayField;
        }

        public void ConvertFromCoreModel(CoreModel::DisplayField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The base method fills the inherited ReportField properties before the five display
            // settings are copied.
            base.ConvertFromCoreModel(coreModelObject);

            this.SortBy = coreModelObject.SortBy;
            this.GroupBy = coreModelObject.GroupBy;
            this.OrderBy = coreModelObject.OrderBy;
            this.FieldPosition = coreModelObject.FieldPosition;
            this.Function = coreModelObject.Function;
        }
    }

    [CollectionDataContract(Name = "DisplayFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DisplayFieldCollection : BaseCollection<DisplayField, CoreModel::DisplayField>
    {
        public DisplayFieldCollection()
        {
        }
    }
}
