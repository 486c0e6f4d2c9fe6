namespace Agility.Sdk.Model.Reports
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.ReportField"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ReportField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ReportField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ReportField>
    {
        /// <summary>
        /// Gets or sets the control type to display.
        /// </summary>
        [DataMember(Name = "ControlTypeToDisplay", Order = 1, IsRequired = false)]
        public int ControlTypeToDisplay { get; set; }

        /// <summary>
        /// Gets or sets the max length.
        /// </summary>
        [DataMember(Name = "MaxLength", Order = 2, IsRequired = false)]
        public int MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 3, IsRequired = false)]
        public int FieldType { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 4, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the table name.
        /// </summary>
        [DataMember(Name = "TableName", Order = 5, IsRequired = false)]
        public string TableName { get; set; }

        /// <summary>
        /// Gets or sets the data type.
        /// </summary>
        [DataMember(Name = "DataType", Order = 6, IsRequired = false)]
        public int DataType { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 7, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the lookup.
        /// </summary>
        [DataMember(Name = "Lookup", Order = 8, IsRequired = false)]
        public string Lookup { get; set; }

        /// <summary>
        /// Gets or sets the iD.
        /// </summary>
        [DataMember(Name = "ID", Order = 9, IsRequired = false)]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        [DataMember(Name = "Source", Order = 10, IsRequired = false)]
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the items to display.
        /// </summary>
        [DataMember(Name = "ItemsToDisplay", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Reports.ReportFieldEntityCollection ItemsToDisplay { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.ReportField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.ReportField();
            coreModelObject.ControlTypeToDisplay = this.ControlTypeToDisplay;
            coreModelObject.MaxLength = this.MaxLength;
            coreModelObject.FieldType = this.FieldType;
            coreModelObject.Name = this.Name;
            coreModelObject.TableName = this.TableName;
            coreModelObject.DataType = this.DataType;
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.Lookup = this.Lookup;
            coreModelObject.ID = this.ID;
            coreModelObject.Source = this.Source;
            if (this.ItemsToDisplay != null)
            {
                coreModelObject.arrItemsToDisplay = new DalsaTix.Core.Model.Server.ReportFieldEntityCollection();
                this.ItemsToDisplay.ConvertCollectionToCoreModel(coreModelObject.arrItemsToDisplay);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ReportField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ControlTypeToDisplay = coreModelObject.ControlTypeToDisplay;
            this.MaxLength = coreModelObject.MaxLength;
            this.FieldType = coreModelObject.FieldType;
            this.Name = coreModelObject.Name;
            this.TableName = coreModelObject.TableName;
            this.DataType = coreModelObject.DataType;
            this.DisplayName = coreModelObject.DisplayName;
            this.Lookup = coreModelObject.Lookup;
            this.ID = coreModelObject.ID;
            this.Source = coreModelObject.Source;
            if (coreModelObject.arrItemsToDisplay != null)
            {
                this.ItemsToDisplay = new Agility.Sdk.Model.Reports.ReportFieldEntityCollection();
                this.ItemsToDisplay.ConvertFromCoreModel(coreModelObject.arrItemsToDisplay);
            }
        }
    }
}
