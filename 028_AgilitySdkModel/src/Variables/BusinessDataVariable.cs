using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Variables
{

	/// <summary>
	/// Represents an typed set of process business data
	/// </summary> 
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", 
	Name = "BusinessDataVariable")]
	public class BusinessDataVariable : ICoreModelConvertible<DalsaTix.Core.Model.Variables.BusinessDataVariable>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public BusinessDataVariable()
		{
			// DataContractSerializer does not run this constructor when deserializing, so
			// VariableIdentity is null if the message omits it. Both conversion methods
			// dereference it.
			this.VariableIdentity = new VariableIdentity2();
		}

		/// <summary>
		/// Gets or sets the variable identity.
		/// </summary>
		[DataMember(Name = "VariableIdentity", Order = 0, IsRequired = false)]
		public VariableIdentity2 VariableIdentity
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the business data type.
		/// </summary>
		[DataMember(Name = "VariableType", Order = 1, IsRequired = false)]
		public VariableType VariableType
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the business data value.
		/// </summary>
		[DataMember(Name = "Value", Order = 2, IsRequired = false)]
		public Object Value
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the business data precision.
		/// </summary>
		[DataMember(Name = "DecimalPrecision", Order = 3, IsRequired = false)]
		public short DecimalPrecision
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the business data description.
		/// </summary>
		[DataMember(Name = "Description", Order = 4, IsRequired = false)]
		public String Description
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether the date is an expression.
		/// </summary>
		[DataMember(Name = "IsDateExpression", Order = 5, IsRequired = false)]
		public bool IsDateExpression
		{
			get;
			set;
		}

        /// <summary>
        /// Requires VariableIdentity and VariableType to be non-null. The constructor does not
        /// create a VariableType, so callers must set it. Only VariableType.Value reaches the core
        /// model; FormattedAsText is not sent.
        /// </summary>
        public DalsaTix.Core.Model.Variables.BusinessDataVariable ConvertToCoreModel()
        {
			// The short in VariableType.Value is cast to BusinessDataType without a range check,
			// so an undefined number becomes an undefined enum value rather than an error. Value
			// is assigned by reference, so the core object shares the same instance.
			return new DalsaTix.Core.Model.Variables.BusinessDataVariable()
			{
				Identity = this.VariableIdentity.ConvertToCoreModel(),
				Value = this.Value,
				VariableType = (DalsaTix.Core.Model.Enumerations.BusinessDataType)this.VariableType.Value,
				DecimalPrecision = this.DecimalPrecision,
				Description = this.Description,
				IsDateExpression = this.IsDateExpression
			};
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.BusinessDataVariable coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// Converts into the existing identity instead of replacing it, so VariableIdentity
			// must already be non-null.
			this.VariableIdentity.ConvertFromCoreModel(coreModelObject.Identity);
			this.Value = coreModelObject.Value;
			// A new VariableType is built on each call. FormattedAsText holds the enum's
			// description text and is filled only in this direction.
			this.VariableType = new VariableType() { Value = (short)coreModelObject.VariableType, FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription(coreModelObject.VariableType) };
			this.DecimalPrecision = coreModelObject.DecimalPrecision;
			this.Description = coreModelObject.Description;
			this.IsDateExpression = coreModelObject.IsDateExpression;
        }
    }

	/// <summary>
	/// defines a BusinessDataVariable Collection implementation
	/// </summary>
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "BusinessDataVariableCollection")]
	public class BusinessDataVariableCollection : BaseCollection<BusinessDataVariable, DalsaTix.Core.Model.Variables.BusinessDataVariable> { }

	/// <summary>
	/// Variable List Object
	/// </summary>
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "VariableValue3Collection")]
	public class VariableValue3Collection : BaseCollection<VariableValue3, DalsaTix.Core.Model.Variables.VariableValue>
	{
		/// <summary>
		/// constructor
		/// </summary>
		public VariableValue3Collection()
			: base()
		{
		}

		/// <summary>
		/// Object conversion to core model implementation
		/// </summary>
		/// <returns>CoreModel VariableValueCollection</returns>
		public DalsaTix.Core.Model.Variables.VariableCollection ConvertToVariableCoreModel()
		{
			// Only Value crosses over. Each entry becomes a DataField variable with a new empty
			// identity, and the entry's Id and VariableType are not copied. An empty collection
			// yields an empty core collection.
			DalsaTix.Core.Model.Variables.VariableCollection coreModelVariableValueCollection = new DalsaTix.Core.Model.Variables.VariableCollection();

			foreach (VariableValue3 sdkVariableValue in this)
			{
				DalsaTix.Core.Model.Variables.Variable variable = new DalsaTix.Core.Model.Variables.Variable();
				variable.Identity = new DalsaTix.Core.Model.Variables.VariableIdentity();
				variable.Value = sdkVariableValue.Value;
				variable.VariableType = DalsaTix.Core.Model.Enumerations.VariableType.DataField;
				
				coreModelVariableValueCollection.Add(variable);
			}

			return coreModelVariableValueCollection;
		}


		/// <summary>
		/// Object conversion from core model implementation
		/// </summary>
		/// <param name="coreModelObject">the core model collection</param>
		public void ConvertFromVariableCoreModel(DalsaTix.Core.Model.Variables.VariableCollection coreModelObject)
		{
			// This method does not clear the collection before adding the converted entries.
			ArgumentValidator.ValidateForNotNull("Core Model VariableCollection", coreModelObject);

			foreach (DalsaTix.Core.Model.Variables.Variable cmVariableValue in coreModelObject)
			{
				VariableValue3 sdkVariableValue = new VariableValue3();
				// Only Value is read, so the new entry's Id stays null and its VariableType stays
				// 0.
				sdkVariableValue.Value = cmVariableValue.Value;
				this.Add(sdkVariableValue);
			}
		}
	}

	/// <summary>
	/// Variable Object
	/// </summary>
	[KnownType(typeof(object[][]))]
	[KnownType(typeof(object[]))]
	[XmlInclude(typeof(object[][]))]
	[XmlInclude(typeof(object[]))]
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "VariableValue3")]
	public class VariableValue3 : VariableValue2, ICoreModelConvertible<DalsaTix.Core.Model.Variables.VariableValue>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public VariableValue3()
			: base()
		{
		}

		/// <summary>
		/// variable type
		/// </summary>
		[DataMember(Name = "VariableType", Order = 3, IsRequired = false)]
		public Int16 VariableType
		{
			get;
			set;
		}

		/// <summary>
		/// Object conversion to core model implementation
		/// </summary>
		/// <returns>CoreModel VariableValue</returns>
		public override DalsaTix.Core.Model.Variables.VariableValue ConvertToCoreModel()
		{
			// VariableType is cast straight to the core enum with no check, so any short value
			// passes through.
			return new DalsaTix.Core.Model.Variables.VariableValue()
			{
				VarId = this.Id,
				Value = this.Value,
				VariableType = (DalsaTix.Core.Model.Enumerations.VariableType)this.VariableType
			};
		}


		/// <summary>
		/// Object conversion from core model implementation
		/// </summary>
		/// <param name="coreModelObject">the core model object</param>
		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.VariableValue coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Id = coreModelObject.VarId;
			this.Value = coreModelObject.Value;
			// The enum is narrowed to Int16 with an unchecked cast.
			this.VariableType = (Int16)coreModelObject.VariableType;
		}
	}
}
