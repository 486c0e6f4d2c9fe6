/*
 * Reads the verbose table XML that ComplexVariable.ConvertToXml writes.
 * ComplexVariableRowCollection takes the variablemembers element and turns each row child into a
 * ComplexVariableRow, passing that row's content through XmlConverter to the row's Cells.
 * ComplexVariableCellCollection builds one cell for each col child it is given. Each cell is
 * either an explicit typed value or, when isprocessvariable is nonzero, a reference to another
 * variable by id, owner and optional version. Both collections only read XML; their ConvertToXml
 * throws NotSupportedException, because ComplexVariable writes rows and cols itself.
 */
#region Using directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.XPath;

using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;

#endregion

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Represents a collection of Complex variable columns.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract(ItemName = "ComplexVariableCell", IsReference = true, Namespace = Constants.DalsaTixDataContractWebNamespace)]
    public class ComplexVariableCellCollection : BaseCollection<ComplexVariableCell>, IXmlConvertible
    {
        #region Public Family
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            // Only direct col children of the given node are read, in document order, and each
            // becomes one appended cell; a node with none adds nothing.
            XPathNodeIterator variableColumnIterator = xmlData.XmlNode.Select("col");
            while (variableColumnIterator.MoveNext())
            {
                ComplexVariableCell aVariableCell = new ComplexVariableCell();
                XPathNavigator isProcessNode = variableColumnIterator.Current.SelectSingleNode("isprocessvariable");
                XPathNavigator valueNode = variableColumnIterator.Current.SelectSingleNode("varvalue");

                XPathNavigator columnDisplayName = variableColumnIterator.Current.SelectSingleNode("coldisplayname");
                // A missing or empty coldisplayname keeps the cell's default name, and a missing
                // vartype likewise keeps the default type.
                if (columnDisplayName != null && !string.IsNullOrEmpty(columnDisplayName.Value))
                {
                    aVariableCell.ColumnDisplayName = columnDisplayName.Value;
                }
                XPathNavigator columnVarTypenode = variableColumnIterator.Current.SelectSingleNode("vartype");
                if (columnVarTypenode != null)
                {
                    aVariableCell.VariableType = (VariableType)columnVarTypenode.ValueAsInt;
                }

                // isprocessvariable must be present and numeric, because ValueAsInt is read
                // without a null check. 0 means an explicit value, and any other number means a
                // mapped variable.
                if (isProcessNode.ValueAsInt == 0) //If it is a explicit value
                {
                    aVariableCell.ExplicitValue = valueNode.Value;
                    if (aVariableCell.VariableType == VariableType.Bool)
                    {
                        // Bool text such as the "-1" or "0" written on export goes through
                        // VariableConverter instead of staying as raw text.
                        aVariableCell.ExplicitValue = VariableConverter.ConvertVariableValue(valueNode.Value, aVariableCell.VariableType, string.Empty, string.Empty, false, false, false, false, false, false, false);
                    }
                    // For the nullable numeric and date types and for Decimal and Byte, blank or
                    // whitespace text becomes null. Other types, such as String, keep the empty
                    // string.
                    if ((aVariableCell.VariableType == VariableType.NullableInt16 || aVariableCell.VariableType == VariableType.NullableInt32 || aVariableCell.VariableType == VariableType.NullableInt64
            || aVariableCell.VariableType == VariableType.NullableDate || aVariableCell.VariableType == VariableType.NullableDecimal
            || aVariableCell.VariableType == VariableType.Decimal || aVariableCell.VariableType == VariableType.Byte)
            && string.IsNullOrWhiteSpace(valueNode.Value))
                    {
                        aVariableCell.ExplicitValue = null;
                    }

                }
                else
                {
                    // For a mapped cell, varvalue carries the other variable's id. owner must
                    // exist because its Value is read directly, while a missing version leaves the
                    // default.
                    aVariableCell.MappedVariable = new VariableIdentity();
                    aVariableCell.MappedVariable.Id = valueNode.Value;
                    XPathNavigator ownerIdNode = variableColumnIterator.Current.SelectSingleNode("owner");
                    aVariableCell.MappedVariable.OwnerId = ownerIdNode.Value;
                    XPathNavigator versionIdNode = variableColumnIterator.Current.SelectSingleNode("version");
                    if (versionIdNode != null)
                    {
                        aVariableCell.MappedVariable.Version = versionIdNode.ValueAsDouble;
                    }

                }
                this.Add(aVariableCell);
            }
            return null;
        }
        #endregion

        #region Public Members
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // Writing is not supported here; ComplexVariable.ConvertToXml builds the col elements
            // itself.
            throw new NotSupportedException();
        }
        #endregion
    }

    /// <summary>
    /// Represents a collection of Complex variable row.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract(ItemName = "ComplexVariableRow", IsReference = true, Namespace = Constants.DalsaTixDataContractWebNamespace)]
    public class ComplexVariableRowCollection : BaseCollection<ComplexVariableRow>, IXmlConvertible
    {
        #region IXmlConvertible Members

        /// <summary>
        /// Converts from XML.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">Required Data To Convert.</param>
        /// <returns></returns>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);

            XPathNavigator variableMemberNode = xmlData.XmlNode.SelectSingleNode("variablemembers");
            // variablemembers must exist, since its Value is read without a null check. That text
            // covers all descendants, so only an element with no text anywhere is skipped.
            if (!string.IsNullOrEmpty(variableMemberNode.Value))
            {
                // Only row children are taken, so the description element written after the rows
                // is ignored.
                XPathNodeIterator RowsIterator = variableMemberNode.Select("row");

                while (RowsIterator.MoveNext())
                {
                    ComplexVariableRow aRow = new ComplexVariableRow();
                    XPathNavigator aRowNode = RowsIterator.Current;
                    // Each row gets its own XmlData positioned on the row node, with Xml set to
                    // the row's inner markup, and its Cells are filled before the row is added.
                    XmlConverter.ConvertFromXml(new XmlData(aRowNode, xmlData) { Xml = aRowNode.InnerXml }, aRow.Cells, converterFilter);
                    this.Add(aRow);
                }
            }
            return null;
        }

        #endregion

        #region Public Members
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
