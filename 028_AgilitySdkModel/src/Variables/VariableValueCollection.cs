using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

using Agility.Common.Validation;

namespace Agility.Sdk.Model.Variables
{
	/// <summary>
	/// Defines a List of Variable Values.
	/// </summary>
	[KnownType(typeof(object[][]))]
	[KnownType(typeof(object[]))]
	[KnownType(typeof(ComplexVariableValue))]
	[XmlInclude(typeof(object[][]))]
	[XmlInclude(typeof(object[]))]
	[XmlInclude(typeof(ComplexVariableValue))]
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "VariableValueCollection")]
	public class VariableValueCollection : BaseCollection<VariableValue, DalsaTix.Core.Model.Variables.VariableValue>
	{
		/// <summary>
		/// Object conversion to core model implementation
		/// </summary>
		/// <returns>CoreModel VariableValueCollection</returns>
		public DalsaTix.Core.Model.Variables.VariableCollection ConvertToVariableCoreModel()
		{
			// Only Value is carried over; Found is not copied. Each entry becomes a DataField
			// variable with a new empty identity.
			DalsaTix.Core.Model.Variables.VariableCollection coreModelVariableValueCollection = new DalsaTix.Core.Model.Variables.VariableCollection();

			foreach (VariableValue sdkVariableValue in this)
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
				VariableValue sdkVariableValue = new VariableValue();
				// A core ComplexVariableValue is converted to the SDK ComplexVariableValue, which
				// is the type declared as known on this contract. Other values, including null,
				// are passed through unchanged.
				if (cmVariableValue.Value is DalsaTix.Core.Model.Variables.ComplexVariableValue)
				{
					DalsaTix.Core.Model.Variables.ComplexVariableValue cmComplexVariableValue = cmVariableValue.Value as DalsaTix.Core.Model.Variables.ComplexVariableValue;
					ComplexVariableValue sdkComplexVariableValue = new ComplexVariableValue();
					sdkComplexVariableValue.ConvertFromCoreModel(cmComplexVariableValue);
					sdkVariableValue.Value = sdkComplexVariableValue;
				}
				else
				{
					sdkVariableValue.Value = cmVariableValue.Value;
				}
				// Found is kept in this direction, unlike in ConvertToVariableCoreModel.
				sdkVariableValue.Found = cmVariableValue.Found;
				this.Add(sdkVariableValue);
			}
		}
	}

	/// <summary>
	/// Variable Object
	/// </summary>
	[KnownType(typeof(object[][]))]
	[KnownType(typeof(object[]))]
	[KnownType(typeof(ComplexVariableValue))]
	[XmlInclude(typeof(object[][]))]
	[XmlInclude(typeof(object[]))]
	[XmlInclude(typeof(ComplexVariableValue))]
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "VariableValue")]
	public class VariableValue : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Variables.VariableValue>
	{
		/// <summary>
		/// empty constructor
		/// </summary>
		public VariableValue()
			: base()
		{ }

		/// <summary>
		/// Gets or sets the value .
		/// </summary>
		[DataMember(Name = "Value", Order = 1, IsRequired = false)]
		public Object Value
		{
			// Declared as Object. The known types on this class let it carry object[], object[][]
			// and ComplexVariableValue besides primitive values.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a flag indicating if the variable was found in the case.
		/// </summary>
		[DataMember(Name = "Found", Order = 2, IsRequired = false)]
		public Boolean Found
		{
			get;
			set;
		}

		/// <summary>
		/// ExtensionData
		/// </summary>
		public ExtensionDataObject ExtensionData
		{
			// Holds members that this contract version does not define, so they survive being read
			// and sent back.
			get;
			set;
		}


		/// <summary>
		/// Object conversion to core model implementation
		/// </summary>
		/// <returns>CoreModel VariableValue</returns>
		public DalsaTix.Core.Model.Variables.VariableValue ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Variables.VariableValue()
			{
				Found = this.Found,
				Value = this.Value
			};
		}


		/// <summary>
		/// Object conversion from core model implementation
		/// </summary>
		/// <param name="coreModelObject">the core model object</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.VariableValue coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Found and Value are copied; the core VarId is not read by this class.
			this.Found = coreModelObject.Found;
			this.Value = coreModelObject.Value;
		}
	}
}
