namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.RuntimeField2"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RuntimeField2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeField2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeField2>
    {
        /// <summary>
        /// A position never assigned reads -1 rather than 0, as in RuntimeField and the core model; see Initialize.
        /// </summary>
        public RuntimeField2()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the system properties.
        /// </summary>
        [DataMember(Name = "SystemProperties", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FieldSystemProperties SystemProperties { get; set; }

        /// <summary>
        /// Gets or sets the table cells.
        /// </summary>
        [DataMember(Name = "TableCells", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.RuntimeTableCell2Collection TableCells { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 3, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 4, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the table row.
        /// </summary>
        [DataMember(Name = "TableRow", Order = 5, IsRequired = false)]
        public int TableRow { get; set; }

        /// <summary>
        /// Gets or sets the table column.
        /// </summary>
        [DataMember(Name = "TableColumn", Order = 6, IsRequired = false)]
        public int TableColumn { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 7, IsRequired = false)]
        public object Value { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.RuntimeField2 ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.RuntimeField2();
            if (this.SystemProperties != null)
            {
                coreModelObject.SystemProperties = this.SystemProperties.ConvertToCoreModel();
            }
            if (this.TableCells != null)
            {
                coreModelObject.TableCells = new DalsaTix.Core.Model.Capture.RuntimeTableCell2Collection();
                this.TableCells.ConvertCollectionToCoreModel(coreModelObject.TableCells);
            }
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.TableRow = this.TableRow;
            coreModelObject.TableColumn = this.TableColumn;
            coreModelObject.Value = this.Value;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeField2 coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SystemProperties != null)
            {
                this.SystemProperties = new Agility.Sdk.Model.Capture.FieldSystemProperties();
                this.SystemProperties.ConvertFromCoreModel(coreModelObject.SystemProperties);
            }
            if (coreModelObject.TableCells != null)
            {
                this.TableCells = new Agility.Sdk.Model.Capture.RuntimeTableCell2Collection();
                this.TableCells.ConvertFromCoreModel(coreModelObject.TableCells);
            }
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.TableRow = coreModelObject.TableRow;
            this.TableColumn = coreModelObject.TableColumn;
            this.Value = coreModelObject.Value;
        }

        private void Initialize()
        {
            this.TableRow = -1;
            this.TableColumn = -1;
        }

        /// <summary>
        /// The data-contract serializer runs no constructor, so Initialize is repeated here.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
