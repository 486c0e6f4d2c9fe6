/*
 * Holds one field of a data model for the service contract and converts it to and from the core
 * model's field type; a field can nest further fields through SubFields, and
 * DataModelFieldCollection is the list form of this type. ConvertToCoreModel builds a new core
 * object on each call, copying scalar values, casting the short Type and Scope to the core enums
 * and passing nested objects through their own converters. ConvertFromCoreModel instead fills this
 * instance in place, replacing a nested object only when the core object supplies one.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Server;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
    /// An object that represents the datamodel field
    /// </summary>
    [DataContract(Name = "DataModelField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DataModelField: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.DataModelField>
	{
        /// <summary>
        /// Identity and SubFields start non-null, so a newly constructed field converts with an
        /// empty identity and an empty sub-field list. FieldDisplayProperties stays null until it
        /// is set or filled from a core object.
        /// </summary>
        public DataModelField()
        {
            this.SubFields = new DataModelFieldCollection();
            this.Identity = new DataModelFieldIdentity();
        }
		/// <summary>
		/// Gets or Sets Identity
		/// </summary>
		///
		[DataMember(Name = "Identity", Order = 1, IsRequired = false)]
		public DataModelFieldIdentity Identity
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Type
		/// </summary>
		///
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification="ok")]
		[DataMember(Name = "Type", Order = 2, IsRequired = false)]
		public short Type
		{
			// Stored as a short on the wire; the enum cast in ConvertToCoreModel does not check
			// range, so a value such as 3 becomes (DataModelFieldType)3 whether or not that member
			// is defined.
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets DefaultValue
		/// </summary>
		///
		[DataMember(Name = "DefaultValue", Order = 3, IsRequired = false)]
		public object DefaultValue
		{
			// Typed as object, so both conversions pass the same reference through without copying
			// it.
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets SubFields
		/// </summary>
		///
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="SubFields", Justification="required")]
		[DataMember(Name = "SubFields", Order = 4, IsRequired = false)]
		public DataModelFieldCollection SubFields
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets IsUnnamed
		/// </summary>
		///
		[DataMember(Name = "IsUnnamed", Order = 5, IsRequired = false)]
		public bool IsUnnamed
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets Scope
		/// </summary>
		///
		[DataMember(Name = "Scope", Order = 6, IsRequired = false)]
		public short Scope
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or Sets DecimalPrecision
		/// </summary>
		///
		[DataMember(Name = "DecimalPrecision", Order = 7, IsRequired = false)]
		public short DecimalPrecision
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or Sets FieldDisplayProperties
		/// </summary>
		///
		[DataMember(Name = "FieldDisplayProperties", Order = 8, IsRequired = false)]
		public Variables.VariableDisplayProperties FieldDisplayProperties
		{
			get;
			set;
		}

        /// <summary>
		/// Gets or Sets IsDefaultValueNull
		/// </summary>
		///
		[DataMember(Name = "IsDefaultValueNull", Order = 9, IsRequired = false)]
		public bool IsDefaultValueNull
		{
			// Kept as a separate flag; neither conversion derives it from DefaultValue or sets
			// DefaultValue from it.
			get;
			set;
		}

        /// <summary>
        /// Gets or sets the IExtensibleDataObject 
        /// </summary>
        /// <remarks>Currently not used, but will be used in future.</remarks>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert this object into "Core Models" form.
        /// </summary>
        /// <returns>Core Model Object</returns>
        public DalsaTix.Core.Model.Server.DataModelField ConvertToCoreModel()
        {
            // A new core object is made on each call, so the result does not share its top-level
            // object with earlier conversions.
            DalsaTix.Core.Model.Server.DataModelField datamodel = new DalsaTix.Core.Model.Server.DataModelField();
            if (this.Identity != null)
            {
                datamodel.Identity = new DalsaTix.Core.Model.Server.DataModelFieldIdentity();
                datamodel.Identity = this.Identity.ConvertToCoreModel();
            }
                datamodel.Type = (DalsaTix.Core.Model.Enumerations.DataModelFieldType)this.Type;
                datamodel.DefaultValue = this.DefaultValue;
            // Each converted sub-field is appended to the core object's SubFields. When SubFields
            // is null, the core object keeps whatever list its own constructor gives it.
            if (this.SubFields != null)
            {
                foreach (DalsaTix.Core.Model.Server.DataModelField varValue in this.SubFields.ConvertToCoreModel())
            {
                datamodel.SubFields.Add(varValue);
            }
            		}
                datamodel.IsUnnamed = this.IsUnnamed;
                datamodel.Scope = (DalsaTix.Core.Model.Enumerations.DataModelScope)this.Scope;
                datamodel.DecimalPrecision = this.DecimalPrecision;
            // When no display properties are set here, the core object's FieldDisplayProperties is
            // left at its default.
            if (this.FieldDisplayProperties != null)
            {
                datamodel.FieldDisplayProperties = this.FieldDisplayProperties.ConvertToCoreModel();
            }
            datamodel.IsDefaultValueNull = this.IsDefaultValueNull;
            return datamodel;
        }

        /// <summary>
        /// Convert Fromm CoreModels into this "Common Object" 
        /// </summary>
        /// <param name="coreModelObject">CoreModelObject</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.DataModelField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A new Identity is created only when the core object has one. If the core identity is
            // null, the current Identity is kept, so a null on the core side never clears it.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new DataModelFieldIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            	this.Type = (short)coreModelObject.Type;
            	this.DefaultValue = coreModelObject.DefaultValue;
            // The sub-fields are rebuilt in a fresh collection instead of being merged, so any
            // sub-fields this instance held before are dropped. A null core list keeps the current
            // SubFields.
            if (coreModelObject.SubFields != null)
            {
                this.SubFields = new DataModelFieldCollection();
                this.SubFields.ConvertFromCoreModel(coreModelObject.SubFields);
            }
            	this.IsUnnamed = coreModelObject.IsUnnamed;
            	// Scope goes back to a short, so a round trip keeps the numeric value, e.g. 2 to
            	// (DataModelScope)2 and back to 2.
            	this.Scope = (short)coreModelObject.Scope;
            	this.DecimalPrecision = coreModelObject.DecimalPrecision;
            // The display properties are replaced with a new object only when the core object
            // supplies them, and otherwise the current value is kept, which is null for a freshly
            // constructed field.
            if (coreModelObject.FieldDisplayProperties != null)
            {
                this.FieldDisplayProperties = new Variables.VariableDisplayProperties();
                this.FieldDisplayProperties.ConvertFromCoreModel(coreModelObject.FieldDisplayProperties);
            }
            	this.IsDefaultValueNull = coreModelObject.IsDefaultValueNull;
        }
	}

    /// <summary>
    /// Collection of Data Model Fields 
    /// </summary>
    [CollectionDataContract(Name = "DataModelFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataModelFieldCollection : BaseCollection<DataModelField, DalsaTix.Core.Model.Server.DataModelField>
    {
    }
}
