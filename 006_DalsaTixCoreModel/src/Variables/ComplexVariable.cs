/*
 * Holds a variable whose value is a table of typed cells, kept in ComplexValue, and moves that
 * table between three forms. The first is the repository. The second is a verbose
 * variablemembers/row/col XML, written by ConvertToXml and read back by ConvertFromXml. The third
 * is a compact rs/r/c XML, produced by GenerateXMLFromComplexVariableMembers and parsed by
 * GetValuesForComplexVariableMembersFromXml. ConvertFromXml and
 * GenerateXMLFromComplexVariableMembers both overwrite ComplexValue, and ConvertFromXml also puts
 * the table into Value. Loading and saving each run the base Variable step first and then the
 * variable repository, and saving needs ProcessSummary to be set.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Implements complex variables.
    /// </summary>
    [DataContract(Namespace = Constants.DalsaTixDataContractWebNamespace)]
    public class ComplexVariable : Variable, IXmlConvertible
    {
        #region VariableMembers

        /// <summary>
        /// Backing field for ComplexValue; it stays null until a table is loaded, parsed or
        /// assigned, and ConvertFromXml stores the same object in Value.
        /// </summary>
        private ComplexVariableValue complexValue;

        #endregion VariableMembers

        #region Properties

        [DataMember]
        public ComplexVariableValue ComplexValue
        {
            get { return complexValue; }
            set { complexValue = value; }
        }

        #endregion Properties
        #region Public Members

        /// <summary>
        /// Converts from XML.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <param name="converterFilter">Required Data To Convert.</param>
        public override object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", xmlData);
            base.ConvertFromXml(xmlData, converterFilter);

            // The table is read only when a variablemembers child has text. A navigator's Value is
            // the concatenated text of all its descendants, so a missing or wholly empty element
            // leaves ComplexValue and Value as the base conversion set them.
            XPathNavigator iNavigator = xmlData.XmlNode.SelectSingleNode("variablemembers");
            if (iNavigator != null && !string.IsNullOrEmpty(iNavigator.Value))
            {
                this.ComplexValue = new ComplexVariableValue();
                // XmlConverter fills the new table from the same XmlData, whose node still holds
                // the variablemembers element found above.
                XmlConverter.ConvertFromXml(xmlData, this.ComplexValue, converterFilter);
                this.Value = complexValue;
            }
            // Always returns null; the result of the call is the change to this instance.
            return null;
        }


        public override XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // options must be non-null even for the full export, because this check runs before
            // the type test below.
            ArgumentValidator.ValidateForNotNull("options", options);
            // A true bool selects the short servervariable export; false or any non-bool option
            // gives the full variable element with its rows.
            if (options is bool && (bool)options)
            {
                if ((bool)options)
                {
                    // The document of existingXmlData is used only to create elements; the tree is
                    // never attached to it, and only its OuterXml string is kept at the end.
                    XmlElement xmlNode = existingXmlData.Document.CreateElement("servervariable");

                    XmlElement idNode = existingXmlData.Document.CreateElement("varname");
                    idNode.InnerText = Convert.ToString(this.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
                    xmlNode.AppendChild(idNode);

                    XmlElement vartypeNode = existingXmlData.Document.CreateElement("vartype");
                    // The type is written as its numeric Int16 value, not its name.
                    vartypeNode.InnerText = Convert.ToString((Int16)this.VariableType, System.Globalization.CultureInfo.InvariantCulture);
                    xmlNode.AppendChild(vartypeNode);

                    XmlElement varvalueNode = existingXmlData.Document.CreateElement("varvalue");
                    // GetVariableValueForExport formats Value by this variable's own type. A
                    // Complex variable gets an empty varvalue, and the short form carries no rows
                    // at all.
                    varvalueNode.InnerText = GetVariableValueForExport();
                    xmlNode.AppendChild(varvalueNode);

                    XmlElement dynamicNode = existingXmlData.Document.CreateElement("dynamic");
                    // Convert.ToInt16 on the Dynamic bool gives 1 or 0, so true is written as "1".
                    dynamicNode.InnerText = Convert.ToInt16(this.Dynamic, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    xmlNode.AppendChild(dynamicNode);

                    XmlElement categoryIdNode = existingXmlData.Document.CreateElement("categoryid");
                    // Only the short form writes categoryid, so Category must be non-null when
                    // options is true.
                    categoryIdNode.InnerText = Convert.ToString(this.Category.Id, System.Globalization.CultureInfo.InvariantCulture);
                    xmlNode.AppendChild(categoryIdNode);

                    XmlElement entityIdNode = existingXmlData.Document.CreateElement("entityid");
                    // The entity id and entity name are fixed literals, identical in both export
                    // forms.
                    entityIdNode.InnerText = "4FEE4E069417475DAC5D2C2E5C95CA49";
                    xmlNode.AppendChild(entityIdNode);

                    XmlElement entityNameNode = existingXmlData.Document.CreateElement("entityname");
                    entityNameNode.InnerText = "Default Data Grouping";
                    xmlNode.AppendChild(entityNameNode);

                    XmlElement displayNameNode = existingXmlData.Document.CreateElement("vardisplayname");
                    displayNameNode.InnerText = Convert.ToString(this.Identity.DisplayName, System.Globalization.CultureInfo.InvariantCulture);
                    xmlNode.AppendChild(displayNameNode);

                    // The built node replaces whatever XML the caller's XmlData held; that same
                    // XmlData instance is returned below.
                    existingXmlData.Xml = xmlNode.OuterXml;
                }
            }
            else
            {
                // The full form uses a variable root and writes used_in_skin and variablemembers
                // in place of categoryid.
                XmlElement xmlNode = existingXmlData.Document.CreateElement("variable");

                XmlElement idNode = existingXmlData.Document.CreateElement("varname");
                idNode.InnerText = Convert.ToString(this.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
                xmlNode.AppendChild(idNode);

                XmlElement vartypeNode = existingXmlData.Document.CreateElement("vartype");
                vartypeNode.InnerText = Convert.ToString((Int16)this.VariableType, System.Globalization.CultureInfo.InvariantCulture);
                xmlNode.AppendChild(vartypeNode);

                XmlElement varvalueNode = existingXmlData.Document.CreateElement("varvalue");
                varvalueNode.InnerText = GetVariableValueForExport();
                xmlNode.AppendChild(varvalueNode);

                XmlElement dynamicNode = existingXmlData.Document.CreateElement("dynamic");
                dynamicNode.InnerText = Convert.ToInt16(this.Dynamic, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                xmlNode.AppendChild(dynamicNode);

                XmlElement useInSkinNode = existingXmlData.Document.CreateElement("used_in_skin");
                // UseInSkin is written as 1 or 0, the same way as dynamic.
                useInSkinNode.InnerText = Convert.ToInt16(this.UseInSkin, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                xmlNode.AppendChild(useInSkinNode);
                
                XmlElement entityIdNode = existingXmlData.Document.CreateElement("entityid");
                entityIdNode.InnerText = "4FEE4E069417475DAC5D2C2E5C95CA49";
                xmlNode.AppendChild(entityIdNode);

                XmlElement entityNameNode = existingXmlData.Document.CreateElement("entityname");
                entityNameNode.InnerText = "Default Data Grouping";
                xmlNode.AppendChild(entityNameNode);

                XmlElement displayNameNode = existingXmlData.Document.CreateElement("vardisplayname");
                displayNameNode.InnerText = Convert.ToString(this.Identity.DisplayName, System.Globalization.CultureInfo.InvariantCulture);
                xmlNode.AppendChild(displayNameNode);

                // variablemembers is always written. With a null ComplexValue it stays empty, and
                // ConvertFromXml then reads back no table.
                XmlElement variableMemberNode = existingXmlData.Document.CreateElement("variablemembers");
                if (this.ComplexValue != null)
                {
                    foreach (ComplexVariableRow aRow in this.ComplexValue.Rows)
                    {
                        XmlElement aRownode = existingXmlData.Document.CreateElement("row");
                        foreach (ComplexVariableCell aCell in aRow.Cells)
                        {
                            XmlElement aColnode = existingXmlData.Document.CreateElement("col");

                            XmlElement varTypenode = existingXmlData.Document.CreateElement("vartype");
                            // Each cell's type is also written as its numeric Int16 value.
                            varTypenode.InnerText = Convert.ToString((Int16)aCell.VariableType, System.Globalization.CultureInfo.InvariantCulture);
                            aColnode.AppendChild(varTypenode);

                            XmlElement colDisplayNameNode = existingXmlData.Document.CreateElement("coldisplayname");
                            colDisplayNameNode.InnerText = Convert.ToString(aCell.ColumnDisplayName, System.Globalization.CultureInfo.InvariantCulture);
                            aColnode.AppendChild(colDisplayNameNode);

                            XmlElement varvalueColumnNode = existingXmlData.Document.CreateElement("varvalue");
                            if (aCell.VariableType != VariableType.Bool)
                            {
                                // Non-Bool cells go through VariableConverter with blank format
                                // strings and every flag off, and the result is then turned into
                                // an invariant string.
                                varvalueColumnNode.InnerText = Convert.ToString(
                                    VariableConverter.ConvertVariableValue(aCell.ExplicitValue, aCell.VariableType, string.Empty, string.Empty, false, false, false, false, false, false, false),
                                    System.Globalization.CultureInfo.InvariantCulture);

                            }
                            else
                            {
                                // Bool cells use "0" and "-1", unlike the "1" of the
                                // variable-level Bool export. An ExplicitValue of true or "True"
                                // parses to true and writes "-1". false, null, or text such as
                                // "yes" that bool.TryParse rejects all write "0".
                                bool blnVal = false;
                                varvalueColumnNode.InnerText = "0";
                                if (bool.TryParse(Convert.ToString(aCell.ExplicitValue, System.Globalization.CultureInfo.InvariantCulture), out blnVal) && blnVal)
                                {
                                    varvalueColumnNode.InnerText = "-1";
                                }
                            }
                            aColnode.AppendChild(varvalueColumnNode);

                            XmlElement ownerIdNode = existingXmlData.Document.CreateElement("owner");
                            // Cells without a MappedVariable get empty owner and version elements.
                            ownerIdNode.InnerText = aCell.MappedVariable != null ? aCell.MappedVariable.OwnerId : string.Empty;
                            XmlElement versionIdNode = existingXmlData.Document.CreateElement("version");
                            // The version uses six fixed decimals, so 1.5 becomes "1.500000".
                            versionIdNode.InnerText = aCell.MappedVariable != null ? aCell.MappedVariable.Version.ToString("0.000000", System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
                            XmlElement isprocessvariableNode = existingXmlData.Document.CreateElement("isprocessvariable");
                            isprocessvariableNode.InnerText = "0";
                            // A cell mapped to another variable by a non-blank Id is marked with
                            // "1", and its varvalue is overwritten with that Id.
                            // ComplexVariableCellCollection reads the flag to tell mapped cells
                            // from explicit ones.
                            if (aCell.MappedVariable != null && !String.IsNullOrWhiteSpace(aCell.MappedVariable.Id))
                            {
                                isprocessvariableNode.InnerText = "1";
                                varvalueColumnNode.InnerText = aCell.MappedVariable.Id;
                            }

                            // owner, version and isprocessvariable follow varvalue under the names
                            // the cell collection looks up when reading.
                            aColnode.AppendChild(ownerIdNode);
                            aColnode.AppendChild(versionIdNode);
                            aColnode.AppendChild(isprocessvariableNode);

                            // Assigning InnerXml reparses the whole accumulated string on each
                            // cell, so the col elements are copied into the row as serialized text
                            // rather than appended as nodes.
                            aRownode.InnerXml += aColnode.OuterXml;
                        }
                        // Rows are added to variablemembers the same way, as serialized text.
                        variableMemberNode.InnerXml += aRownode.OuterXml;
                    }
                    // A description holding the display name is appended after the last row. The
                    // row collection selects only row children, so it never becomes a row.
                    XmlElement descriptionNode = existingXmlData.Document.CreateElement("description");
                    descriptionNode.InnerText = this.Identity.DisplayName;
                    variableMemberNode.InnerXml += descriptionNode.OuterXml;
                }
                xmlNode.AppendChild(variableMemberNode);
                existingXmlData.Xml = xmlNode.OuterXml;
            }
            return existingXmlData;
        }

        /// <summary>
        /// Base data loads first, so Identity is already filled when its Id and OwnerId are copied
        /// into a fresh ComplexVariable that serves only as the repository request.
        /// </summary>
        public override void LoadFromRepository()
        {
            base.LoadFromRepository();
            RetrieveVariableValue aRetrieveVariabaleValue = new RetrieveVariableValue();
            aRetrieveVariabaleValue.ComplexVariable = new ComplexVariable();
            aRetrieveVariabaleValue.ComplexVariable.Identity = new VariableIdentity();
            aRetrieveVariabaleValue.ComplexVariable.Identity.Id = Identity.Id;
            aRetrieveVariabaleValue.ComplexVariable.Identity.OwnerId = Identity.OwnerId;
            // ProcessSummary is copied onto the request without a check, so a null one is passed
            // through as null.
            aRetrieveVariabaleValue.ProcessSummary = this.ProcessSummary;

            IVariableRepository iVariableRepository = RepositoryFactory.CreateVariableRepository();
            // Get the variable from the database.
            iVariableRepository.GetComplexVariable(aRetrieveVariabaleValue, false);
            // Whatever table the repository left on the request variable replaces ComplexValue;
            // Value is not touched here.
            this.ComplexValue = aRetrieveVariabaleValue.ComplexVariable.ComplexValue;
        }

        public override void SaveToRepository()
        {
            // The base variable is saved before its table is added, and ProcessSummary must be
            // non-null because its Identity is read below.
            base.SaveToRepository();
            IVariableRepository iVariableRepository = RepositoryFactory.CreateVariableRepository();
            iVariableRepository.AddComplexVariable(this, this.ProcessSummary.Identity);
        }
        #endregion

        #region Private Methods

        #region EmptyGeneratedxml
        /// <summary>
        /// Produces an rs element with tr, tc and td all set to 0, the form used for a table with
        /// no rows; it neither reads nor changes this instance.
        /// </summary>
        public XmlData ConstructXMLForEmptyComplexVariable()
        {
            XmlData existingXmlData = new XmlData();
            int recordcount = 0;
            XmlDocument header = new XmlDocument();
            XmlElement xmlNode = header.CreateElement("rs");
            xmlNode.SetAttribute("tr", recordcount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlNode.SetAttribute("tc", recordcount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            xmlNode.SetAttribute("td", recordcount.ToString(System.Globalization.CultureInfo.InvariantCulture));
            existingXmlData.Xml = xmlNode.OuterXml;
            return existingXmlData;
        }
        #endregion

        #region GenerateXMLFromComplexVariableMembers
        /// <summary>
        /// The input is passed through VariableConverter first. A result that is not a
        /// ComplexVariableValue but has non-empty text is returned as that text, untouched. A null
        /// or empty result falls back to the table already in ComplexValue. A ComplexVariableValue
        /// replaces ComplexValue before being serialized.
        /// </summary>
        public string GenerateXMLFromComplexVariableMembers(object value)
        {
            value=VariableConverter.ConvertToComplexVariableValueIfRequired(value);
            ComplexVariableValue complexvariablevalue = value as ComplexVariableValue;
            if (complexvariablevalue == null)
            {
                if (!(value == null) && !string.IsNullOrEmpty(value.ToString()))
                {
                    return value.ToString();
                }
            }
            else
            {
                this.ComplexValue = complexvariablevalue;
            }
            XmlData xmlData = new XmlData();
            // With no table or with zero rows, the empty rs form from
            // ConstructXMLForEmptyComplexVariable is returned.
            if (this.ComplexValue != null && this.ComplexValue.Rows.Count > 0)
            {

                XmlDocument header = new XmlDocument();
                XmlElement xmlNode = header.CreateElement("rs");
                // tr is the row count, tc is the first row's cell count and td is one less than
                // tc. For 3 rows of 4 cells this gives tr="3" tc="4" td="3"; only the first row's
                // width is counted.
                xmlNode.SetAttribute("tr", this.ComplexValue.Rows.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlNode.SetAttribute("tc", this.ComplexValue.Rows[0].Cells.Count.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmlNode.SetAttribute("td", (this.ComplexValue.Rows[0].Cells.Count - 1).ToString(System.Globalization.CultureInfo.InvariantCulture));
                foreach (ComplexVariableRow aRow in this.ComplexValue.Rows)
                {
                    // Create the row element
                    XmlElement aRownode = header.CreateElement("r");
                    foreach (ComplexVariableCell aCell in aRow.Cells)
                    {
                        // create the cell element
                        XmlElement aCellNode = header.CreateElement("c");

                        // Add the tags for the cell element
                        int int16 = (int)aCell.VariableType;
                        // t holds the numeric VariableType and n the column name.
                        aCellNode.SetAttribute("t", int16.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        aCellNode.SetAttribute("n", Convert.ToString(aCell.ColumnDisplayName, System.Globalization.CultureInfo.InvariantCulture));

                        // Add the content for the cell element
                        if (aCell.ExplicitValue != null)
                        {
                            // Date cells are written as universal time in the ISO format with
                            // milliseconds. Other values use their own ToString, and a null value
                            // leaves the c element empty.
                            if (aCell.VariableType == VariableType.Date || aCell.VariableType == VariableType.NullableDate)
                            {
                                aCellNode.InnerText =
                                    VariableConverter.ConvertToUniversalTime(aCell.ExplicitValue,
                                        VariableDateFormat.ISODateWithMilliseconds).ToString();
                            }
                            else
                            {
                                aCellNode.InnerText = aCell.ExplicitValue.ToString();
                            }
                        }

                        // Add the cell element to the row element
                        aRownode.AppendChild(aCellNode);
                    }

                    // Add the row element to the result set element
                    xmlNode.AppendChild(aRownode);
                }
                xmlData.Xml = xmlNode.OuterXml;
            }
            else
            {
                xmlData = this.ConstructXMLForEmptyComplexVariable();
            }

            return xmlData.Xml.ToString();
        }
        #endregion

        #region GetValuesForComplexVariableMembersFromXML

        /// <summary>
        /// Builds a new ComplexVariable from the compact rs/r/c form and returns it, leaving this
        /// instance unchanged. A null or empty string, or an rs with no r rows, yields a
        /// ComplexVariable whose ComplexValue is null. A non-empty string must contain an rs
        /// element, or the null result of SelectSingleNode makes Select throw.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Need method to allow build to succeed")]
        public ComplexVariable GetValuesForComplexVariableMembersFromXml(string xml)
        {
            // Declare the complex variable. 
            ComplexVariable aVariable = null;

            // Create the complex variable from the XML.
            if (!string.IsNullOrEmpty(xml))
            {
                XmlData xmlData = new XmlData(xml);
                XPathNavigator navigator = xmlData.XmlDocument.CreateNavigator();
                xmlData.XmlNode = navigator;

                XPathNodeIterator rowIterator = xmlData.XmlNode.SelectSingleNode("rs").Select("r");
                while (rowIterator.MoveNext())
                {
                    // The result and its table are created lazily on the first row, which is why
                    // an rs with no rows returns a variable with a null ComplexValue.
                    if (aVariable == null)
                    {
                        aVariable = new ComplexVariable();
                    }
                    if (aVariable.ComplexValue == null)
                    {
                        aVariable.ComplexValue = new ComplexVariableValue();
                    }

                    // Create a row for the variable.
                    ComplexVariableRow aRow = new ComplexVariableRow();

                    // Iterate through the columns
                    XPathNodeIterator colIterator = rowIterator.Current.Select("c");
                    while (colIterator.MoveNext())
                    {
                        ComplexVariableCell aCell = new ComplexVariableCell();
                        // t is parsed as an Int16 and cast to VariableType; a missing or
                        // non-numeric t makes Convert.ToInt16 throw.
                        aCell.VariableType = (VariableType)Convert.ToInt16(colIterator.Current.GetAttribute("t", string.Empty), System.Globalization.CultureInfo.InvariantCulture);

                        // The cell text is kept as a string whatever the type, so numbers and
                        // dates come back as text.
                        aCell.ExplicitValue = colIterator.Current.ValueAs(typeof(string));
                        string colHeader = colIterator.Current.GetAttribute("n", string.Empty);
                        // An unnamed cell is named after its 1-based position in the row, so an
                        // unnamed second cell becomes "Column2".
                        aCell.ColumnDisplayName = string.IsNullOrEmpty(colHeader) ? "Column" + colIterator.CurrentPosition.ToString(System.Globalization.CultureInfo.InvariantCulture) : colHeader;

                        // Empty text becomes null for every type except String and NullableString,
                        // where an empty string is kept as a value.
                        if (aCell.VariableType != VariableType.String && aCell.VariableType != VariableType.NullableString && aCell.ExplicitValue is string)
                        {
                            if (string.IsNullOrEmpty((string)aCell.ExplicitValue))
                            {
                                aCell.ExplicitValue = null;
                            }
                        }
                        aRow.Cells.Add(aCell);
                    }
                    aVariable.ComplexValue.Rows.Add(aRow);
                }
            }
            // The method never returns null.
            if (aVariable == null)
            {
                aVariable = new ComplexVariable();
            }
            return aVariable;
        }

        #endregion

        /// <summary>
        /// This Method Supports to Export Variable Value
        /// </summary>
        /// <returns></returns>
        private string GetVariableValueForExport()
        {
            string variableValue = string.Empty;
            // Formats Value by this variable's own type for the varvalue element. A Bool true
            // becomes "1" through Convert.ToInt16, unlike the "-1" used for Bool cells. A Complex
            // variable exports an empty string.
            switch (this.VariableType)
            {
                case VariableType.NullableDate:
                case VariableType.Date:
                    // A blank date gives an empty string; otherwise the value is converted to
                    // universal time without milliseconds. Value must be non-null, because
                    // ToString is called on it.
                    if (!string.IsNullOrWhiteSpace(Value.ToString()))
                    {
                        variableValue = VariableConverter.ConvertToUniversalTime(
                            Convert.ToDateTime(Value, System.Globalization.CultureInfo.InvariantCulture),
                            VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
                    }
                    break;
                case VariableType.Bool:
                    variableValue = Convert.ToInt16(Value, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case VariableType.Entity:
                case VariableType.Checklist:
                    variableValue = Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case VariableType.Complex:
                    variableValue = string.Empty;
                    break;
                default:
                    // Every other type is written as its invariant-culture string.
                    variableValue = Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
            }
            return variableValue;
        }
        #endregion
    }
}
