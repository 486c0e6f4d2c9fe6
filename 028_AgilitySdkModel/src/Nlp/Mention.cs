using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Nlp
{
	// 
	// Mention.
	// 
	public class Mention: System.Runtime.Serialization.IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Nlp.Mention>
	{
		/// <summary>
		/// The Text of Mention.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Name="Text", Order=1, IsRequired=false)]
		public string Text
		{
			get;
			set;
		}
		
		/// <summary>
		/// The Confidence of Mention.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Name="Confidence", Order=2, IsRequired=false)]
		public double Confidence
		{
			get;
			set;
		}
		
		/// <summary>
		/// Keeps members the serializer does not recognise, so data from a newer contract survives
		/// a round trip through this type.
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData
		{
			get;
			set;
		}
		
		/// <summary>
		/// Allows for the implementation of the custom conversion code published in the SDK documentation.
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Nlp.Mention coreModelObject)
		{
			// A null source stops here before Text or Confidence is overwritten.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.Text = coreModelObject.Text;
			this.Confidence = coreModelObject.Confidence;
		}
		
		/// <summary>
		/// Allows for the implementation of the custom conversion code published in the SDK documentation.
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Nlp.Mention ConvertToCoreModel()
		{
			// Text and Confidence copy one to one; Confidence passes through as is, with no range
			// check in either direction.
			DalsaTix.Core.Model.Nlp.Mention entity = new DalsaTix.Core.Model.Nlp.Mention();
			entity.Text = this.Text;
			entity.Confidence = this.Confidence;
			return entity;
		}
	}
}
