using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Nlp
{
    /// <summary>
    /// Static collection class for entities.
    /// </summary>
    [CollectionDataContract(Name = "NamedEntityCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class NamedEntityCollection : BaseCollection<NamedEntity, DalsaTix.Core.Model.Nlp.NamedEntity> { }

	// Class to represent the NamedEntity.
	[DataContract(Name = "NamedEntity", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class NamedEntity: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nlp.NamedEntity>
	{
		/// <summary>
		/// The Text of NamedEntity.
		/// </summary>
		[DataMember(Name="Text", Order=1, IsRequired=false)]
		public string Text
		{
			get;
			set;
		}
		
		/// <summary>
		/// The Type of NamedEntity.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "This is valid")]
		[DataMember(Name="Type", Order=2, IsRequired=false)]
		public int Type
		{
			get;
			set;
		}
		
		/// <summary>
		/// The Subtype of NamedEntity.
		/// </summary>
		[DataMember(Name="Subtype", Order=3, IsRequired=false)]
		public int Subtype
		{
			get;
			set;
		}
		
		/// <summary>
		/// The Confidence of NamedEntity.
		/// </summary>
		[DataMember(Name="Confidence", Order=4, IsRequired=false)]
		public double Confidence
		{
			get;
			set;
		}
		
		/// <summary>
		/// The Salience of NamedEntity.
		/// </summary>
		[DataMember(Name="Salience", Order=5, IsRequired=false)]
		public double Salience
		{
			get;
			set;
		}
		
		/// <summary>
		/// The Sentiment of NamedEntity.
		/// </summary>
		[DataMember(Name="Sentiment", Order=6, IsRequired=false)]
		public double Sentiment
		{
			get;
			set;
		}
		
		/// <summary>
		/// The Mentions of NamedEntity.
		/// </summary>
		[DataMember(Name="Mentions", Order=7, IsRequired=false)]
		public Agility.Sdk.Model.Nlp.MentionCollection Mentions
		{
			get;
			set;
		}
		
		/// <summary>
		/// The LinkedData of NamedEntity.
		/// </summary>
		[DataMember(Name="LinkedData", Order=8, IsRequired=false)]
		public Agility.Sdk.Model.Nlp.NlpAnnotationCollection LinkedData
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
			// Keeps members the serializer does not recognise, so fields added to the contract
			// later survive a round trip.
			get;
			set;
		}
		
		/// <summary>
		/// Allows for the implementation of the custom conversion code published in the SDK documentation.
		/// </summary>
		/// <returns></returns>
		public DalsaTix.Core.Model.Nlp.NamedEntity ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Nlp.NamedEntity entity = new DalsaTix.Core.Model.Nlp.NamedEntity();
			entity.Confidence = this.Confidence;
			entity.Text = this.Text;
			// Enum casts in C# do not check the value, so an int with no matching NlpEntityType or
			// NlpEntitySubtype member still converts and carries through unchanged.
			entity.Type = (DalsaTix.Core.Model.Enumerations.NlpEntityType)this.Type;
			entity.Subtype = (DalsaTix.Core.Model.Enumerations.NlpEntitySubtype)this.Subtype;
			entity.Salience = this.Salience;
			entity.Sentiment = this.Sentiment;
			// A null Mentions or LinkedData is skipped; the core entity keeps whatever collection
			// it was created with.
			if (this.Mentions != null)
			{
				foreach (var item in this.Mentions)
				{
					entity.Mentions.Add(item.ConvertToCoreModel());
				}
			}

			if (this.LinkedData != null)
			{
				foreach (var item in this.LinkedData)
				{
					entity.LinkedData.Add(item.ConvertToCoreModel());
				}
			}
			return entity;
		}
		
		/// <summary>
		/// Allows for the implementation of the custom conversion code published in the SDK documentation.
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Nlp.NamedEntity coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
			this.Text = coreModelObject.Text;
			this.Confidence = coreModelObject.Confidence;
			// On the wire Type and Subtype are plain ints, so each keeps its numeric value in both
			// directions.
			this.Type = (int)coreModelObject.Type;
			this.Subtype = (int)coreModelObject.Subtype;
			this.Salience = coreModelObject.Salience;
			this.Sentiment = coreModelObject.Sentiment;
			// Existing entries are kept and the converted ones appended, so converting into the
			// same instance twice yields each mention twice.
			if (this.Mentions == null)
			{
				this.Mentions = new MentionCollection();
			}
			foreach (var item in coreModelObject.Mentions)
			{
				var mention = new Mention();
				mention.ConvertFromCoreModel(item);
				this.Mentions.Add(mention);
			}

			if (this.LinkedData == null)
			{
				this.LinkedData = new NlpAnnotationCollection();
			}
			// Items go through an 'as' cast, so an item of another type reaches
			// ConvertFromCoreModel as null. LinkedData is appended to in the same way as Mentions.
			foreach (var item in coreModelObject.LinkedData)
			{
				var annotation = new NlpAnnotation();
				annotation.ConvertFromCoreModel(item as DalsaTix.Core.Model.Nlp.NlpAnnotation);
				this.LinkedData.Add(annotation);
			}
		}
	}
}
