/*
 * Turns Cascade document type, subfield and column collections into the locator's model objects.
 * Each method is a lazy iterator, so nothing is converted and no license is looked up until the
 * caller enumerates the result.
 */
using System.Collections.Generic;
using Galtarix.Cascade.DocTypeLocator;
using Galtarix.Locator.DocType.Extensions;
using Galtarix.Locator.DocType.Models;

namespace Galtarix.Locator.DocType
{
    public class DocTypeLoader : IDocTypeLoader
    {
        public IEnumerable<DocumentTypeInfo> GetDocumentTypes(CscDocumentTypeInfos infos, Dictionary<int, LicenseInfo> licenses)
        {
            // A freshly built CscDocumentTypeInfoClass, paired with license key 0, is always
            // yielded before the real types. Both dictionary lookups throw KeyNotFoundException if
            // key 0 or an info's LicenseId is missing from licenses.
            yield return new DocumentTypeInfo(this, new CscDocumentTypeInfoClass(), licenses[0]);
            foreach (CscDocumentTypeInfo info in infos.ToEnumerable())
            {
                yield return new DocumentTypeInfo(this, info, licenses[info.LicenseId]);
            }
        }

        public IEnumerable<SubFieldColumn> GetSubFieldColumns(CscSubFieldColumns subFieldColumns)
        {
            foreach (CscSubFieldColumn column in subFieldColumns.ToEnumerable())
            {
                yield return new SubFieldColumn(column);
            }
        }

        public IEnumerable<SubField> GetSubFields(CscSubFields subfields)
        {
            foreach (CscSubField subfield in subfields.ToEnumerable())
            {
                // Only string and table subfields are yielded: strings become SubField, tables
                // become TableSubField. Any other field type is dropped without notice.
                if (subfield.FieldType == CscExtractionSubFieldType.CscSubFieldTypeString)
                {
                    yield return new SubField(subfield);
                }
                else if (subfield.FieldType == CscExtractionSubFieldType.CscSubFieldTypeTable)
                {
                    yield return new TableSubField(this, subfield);
                }
            }
        }
    }
}
