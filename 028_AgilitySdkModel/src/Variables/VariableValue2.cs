using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

using Agility.Common.Validation;

namespace Agility.Sdk.Model.Variables
{
	/// <summary>
	/// Defines a Variable Value.
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "VariableValue2")]
	public class VariableValue2 : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Variables.VariableValue>
	{
		/// <summary>
		///  empty constructor
		/// </summary>
		public VariableValue2()
			: base()
		{ }

		/// <summary>
		/// variable id
		/// </summary>
		[DataMember(Name = "Id", Order = 1, IsRequired = false)]
		public String Id
		{
			get;
			set;
		}

		/// <summary>
		/// value
		/// </summary>
		[DataMember(Name = "Value", Order = 2, IsRequired = false)]
		public Object Value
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
		public virtual DalsaTix.Core.Model.Variables.VariableValue ConvertToCoreModel()
		{
			// Id maps to the core VarId, and Value is assigned by reference. The method is virtual
			// so VariableValue3 can add VariableType.
			return new DalsaTix.Core.Model.Variables.VariableValue()
			{
				VarId = this.Id,
				Value = this.Value
			};
		}


		/// <summary>
		/// Object conversion from core model implementation
		/// </summary>
		/// <param name="coreModelObject">the core model object</param>
		public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.VariableValue coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Id = coreModelObject.VarId;
			this.Value = coreModelObject.Value;
		}
	}


	/// <summary>
	/// Defines a List of Variable Values.
	/// </summary>
	[CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
	Name = "VariableValue2Collection")]
	public class VariableValue2Collection : BaseCollection<VariableValue2, DalsaTix.Core.Model.Variables.VariableValue>
	{
		/// <summary>
		/// Object conversion to core model implementation
		/// </summary>
		/// <returns>CoreModel VariableValueCollection</returns>
		public DalsaTix.Core.Model.Variables.VariableCollection ConvertToVariableCoreModel()
		{
			// Only Value crosses over; Id is not copied. The core variables get new empty
			// identities and the DataField type.
			DalsaTix.Core.Model.Variables.VariableCollection coreModelVariableValueCollection = new DalsaTix.Core.Model.Variables.VariableCollection();

			foreach (VariableValue2 sdkVariableValue in this)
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
			// The collection is not cleared first, and each added entry has a null Id.
			ArgumentValidator.ValidateForNotNull("Core Model VariableCollection", coreModelObject);

			foreach (DalsaTix.Core.Model.Variables.Variable cmVariableValue in coreModelObject)
			{
				VariableValue2 sdkVariableValue = new VariableValue2();
				sdkVariableValue.Value = cmVariableValue.Value;
				this.Add(sdkVariableValue);
			}
		}
	}
}
