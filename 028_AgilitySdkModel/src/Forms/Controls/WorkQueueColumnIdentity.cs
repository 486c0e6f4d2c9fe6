namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkQueueColumnIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueColumnIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the use column.
        /// </summary>
        [DataMember(Name = "UseColumn", Order = 3, IsRequired = false)]
        public bool UseColumn { get; set; }

        /// <summary>
        /// Gets or sets the is default column.
        /// </summary>
        [DataMember(Name = "IsDefaultColumn", Order = 4, IsRequired = false)]
        public bool IsDefaultColumn { get; set; }

        /// <summary>
        /// Gets or sets the column type.
        /// </summary>
        [DataMember(Name = "ColumnType", Order = 5, IsRequired = false)]
        public string ColumnType { get; set; }

        /// <summary>
        /// Gets or sets the date format.
        /// </summary>
        [DataMember(Name = "DateFormat", Order = 6, IsRequired = false)]
        public Int16 DateFormat { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 7, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 8, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the currency code.
        /// </summary>
        [DataMember(Name = "CurrencyCode", Order = 9, IsRequired = false)]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentity();
            coreModelObject.Name = this.Name;
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.UseColumn = this.UseColumn;
            coreModelObject.IsDefaultColumn = this.IsDefaultColumn;
            coreModelObject.ColumnType = this.ColumnType;
            coreModelObject.DateFormat = (DalsaTix.Core.Model.Enumerations.DateFormat)this.DateFormat;
            coreModelObject.Width = this.Width;
            coreModelObject.PercentageWidth = this.PercentageWidth;
            coreModelObject.CurrencyCode = this.CurrencyCode;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.WorkQueueColumnIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
            this.UseColumn = coreModelObject.UseColumn;
            this.IsDefaultColumn = coreModelObject.IsDefaultColumn;
            this.ColumnType = coreModelObject.ColumnType;
            this.DateFormat = (Int16)coreModelObject.DateFormat;
            this.Width = coreModelObject.Width;
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.CurrencyCode = coreModelObject.CurrencyCode;
        }
    }
}
