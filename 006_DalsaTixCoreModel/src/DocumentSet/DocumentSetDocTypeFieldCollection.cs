/*
 * Holds document-set field definitions as a serializable collection and can rewrite each field's
 * Value in place so that it matches the field's declared FieldType.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.DocumentSet
{
	[CollectionDataContract]
	public class DocumentSetDocTypeFieldCollection : BaseCollection<DocumentSetDocTypeField>
    {
        /// <summary>
        /// The items are changed in place and no new collection is built. An empty collection does
        /// nothing.
        /// </summary>
        public void ConvertFieldValuesBasedOnFieldType()
        {
            foreach (DocumentSetDocTypeField field in this)
            {

                // Only String, Bool, Number and Date are converted. Any other FieldType leaves
                // Value as it was. Number is converted as VariableType.Double, so a number field
                // holds whatever VariableConverter produces for a double.
                switch (field.FieldType)
                {
                    case DocumentSetFieldType.String:
                        field.Value = VariableConverter.ConvertVariableValue(field.Value, VariableType.String);
                        break;
                    case DocumentSetFieldType.Bool:
                        field.Value = VariableConverter.ConvertVariableValue(field.Value, VariableType.Bool);
                        break;
                    case DocumentSetFieldType.Number:
                        field.Value = VariableConverter.ConvertVariableValue(field.Value, VariableType.Double);
                        break;
                    case DocumentSetFieldType.Date:
                        field.Value = VariableConverter.ConvertVariableValue(field.Value, VariableType.Date);
                        break;
                }

            }
          
           

        }

    }
}
