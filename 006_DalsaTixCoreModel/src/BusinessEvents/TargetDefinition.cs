/*
 * Serializable definition of an event target that holds its identity, category, linked event,
 * frequency, generated SQL, condition and value, field and function codes, criteria and
 * last-modified details. Initialize sets up the child objects and stamps LastModifiedDate. It runs
 * from the constructor and before deserialization, since DataContract deserialization skips
 * constructors. ConvertFromXml reads an ExportTargetsAndEvents/TargetDefinition element, replaces
 * the identity objects with new ones and appends criteria to the existing collection.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessEvents
{
	[DataContract]
	public class TargetDefinition
	{
		public TargetDefinition()
		{
			Initialize();
		}

		[DataMember]
		public TargetDefinitionIdentity Identity { get; set; }

		[DataMember]
		public CategoryIdentity CategoryIdentity { get; set; }

		[DataMember]
		public TargetDefinitionCriteriaCollection Criteria { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public string EventId { get; set; }

		[DataMember]
		public Frequency Frequency { get; set; }

		[DataMember]
		public string GeneratedSql { get; set; }

		[DataMember]
		public string LastModifiedBy { get; set; }

		[DataMember]
		public string LastModifiedById { get; set; }

		[DataMember]
		public DateTime LastModifiedDate { get; set; }

    [DataMember]
    public string FieldId { get; set; }

    [DataMember]
    public short Function { get; set; }

    [DataMember]
    public string TargetCondition { get; set; }

    /// <summary>
    /// Declared as object, but ConvertFromXml only ever stores the element's string text here.
    /// </summary>
    [DataMember]
    public object TargetValue { get; set; }

    [DataMember]
    public EventDefinitionIdentity EventDefinitionIdentity { get; set; }

		
		/// <summary>
		/// Unlike EventDefinition.ConvertFromXml, this uses xmlData.XmlNode as given. That node
		/// must already contain ExportTargetsAndEvents, which is read without a null check. Only
		/// Description, LastModifiedBy, Criteria and each criterion's Value are optional. Every other element read
		/// below must exist.
		/// </summary>
		public void ConvertFromXml(XmlData xmlData)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", xmlData);

			XPathNavigator exportTargetsEvents = xmlData.XmlNode.SelectSingleNode("ExportTargetsAndEvents");
			XPathNavigator targetDefinition = exportTargetsEvents.SelectSingleNode("TargetDefinition");

			// With no TargetDefinition element the method returns and leaves every property as it
			// was.
			if (targetDefinition != null)
			{
				XPathNavigator iD = targetDefinition.SelectSingleNode("Id");
				// A new identity replaces the current one, so earlier Id and Name values are
				// dropped.
				Identity = new TargetDefinitionIdentity();
				Identity.Id = iD.Value;

				//Name
				XPathNavigator theName = targetDefinition.SelectSingleNode("Name");
				Identity.Name = theName.Value;

				//Description
				XPathNavigator theDescription = targetDefinition.SelectSingleNode("Description");
				if (theDescription != null)
				{
					Description = theDescription.Value;
				}

				//EventId
				XPathNavigator eventId = targetDefinition.SelectSingleNode("EventId");
				// The same EventId text goes into both the new event identity and the plain
				// EventId string, so after conversion the two always agree.
				EventDefinitionIdentity = new EventDefinitionIdentity();
				EventDefinitionIdentity.Id = eventId.Value;
      
				EventId = eventId.Value;

				//CategoryId
				XPathNavigator categoryId = targetDefinition.SelectSingleNode("CategoryId");
				CategoryIdentity = new CategoryIdentity();
				CategoryIdentity.Id = categoryId.Value;
      
				//Frequency
				XPathNavigator frequency = targetDefinition.SelectSingleNode("Frequency");
				// Parsing is case-sensitive, and a name that is not a Frequency member throws
				// ArgumentException.
				Frequency = (Frequency)Enum.Parse(typeof(Frequency), frequency.Value);

				//GeneratedSql
				StringBuilder sb = new StringBuilder(targetDefinition.SelectSingleNode("GeneratedSql").Value);
				XmlConverter.FormatSpecialCharacters(sb, false);
				GeneratedSql = sb.ToString();
      
				XPathNavigator tCondition = targetDefinition.SelectSingleNode("TargetCondition");
				TargetCondition = tCondition.Value;
				
				XPathNavigator tValue = targetDefinition.SelectSingleNode("TargetValue");
				TargetValue = tValue.Value;
      
				XPathNavigator fieldId = targetDefinition.SelectSingleNode("FieldId");
				FieldId = fieldId.Value;
				
				XPathNavigator function = targetDefinition.SelectSingleNode("Function");
				// Parsed with invariant culture, so "12" gives 12, "1.5" throws FormatException
				// and "70000" throws OverflowException.
				Function = Convert.ToInt16(function.Value, CultureInfo.InvariantCulture);
				
				//Criteria
				XPathNavigator criteria = targetDefinition.SelectSingleNode("Criteria");

				if (criteria != null)
				{
					XPathNodeIterator targetCriteria = criteria.Select("TargetDefinitionCriteria");

					// Criteria is not cleared first, so calling the method again on the same XML
					// adds every criterion a second time.
					while ((targetCriteria.MoveNext()) && (targetCriteria.Current != null))
					{
						TargetDefinitionCriteria targetDefinitionCriteria = new TargetDefinitionCriteria();

						XPathNavigator cID = targetCriteria.Current.SelectSingleNode("Id");
						targetDefinitionCriteria.Id = cID.Value;
						
						XPathNavigator dataId = targetCriteria.Current.SelectSingleNode("DataId");
						targetDefinitionCriteria.DataId = dataId.Value;
						
						XPathNavigator tdFunction = targetCriteria.Current.SelectSingleNode("Function");
						// Function must name a FunctionType member, with the same case, or a
						// numeric string, or Enum.Parse throws.
						targetDefinitionCriteria.Function = (FunctionType)Enum.Parse(typeof(FunctionType), tdFunction.Value);

						XPathNavigator tdOperator = targetCriteria.Current.SelectSingleNode("Operator");
						targetDefinitionCriteria.Operator = tdOperator.Value;
						
						XPathNavigator tdValue = targetCriteria.Current.SelectSingleNode("Value");
						// When Value is absent, the criterion keeps whatever its constructor gave
						// it.
						if (tdValue != null) targetDefinitionCriteria.Value = tdValue.Value;
						
						Criteria.Add(targetDefinitionCriteria);
					}
				}

				// The text must be in XML Schema dateTime form, or a FormatException is thrown.
				XPathNavigator lastModifiedDateNode = targetDefinition.SelectSingleNode("LastModifiedDate");
				LastModifiedDate = lastModifiedDateNode.ValueAsDateTime;

				XPathNavigator lastModifiedBy = targetDefinition.SelectSingleNode("LastModifiedBy");
				// A missing LastModifiedBy element leaves the previous name in place.
				if (lastModifiedBy != null) LastModifiedBy = lastModifiedBy.Value;

				XPathNavigator lastModifiedById = targetDefinition.SelectSingleNode("LastModifiedById");
				LastModifiedById = lastModifiedById.Value;
			}
		}

		private void Initialize()
		{
			Identity = new TargetDefinitionIdentity();
			Criteria = new TargetDefinitionCriteriaCollection();
			CategoryIdentity = new CategoryIdentity();
			EventDefinitionIdentity = new EventDefinitionIdentity();
			// Uses local time. Because this also runs before deserialization, a payload without
			// LastModifiedDate ends up with the time it was read.
			LastModifiedDate = DateTime.Now;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
