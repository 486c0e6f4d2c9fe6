using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Integration.CCM;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Integration.CCM
{
	/// <summary>
	/// Represents the CCM Data Backbone Processor class.
	/// </summary>
	public static class CCMDataBackboneProcessor
	{
		/// <summary>
		/// Add the child Field Sets to the parent Field Set.
		/// </summary>
		/// <param name="complexElement">The complex element that contains the child Field Sets.</param>
		/// <param name="parentFieldSet">The parent Field Set.</param>
		/// <param name="allComplexElements">The collection that contains all the complex element in the schema.</param>
		/// <param name="xs">The namespace of the schema</param>
		private static void AddChildFieldSetsToParent(
			XElement complexElement,
			CCMDataBackboneFieldSet parentFieldSet,
			IEnumerable<XElement> allComplexElements,
			XNamespace xs)
		{
			// Determine if the current element is a Field Set, or a Field
			// Once we know we're working with a Field Set, set the appropriate object as a Field Set
			// We'll recursively call this method to add children Field Sets to the Field Set objects
			IEnumerable<XElement> elementsElements = complexElement.Descendants(xs + "element");

			// Descendants never returns null, so this check always passes. Because Descendants is
			// used rather than Elements, nested element declarations are also visited at this
			// level.
			if (elementsElements != null)
			{
				foreach (XElement element in elementsElements)
				{
					// Determine if the element is a Field Set
					if (element.Attribute("type").Value.StartsWith("ns:", StringComparison.OrdinalIgnoreCase))
					{
						// It is a Field Set
						XElement currentFieldSetComplexType = allComplexElements.FirstOrDefault(ce => ce.FirstAttribute != null &&
							ce.FirstAttribute.Value == element.Attribute("type").Value.Remove(0, 3));

						CCMDataBackboneFieldSet childFieldSet = new CCMDataBackboneFieldSet();
						childFieldSet.Name = element.Attribute("name").Value;
						childFieldSet.FieldSetType = element.Attribute("type").Value;
						// Any maxOccurs attribute marks a collection, even maxOccurs="1".
						childFieldSet.IsCollection = element.Attribute("maxOccurs") != null;

						// Recursion follows type references with no visited set, so a schema whose
						// types refer back to themselves never terminates. When no complexType
						// matches, the null passed here throws on the Descendants call.
						AddChildFieldSetsToParent(currentFieldSetComplexType, childFieldSet, allComplexElements, xs);

						parentFieldSet.FieldSets.Add(childFieldSet);
					}
					else
					{
						// it is a Field
						CCMDataBackboneField field = new CCMDataBackboneField();
						field.Name = element.Attribute("name").Value;
						field.FieldType = element.Attribute("type").Value;

						parentFieldSet.Fields.Add(field);
					}
				}
			}
		}

		/// <summary>
		/// Adds the fieldset tags.
		/// </summary>
		/// <param name="fieldSets">The fieldsets.</param>
		/// <param name="parentElement">the parent XML element.</param>
		private static void AddFieldSetTags(CCMDataBackboneFieldSetCollection fieldSets, XElement parentElement)
		{
			foreach (CCMDataBackboneFieldSet fieldSet in fieldSets)
			{
				// Create the element and add it to the parent element
				XElement childElement = new XElement(fieldSet.Name, string.Empty);
				// Child field sets are added before fields, so in the empty XML nested sets come
				// ahead of plain fields in each element.
				AddFieldSetTags(fieldSet.FieldSets, childElement);
				AddFieldTags(fieldSet.Fields, childElement);
				parentElement.Add(childElement);
			}
		}

		/// <summary>
		/// Adds the field tags.
		/// </summary>
		/// <param name="fields">The collection of fields.</param>
		/// <param name="parentElement">The parent XML element.</param>
		private static void AddFieldTags(CCMDataBackboneFieldCollection fields, XElement parentElement)
		{
			foreach (CCMDataBackboneField field in fields)
			{
				// Add the field element
				XElement childElement = new XElement(field.Name, string.Empty);
				parentElement.Add(childElement);
			}
		}

		/// <summary>
		/// Gets the data backbone field set from XSD.
		/// </summary>
		/// <param name="xsd">The xml schema(xsd).</param>
		/// <returns>CCM Data Backbone.</returns>
		public static CCMDataBackbone GetDataBackboneFieldSetFromXSD(
			string xsd)
		{
			CCMDataBackbone dataBackbone = new CCMDataBackbone();

			try
			{
				// The dynamically generated schema will always be denoted using the xs namespace.
				//Document the schema to get the element names for use later
				XDocument xsdDoc = XDocument.Parse(xsd, LoadOptions.None);
				XNamespace xs = XNamespace.Get("http://www.w3.org/2001/XMLSchema");

				//First get the TABLENAME extension -
				//Go into the xsd:extension inside the extension element with a base of the TABLENAME
				//Strip off the "ns:" to get the name of tag with that type
				string xsdTypeName = xsdDoc.Descendants(xs + "extension").FirstOrDefault().Attribute("base").Value.Remove(0, 3);

				//From that we get the tag name to be used in the XML document
				XElement effectiveDateElement = xsdDoc.Descendants(xs + "extension").FirstOrDefault().Attribute("base").Parent.Parent.Parent.Parent;
				dataBackbone.Name = effectiveDateElement.FirstAttribute.Value;
				dataBackbone.Format = "published";

				// Add the fields and fieldsets
				foreach (XElement element in xsdDoc.Descendants(xs + "complexType").FirstOrDefault(ce => ce.FirstAttribute != null &&
					ce.FirstAttribute.Value == xsdTypeName).Descendants(xs + "element"))
				{
					CCMDataBackboneFieldSet dataBackboneFieldSet = new CCMDataBackboneFieldSet();
					dataBackboneFieldSet.Name = element.Attribute("name").Value;
					dataBackboneFieldSet.FieldSetType = element.Attribute("type").Value;

					// Setup child Field Sets and Fields by finding the complex node that describes this fieldset
					AddChildFieldSetsToParent(
						xsdDoc.Descendants(xs + "complexType").FirstOrDefault(ce => ce.FirstAttribute != null &&
							ce.FirstAttribute.Value == element.Attribute("type").Value.Remove(0, 3)),
						dataBackboneFieldSet,
						xsdDoc.Descendants(xs + "complexType"),
						xs);

					// Done with this FieldSet, add it to the collection
					dataBackbone.FieldSets.Add(dataBackboneFieldSet);
				}
			}
			catch (System.Exception sysEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.SystemXmlError, sysEx);
			}

			return dataBackbone;
		}

		/// <summary>
		/// Create an XML document from the data backbone object.
		/// </summary>
		/// <param name="dataBackbone">The data backbone to convert to XML.</param>
		/// <returns>A string containing the serialized xml document.</returns>
		public static string CreateDataBackboneXml(CCMDataBackbone dataBackbone)
		{
			ArgumentValidator.ValidateForNotNull("dataBackbone", dataBackbone);
			XDocument xmlDocument = new XDocument();

			// This is the root element
			XElement rootElement = new XElement(dataBackbone.Name);
			foreach (CCMDataBackboneFieldSet fieldset in dataBackbone.FieldSets)
			{
				// Create the FieldSet tags
				XElement fieldSetElement = new XElement(fieldset.Name);
				AddFieldSetTags(fieldset.FieldSets, fieldSetElement);
				AddFieldTags(fieldset.Fields, fieldSetElement);

				rootElement.Add(fieldSetElement);
			}

			xmlDocument.Add(rootElement);

			// ToString writes the document without an XML declaration.
			return xmlDocument.ToString();
		}

		/// <summary>
		/// Processes the backbone field.
		/// </summary>
		/// <param name="backboneVariableId">The backbone variable identifier.</param>
		/// <param name="variableValue">The variable value.</param>
		/// <param name="updateCall">if set to <c>true</c> [update call].</param>
		/// <param name="variableInfo">The retrieved variable information.</param>
		/// <param name="dataBackboneVariableFieldCollection">The data backbone variable field collection.</param>
		public static void ProcessBackboneField(
			string backboneVariableId,
			string variableValue,
			bool updateCall,
			RetrieveVariableValue variableInfo,
			RuntimeDataBackboneVariableFieldCollection dataBackboneVariableFieldCollection)
		{
			ArgumentValidator.ValidateForNotNull("dataBackboneVariableFieldCollection", dataBackboneVariableFieldCollection);
			RuntimeDataBackboneVariableField dataBackboneVariableField = new RuntimeDataBackboneVariableField();
			dataBackboneVariableField.VariableId = backboneVariableId;
			// Every backbone field gets this fixed type code.
			dataBackboneVariableField.VariableType = (short)32750;

			// Build the value by checking if we need to extract the old custom value or the variable value from the simple variable
			if (variableInfo != null && variableInfo.SimpleVariable != null && !string.IsNullOrEmpty((string)variableInfo.SimpleVariable.Value))
			{
				dataBackboneVariableField.VariableValue = variableInfo.SimpleVariable.Value;
			}
			else
			{
				dataBackboneVariableField.VariableValue = variableValue;
			}

			dataBackboneVariableField.Update = updateCall;
			dataBackboneVariableFieldCollection.Add(dataBackboneVariableField);
		}
	}
}
