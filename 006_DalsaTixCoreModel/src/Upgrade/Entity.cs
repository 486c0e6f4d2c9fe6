/*
 * Turns an entity XML string into an SPPEntity. Field types named SPPEntity become FormSection,
 * each Choice field that holds a StaticListId becomes a Lookups field, and XmlConverter
 * deserializes the result. The scan reads positions from the unchanged sourceXml while edits go
 * into RealSourceXml, and offset carries the length change made so far.
 */
using System;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Entities;

using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Upgrade
{
    public class Entity
    {
        #region Public Methods

        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public SPPEntity CreateEntityFromXml(string entityXml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("entityXml", entityXml);

            // Both replacements are exact ordinal text matches and affect every occurrence.
            string sourceXml = entityXml.Replace("<FieldObjectType>SPPEntity</FieldObjectType>", "<FieldObjectType>FormSection</FieldObjectType>").Replace("<FieldType>SPPEntity</FieldType>", "<FieldType>FormSection</FieldType>");
            string RealSourceXml = sourceXml;
            int startIndex = 0;
            int endIndex = 0;
            int offset = 0;

            // Each pass handles one <Field>…</Field> pair and then resumes at that field's closing
            // tag. A tag with attributes, such as <Field id="1">, is not matched.
            while (sourceXml.IndexOf("<Field>", startIndex, StringComparison.OrdinalIgnoreCase) > -1)
            {
                // find start of <Field>
                startIndex = sourceXml.IndexOf("<Field>", startIndex, StringComparison.OrdinalIgnoreCase);

                // find end of </Field>
                endIndex = sourceXml.IndexOf("</Field>", startIndex, StringComparison.OrdinalIgnoreCase);

                string returnXml = string.Empty;
                // see if we have <Type>Choice</Type>
                int typeStartIndex = sourceXml.IndexOf("<Type>Choice</Type>", startIndex, (endIndex - startIndex), StringComparison.OrdinalIgnoreCase);
                if (typeStartIndex > -1)
                {
                    returnXml = RealSourceXml.Substring(0, typeStartIndex + offset);
                    int length = 0;
                    // see if it was a choice or a StaticList
                    if (sourceXml.IndexOf("<StaticListId>", startIndex, (endIndex - startIndex), StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        returnXml += "<Type>Lookups</Type>";
                        length = "<Type>Lookups</Type>".Length;
                    }
                    else
                    {
                        returnXml += "<Type>Choice</Type>";
                        length = "<Type>Choice</Type>".Length;
                    }

                    returnXml += RealSourceXml.Substring(typeStartIndex + offset + "<Type>Choice</Type>".Length);
                    // Lookups is one character longer than Choice, so offset grows by one for each
                    // converted field. After two conversions, position p in sourceXml sits at p +
                    // 2 in RealSourceXml.
                    offset += length - "<Type>Choice</Type>".Length;

                    RealSourceXml = returnXml;
                }

                startIndex = endIndex;
            }

            return (SPPEntity)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(RealSourceXml, typeof(SPPEntity));
        }
        #endregion
    }
}
