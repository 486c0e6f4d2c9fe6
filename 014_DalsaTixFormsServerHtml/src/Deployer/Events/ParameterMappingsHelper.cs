/*
 * Copies a form event's parameter mappings into new Parameter objects and serializes them to a
 * parameters XML string for deployment, and can read such a string back. RetrieveParameterXml
 * drives the work. For each parameter it may add a resolved connection string element to an XML
 * query value using the session variables, then limits backslash runs and asks GenerateMembers to
 * label each member as dropdown, column or its own value. GenerateMembers uses the form given to
 * the constructor. ConvertParametersToXml serializes the copies and strips the xsd and xsi
 * namespace declarations; ConvertParametersFromXml deserializes and does not use the form.
 */
namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Common.Xml;
    using DalsaTix.Integration.Common.Xml;

    /// <summary>
    /// <para><b>Description</b></para>
    /// <para> Responsible for Parameter Mappings that will transform them in an Xml string</para> 
    /// </summary>
    public class ParameterMappingsHelper
    {
        /// <summary>
        /// Used twice: as a case-insensitive substring test on the raw value, and as the exact,
        /// case-sensitive element name looked up after parsing.
        /// </summary>
        const string ConnectionsStringVariable = "connectionstringvariable";
        const string ConnectionString = "connectionstring";
        const string StrSessionVariableConnection = " @TempConnectionStringVar_{0}@ ";
        const char LookForBackSlashChar = '\\';
        /// <summary>
        /// Four backslash characters; LookForBackSlash is two and LookForBackSlashChar is one.
        /// </summary>
        const string ReplaceBackSlash = "\\\\\\\\";
        const string ReplaceBackSlash1 = "\\\\";
        const string LookForBackSlash = "\\\\";
        /// <summary>
        /// Set once by the constructor and read only by GenerateMembers, for field types and
        /// table-column drop-down checks.
        /// </summary>
        private Form form;
        #region .C'Tor

        public ParameterMappingsHelper(Form form)
        {
            this.form = form;
        }
        #endregion 

        #region public methods

        /// <summary>
        /// Responsible converting FormParameter collection to Xml string
        /// </summary>
        /// <param name="parameterCollection">Colleciton of Class FormParameter from the wcf service</param>
        /// <param name="arraySessionVars">used to replace connection string variables found in queries with real values from session variables</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Passing by ref by design")]
        public string RetrieveParameterXml(ParameterCollection parameterCollection, SessionVariableCollection arraySessionVars)
        {
            // Both collections are required, even when no parameter refers to a connection string
            // variable.
            ArgumentValidator.ValidateForNotNull("parameterCollection", parameterCollection);
            ArgumentValidator.ValidateForNotNull("arraySessionVars", arraySessionVars);
            // Receives new copies of each parameter, so the loop only reads from the input
            // collection.
            ParameterCollection tempParameter = new ParameterCollection();
            foreach (Parameter parameter in parameterCollection)
            {
                Parameter deployParameter = new Parameter();
                deployParameter.Field = parameter.Field;
                deployParameter.Name = parameter.Name;
                deployParameter.Source = parameter.Source;
                deployParameter.Selection = parameter.Selection;
                tempParameter.Add(deployParameter);

                // A StringBuilder built from a null string is empty, so a null Value ends up as an
                // empty string.
                StringBuilder queryStringBuilderForSessionValue = new StringBuilder(parameter.Value);
                // Cheap case-insensitive text check before parsing; any value that mentions the
                // variable name is parsed as XML, so it must be well-formed.
                if (parameter.Value != null
                    && parameter.Value.IndexOf(ConnectionsStringVariable, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    XmlDocument xmlDocSessionVariableValue = XmlHelper.GetXmlDocument(
                        queryStringBuilderForSessionValue.ToString(),
                        null);
                    XmlNodeList connectionStringNodeList = xmlDocSessionVariableValue.GetElementsByTagName(
                        ConnectionString);
                    // If the value already has a connectionstring element, nothing is added.
                    if (connectionStringNodeList.Count == 0)
                    {
                        XmlNodeList connectionStringVarNodeList = xmlDocSessionVariableValue.GetElementsByTagName(
                            ConnectionsStringVariable);
                        // Only the first connectionstringvariable element is used; any others are
                        // left as they are.
                        if (connectionStringVarNodeList.Count > 0)
                        {
                            XmlNode cnStringVarNode = connectionStringVarNodeList[0];
                            // The new element takes the variable element's namespace, so it sits
                            // beside it in the same namespace.
                            XmlNode newConnStrNode = xmlDocSessionVariableValue.CreateNode(
                                XmlNodeType.Element,
                                string.Empty,
                                ConnectionString,
                                cnStringVarNode.NamespaceURI);
                            string connectionvarValue = cnStringVarNode.InnerText;
                            // Null when no session variable name matches exactly, or when the
                            // matching variable's own Value is null.
                            string value = GetConnectionStringValue(arraySessionVars, connectionvarValue);
                            if (value != null)
                            {
                                newConnStrNode.InnerText = value;
                            }
                            else
                            {
                                // Without a value, the placeholder carrying the variable name is
                                // written so that it can be resolved later.
                                newConnStrNode.InnerText = string.Format(
                                    CultureInfo.InvariantCulture, StrSessionVariableConnection, connectionvarValue);
                            }

                            // InsertAfter needs the variable element to be a direct child of the
                            // root element, or it throws. Example:
                            // <q><connectionstringvariable>Db1</connectionstringvariable></q> with
                            // session variable Db1 = "Server=x" becomes
                            // <q><connectionstringvariable>Db1</connectionstringvariable><connectionstring>Server=x</connectionstring></q>.
                            xmlDocSessionVariableValue.DocumentElement.InsertAfter(
                                newConnStrNode, cnStringVarNode);
                            // From here on the value is the document's OuterXml, not the original
                            // text.
                            queryStringBuilderForSessionValue.Clear();
                            queryStringBuilderForSessionValue.Append(xmlDocSessionVariableValue.OuterXml);
                        }
                    }
                }

                // The loop copies characters but drops a backslash when the output already ends
                // with two, so each run of backslashes is capped at two. For example, a, three
                // backslashes, b gives a\\b.
                char[] characterArray = queryStringBuilderForSessionValue.ToString().ToCharArray();
                string returnString = string.Empty;
                // All four branches append; the only case skipped is a backslash arriving when the
                // output already ends with two backslashes.
                for (int charIndex = 0; charIndex < characterArray.Length; charIndex++)
                {
                    char thisChar = characterArray[charIndex];
                    // The first character is always kept, even a backslash.
                    if (charIndex == 0)
                    {
                        returnString += thisChar.ToString();
                    }
                    else if (!returnString.EndsWith(LookForBackSlash, StringComparison.OrdinalIgnoreCase)
                             && characterArray[charIndex] == LookForBackSlashChar)
                    {
                        returnString += thisChar.ToString();
                    }
                    else if (returnString.EndsWith(LookForBackSlash, StringComparison.OrdinalIgnoreCase)
                             && characterArray[charIndex] != LookForBackSlashChar)
                    {
                        returnString += thisChar.ToString();
                    }
                    else if (!returnString.EndsWith(LookForBackSlash, StringComparison.OrdinalIgnoreCase)
                             && characterArray[charIndex] != LookForBackSlashChar)
                    {
                        returnString += thisChar.ToString();
                    }
                }

                /*
                * Fix for sql commands with backslahes
                */
                returnString = returnString.Replace(LookForBackSlash, ReplaceBackSlash);
                // Replace doubles every pair, so a run of two or more backslashes ends as exactly
                // four, while a lone backslash stays single. Tracing a\\\b: the cap gives a\\b,
                // then the replace gives a\\\\b.
                deployParameter.Value = returnString;
                deployParameter.Direction = parameter.Direction;
                deployParameter.DataType = parameter.DataType;
                deployParameter.PrelimDataType = parameter.PrelimDataType;
                deployParameter.Subfield = parameter.Subfield;

                /* Special Conversion required for Returning DataSet*/
                var generatedMembers = GenerateMembers(
                    parameter.Member,
                    parameter.ParamDirection == ParameterDirection.Return,
                    ParameterTypeEvaluator.IsDataSetType(parameter.DataType));
                // GenerateMembers returns null only when parameter.Member is null; the copy then
                // keeps the Member value it was constructed with.
                if (generatedMembers != null)
                {
                    deployParameter.Member = generatedMembers;
                }

                // Array elements are copied field by field. An element whose field collection is
                // null is still added, with its own collection left unset.
                if (parameter.ArrayElement != null)
                {
                    deployParameter.ArrayElement = new ArrayElementCollection();
                    // Only Field, Name, Source, FieldType and Value of each field are copied, plus
                    // each element's ElementType.
                    foreach (ArrayElement arrayElement in parameter.ArrayElement)
                    {
                        ArrayElement temp = new ArrayElement();
                        if (arrayElement.ArrayElementFieldCollection != null)
                        {
                            ArrayElementFieldCollection deployArrayElementFieldCollection = new ArrayElementFieldCollection();
                            foreach (ArrayElementField arrayElementField in arrayElement.ArrayElementFieldCollection)
                            {
                                ArrayElementField deployArrayElementField = new ArrayElementField();

                                deployArrayElementField.Field = arrayElementField.Field;
                                deployArrayElementField.Name = arrayElementField.Name;
                                deployArrayElementField.Source = arrayElementField.Source;

                                deployArrayElementField.FieldType = arrayElementField.FieldType;
                                deployArrayElementField.Value = arrayElementField.Value;
                                deployArrayElementFieldCollection.Add(deployArrayElementField);
                            }

                            temp.ArrayElementFieldCollection = deployArrayElementFieldCollection;
                        }

                        deployParameter.ArrayElement.Add(temp);
                        temp.ElementType = arrayElement.ElementType;
                    }
                }
            }

            // Wraps the copies in the serializable parameters root before turning them into XML
            // text.
            parameters parameters = new parameters { param = tempParameter };
            string result = ConvertParametersToXml(parameters);
            return result.ToString();
        }

        /// <summary>
        /// This method creates param nodes.
        /// </summary>
        /// <param name="parametersAsXml"></param>
        /// <returns></returns>
        public parameters ConvertParametersFromXml(string parametersAsXml)
        {
            // Null or empty input returns null instead of throwing. Otherwise XmlConverter
            // deserializes the text, and any error reaches the caller unchanged through the
            // rethrow.
            try
            {
                parameters parameters = null;
                if (!string.IsNullOrEmpty(parametersAsXml))
                {
                    parameters = (parameters)XmlConverter.ConvertFromXml(parametersAsXml, typeof(parameters));
                }

                return parameters;
            }
            catch (Exception)
            {
                throw;
            }
        }


        #endregion 

        #region private methods

        /// <summary>
        /// Parses the 'Member' property of IHttpEventParameter.  From the 'Member' properry, it determines which of the nodes (value, dropdown, or column) are required in the response.
        /// The base <param> node will always be "param".  The child nodes will be any combination of <value>, <dropdown>, or <column> nodes - maximum of 3.
        /// </summary>
        /// <remarks>Meanings of the nodes:  
        /// <value> = a label to be placed on the target control
        /// <dropdown> = name of the dropdown control that is the target of the action event
        /// <column> = the column within a data structure (table or grid) that is to be populated</remarks>
        /// <param name="members"></param>
        /// <param name="isReturnParameter"></param>
        /// <param name="returningDataSet"></param>
        private MemberCollection GenerateMembers(MemberCollection members, bool isReturnParameter, bool returningDataSet)
        {
            // Null input returns null so that the caller keeps its default; otherwise a new
            // collection is built in the same order as the input.
            if (members != null)
            {
                // i is the index of the copy just added, so membersTemp[i] is always that copy; it
                // has to advance once per member.
                int i = 0;
                MemberCollection membersTemp = new MemberCollection();

                foreach (Member member in members)
                {
                    Member memberTemp = new Member();
                    memberTemp.Field = member.Field;
                    memberTemp.Name = member.Name;
                    memberTemp.Source = member.Source;
                    memberTemp.MemberType = member.MemberType;
                    memberTemp.Selection = member.Selection;
                    membersTemp.Add(memberTemp);

                    // The form supplies the field type as a string, which is compared against
                    // FormControlType names through ToString.
                    string fieldType = this.form.GetFieldType(member.Field);
                    // Any drop-down kind, including the entity drop-down, becomes "dropdown"
                    // whatever the direction or data type.
                    if (IsDropdown(fieldType)
                        || fieldType == FormControlType.EntityDropDownList.ToString())
                    {
                        membersTemp[i].Value = "dropdown";
                    }
                    else
                    {
                        char[] splitter = { '.' };
                        // With a null Field the switch is skipped and Value is copied unchanged.
                        if (member.Field != null)
                        {
                            // Splits on dots, for example "Orders.Status" into ["Orders",
                            // "Status"].
                            string[] fieldNameSplit = member.Field.Split(splitter);
                            switch (fieldType)
                            {

                                case "column":
                                    // IsTableColumnDropDown gets the part after the dot first, so
                                    // "Orders.Status" passes ("Status", "Orders"). When MemberType
                                    // is complex, Field must contain a dot or index [1] throws;
                                    // for other types the check is skipped by short-circuiting.
                                    if (member.MemberType.IsComplexType() && form.IsTableColumnDropDown(fieldNameSplit[1], fieldNameSplit[0]))
                                    {
                                        membersTemp[i].Value = "dropdown";
                                    }
                                    else if (isReturnParameter && returningDataSet)
                                    {
                                        // A column in a returned data set maps to "column" rather
                                        // than its own value.
                                        membersTemp[i].Value = "column";
                                    }
                                    else
                                    {
                                        membersTemp[i].Value = member.Value;
                                    }
                                    break;
                                case "StoreItem":
                                case "TouchDropDown":
                                    // For these types Value is set only for a returned data set;
                                    // otherwise it keeps what a new Member starts with, not
                                    // member.Value.
                                    if (isReturnParameter)
                                    {
                                        if (returningDataSet)
                                        {
                                            membersTemp[i].Value = "column";
                                        }
                                    }

                                    break;
                                default:
                                    membersTemp[i].Value = member.Value;
                                    break;
                            }
                        }
                        else
                        {
                            membersTemp[i].Value = member.Value;
                        }
                    }

                    if (member.SubMember != null)
                    {
                        // Children inherit isReturnParameter, but their returningDataSet comes
                        // from this member's own MemberType, not from the top-level parameter's
                        // data type.
                        membersTemp[i].SubMember = this.GenerateMembers(member.SubMember, isReturnParameter, member.MemberType.IsDataSetType());
                    }

                    i++;
                }

                return membersTemp;
            }

            return null;
        }

        /// <summary>
        /// Covers three FormControlType names; the entity drop-down is checked separately by the
        /// caller.
        /// </summary>
        private bool IsDropdown(string fieldType)
        {
            if (fieldType == FormControlType.DropDownList.ToString()
                || fieldType == FormControlType.TouchDropDownList.ToString() || fieldType == FormControlType.TouchDropDown.ToString())
            {
                return true;
            }

            return false;
        }

        private string ConvertParametersToXml(parameters parameters)
        {
            try
            {
                // The serializer's output is parsed again so that its root attributes can be
                // edited.
                string paramsConvertedToXml = XmlConverter.ConvertToXml(parameters);

                XmlDocument parametersAsXmlDoc = XmlHelper.GetXmlDocument(paramsConvertedToXml, null);
                // An XPath name without a prefix matches only a parameters element in no
                // namespace.
                XmlNode paramsNode = parametersAsXmlDoc.SelectSingleNode("//parameters");
                XmlAttribute xmlns = paramsNode.Attributes["xmlns:xsd"];
                XmlAttribute xmlns1 = paramsNode.Attributes["xmlns:xsi"];

                // Drops the xsd and xsi declarations that the serializer adds, leaving a bare
                // <parameters> root.
                paramsNode.Attributes.Remove(xmlns);
                paramsNode.Attributes.Remove(xmlns1);

                // Returning the element's OuterXml instead of the document's leaves out any XML
                // declaration.
                return paramsNode.OuterXml.ToString();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Linear scan. The first session variable whose Identity.Name equals the variable exactly,
        /// case-sensitively, wins; null is returned when none matches.
        /// </summary>
        private string GetConnectionStringValue(SessionVariableCollection arraySessionVars, string variable)
        {
            foreach (SessionVariable sessionVar in arraySessionVars)
            {
                if (variable == sessionVar.Identity.Name)
                {
                    return sessionVar.Value;
                }
            }

            return null;
        }

        #endregion
    }
}
