/*
 * Builds the results grid for a document type's simple (non-table) subfields. It groups the
 * locator field's subfield values by subfield name across all alternatives. GetColumns defines a
 * name column, a confidence column shown in percent format, and a text column, and GetResults
 * fills them with one parent row per subfield plus a child row for each alternative. The locator
 * field is fetched through the supplied function each time GetResults runs, so it always reflects
 * the field's current state. The dynamic-result methods throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Galtarix.Cascade.Project;
using Galtarix.Locator.Core.Interfaces;
using Galtarix.Locator.Core.Properties;
using Galtarix.Locator.Core.ViewModels;
using Galtarix.Locator.DocType.Models;
using Galtarix.Transformation.UI.Core;

namespace Galtarix.Locator.DocType
{
    public class DocTypeSimpleSubFieldsResultsBehaviour : ILocatorResultsBehavior
    {
        private readonly DocumentTypeInfo _documentTypeInfo;
        private readonly Func<CscXDocField> _getLocatorFieldFunc;

        public DocTypeSimpleSubFieldsResultsBehaviour(DocumentTypeInfo documentTypeInfo, Func<CscXDocField> getLocatorFieldFunc)
        {
            _documentTypeInfo = documentTypeInfo;
            _getLocatorFieldFunc = getLocatorFieldFunc;
        }

        public ObservableCollection<ColumnDescriptor> GetColumns()
        {
            return new ObservableCollection<ColumnDescriptor>
            {
                new ColumnDescriptor { DisplayName = Core_lng.SubfieldName, PropertyName = "SubFieldName" },
                new ColumnDescriptor { DisplayName = Core_lng.ConfidenceColumn, PropertyName = "Confidence", Format = "P" },
                new ColumnDescriptor { DisplayName = Core_lng.TextColumn, PropertyName = "Text" },
            };
        }

        public IEnumerable<ResultItem> GetResults()
        {
            // No results come back when there is no document type or when it reports that no
            // active simple subfields are available.
            if (_documentTypeInfo is null || !_documentTypeInfo.IsActiveSimpleSubFieldsAvailable())
            {
                return Enumerable.Empty<ResultItem>();
            }

            var locatorField = _getLocatorFieldFunc();
            if (locatorField is null)
            {
                return Enumerable.Empty<ResultItem>();
            }

            var subFieldResults = new Dictionary<string, DocTypeSubFieldResultItem>();

            // Each alternative is scanned in order, so the first alternative that contains a given
            // subfield supplies the parent row's page, text and confidence.
            for (int alternativeIndex = 0; alternativeIndex < locatorField.Alternatives.Count; alternativeIndex++)
            {
                var alternative = locatorField.Alternatives[alternativeIndex];
                for (int i = 0; i < alternative.SubFields.Count; i++)
                {
                    var oActSubField = alternative.SubFields[i];
                    if (oActSubField.FieldType == CscExtractionSubFieldType.CscSubFieldTypeTable)
                    {
                        continue;
                    }

                    // A subfield is only listed if it matches a document type subfield by name,
                    // that subfield is active, and the value is not a placeholder. The first
                    // matching name wins.
                    var docTypeSubField = _documentTypeInfo.SubFields.FirstOrDefault(subField => subField.FieldName == oActSubField.Name);
                    if (docTypeSubField is null || !docTypeSubField.IsActive || oActSubField.IsPlaceHolder)
                    {
                        continue;
                    }

                    var newItem = new DocTypeSubFieldResultItem
                    {
                        PageIndex = oActSubField.PageIndex,
                        LocatorIndex = locatorField.Index,
                        AlternativeIndex = alternativeIndex,
                        SubFieldIndex = i,
                        Text = oActSubField.Text,
                        Confidence = oActSubField.Confidence
                    };

                    // newItem is built for every occurrence but kept only for the first one of
                    // each name. Later occurrences contribute only child rows.
                    if (!subFieldResults.ContainsKey(oActSubField.Name))
                    {
                        newItem.SubFieldName = oActSubField.Name;
                        subFieldResults.Add(newItem.SubFieldName, newItem);
                    }

                    // Every occurrence, including the first, also becomes a child row, labelled
                    // with its 1-based alternative number. For example, if "Amount" occurs in
                    // alternatives 0 and 2, there is one parent row with children labelled 1 and
                    // 3.
                    var childItem = new DocTypeSubFieldResultItem
                    {
                        PageIndex = oActSubField.PageIndex,
                        LocatorIndex = locatorField.Index,
                        AlternativeIndex = alternativeIndex,
                        SubFieldIndex = i,
                        SubFieldName = string.Format(Core_lng.Alternative, alternativeIndex + 1),
                        Text = oActSubField.Text,
                        Confidence = oActSubField.Confidence,
                        ShowAllAlternatives = false,
                    };

                    subFieldResults[oActSubField.Name].Alternatives.Add(childItem);
                }
            }

            return subFieldResults.Values;
        }

        public IEnumerable<DataRowView> GetDynamicResults()
        {
            throw new NotSupportedException();
        }

        public IEnumerable<ResultItem> GetDynamicResultItems()
        {
            throw new NotSupportedException();
        }
    }
}
