namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.EntityInstanceControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EntityInstanceControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EntityInstanceControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        public EntityInstanceControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.EntityInstance;
        }

        public EntityInstanceControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.EntityInstance)
        {
        }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets the entity definition ID.
        /// </summary>
        [DataMember(Name = "EntityDefinitionID", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Entities.EntityIdentity EntityDefinitionID { get; set; }

        /// <summary>
        /// Gets or sets the entity definition name.
        /// </summary>
        [DataMember(Name = "EntityDefinitionName", Order = 3, IsRequired = false)]
        public string EntityDefinitionName { get; set; }

        /// <summary>
        /// Gets or sets the entity instance id.
        /// </summary>
        [DataMember(Name = "EntityInstanceId", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem EntityInstanceId { get; set; }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        [DataMember(Name = "FontFamily", Order = 5, IsRequired = false)]
        public Int16 FontFamily { get; set; }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        [DataMember(Name = "FontSize", Order = 6, IsRequired = false)]
        public float FontSize { get; set; }

        /// <summary>
        /// Gets or sets the border.
        /// </summary>
        [DataMember(Name = "Border", Order = 7, IsRequired = false)]
        public Int16 Border { get; set; }

        /// <summary>
        /// Gets or sets the read only instance.
        /// </summary>
        [DataMember(Name = "ReadOnlyInstance", Order = 8, IsRequired = false)]
        public bool ReadOnlyInstance { get; set; }

        /// <summary>
        /// Gets or sets the read only fields.
        /// </summary>
        [DataMember(Name = "ReadOnlyFields", Order = 9, IsRequired = false)]
        public bool ReadOnlyFields { get; set; }

        /// <summary>
        /// Gets or sets the allow add.
        /// </summary>
        [DataMember(Name = "AllowAdd", Order = 11, IsRequired = false)]
        public bool AllowAdd { get; set; }

        /// <summary>
        /// Gets or sets the allow delete.
        /// </summary>
        [DataMember(Name = "AllowDelete", Order = 12, IsRequired = false)]
        public bool AllowDelete { get; set; }

        /// <summary>
        /// Gets or sets the allow update.
        /// </summary>
        [DataMember(Name = "AllowUpdate", Order = 13, IsRequired = false)]
        public bool AllowUpdate { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.EntityInstanceControl();
            base.ConvertToCoreModel(coreModelObject);
            if (this.SessionId != null)
            {
                coreModelObject.SessionId = this.SessionId.ConvertToCoreModel();
            }
            if (this.EntityDefinitionID != null)
            {
                coreModelObject.EntityDefinitionID = this.EntityDefinitionID.ConvertToCoreModel();
            }
            coreModelObject.EntityDefinitionName = this.EntityDefinitionName;
            if (this.EntityInstanceId != null)
            {
                coreModelObject.EntityInstanceId = this.EntityInstanceId.ConvertToCoreModel();
            }
            coreModelObject.FontFamily = (DalsaTix.Core.Model.Enumerations.FontFamily)this.FontFamily;
            coreModelObject.FontSize = this.FontSize;
            coreModelObject.Border = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.Border;
            coreModelObject.ReadOnlyInstance = this.ReadOnlyInstance;
            coreModelObject.ReadOnlyFields = this.ReadOnlyFields;
            coreModelObject.AllowAdd = this.AllowAdd;
            coreModelObject.AllowDelete = this.AllowDelete;
            coreModelObject.AllowUpdate = this.AllowUpdate;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.EntityInstanceControl)coreFormControl;
            if (coreModelObject.SessionId != null)
            {
                this.SessionId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.SessionId.ConvertFromCoreModel(coreModelObject.SessionId);
            }
            if (coreModelObject.EntityDefinitionID != null)
            {
                this.EntityDefinitionID = new Agility.Sdk.Model.Entities.EntityIdentity();
                this.EntityDefinitionID.ConvertFromCoreModel(coreModelObject.EntityDefinitionID);
            }
            this.EntityDefinitionName = coreModelObject.EntityDefinitionName;
            if (coreModelObject.EntityInstanceId != null)
            {
                this.EntityInstanceId = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.EntityInstanceId.ConvertFromCoreModel(coreModelObject.EntityInstanceId);
            }
            this.FontFamily = (Int16)coreModelObject.FontFamily;
            this.FontSize = coreModelObject.FontSize;
            this.Border = (Int16)coreModelObject.Border;
            this.ReadOnlyInstance = coreModelObject.ReadOnlyInstance;
            this.ReadOnlyFields = coreModelObject.ReadOnlyFields;
            this.AllowAdd = coreModelObject.AllowAdd;
            this.AllowDelete = coreModelObject.AllowDelete;
            this.AllowUpdate = coreModelObject.AllowUpdate;
        }
    }
}
