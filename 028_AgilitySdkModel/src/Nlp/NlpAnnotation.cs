using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Nlp
{
	// Class to represent the NlpAnnotation.
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification="This is valid")]
	public class NlpAnnotation: System.Runtime.Serialization.IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nlp.NlpAnnotation>
	{
		/// <summary>
		/// The Target of NlpAnnotation.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Name="Target", Order=1, IsRequired=false)]
		public string Target
		{
			get;
			set;
		}
		
		/// <summary>
		/// The Confidence of NlpAnnotation.
		/// </summary>
		[System.Runtime.Serialization.DataMember(Name="Confidence", Order=2, IsRequired=false)]
		public double Confidence
		{
			get;
			set;
		}
		
		/// <summary>
		/// Allows for the extensibility of this class.
		/// </summary>
		/// <value>The extension data.</value>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData
		{
			// Holds unknown members from the message so they are written back out unchanged.
			get;
			set;
		}
		
		/// <summary>
		/// Allows for the implementation of the custom conversion code published in the SDK documentation.
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Nlp.NlpAnnotation ConvertToCoreModel()
		{
			// Target and Confidence copy one to one; a null Target stays null on the core side.
			DalsaTix.Core.Model.Nlp.NlpAnnotation entity = new DalsaTix.Core.Model.Nlp.NlpAnnotation();
			entity.Target = this.Target;
			entity.Confidence = this.Confidence;
			return entity;
		}
		
		/// <summary>
		/// Allows for the implementation of the custom conversion code published in the SDK documentation.
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Nlp.NlpAnnotation coreModelObject)
		{
			// A null source stops here before Target or Confidence is overwritten.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
			this.Target = coreModelObject.Target;
			this.Confidence = coreModelObject.Confidence;
		}
	}
}
