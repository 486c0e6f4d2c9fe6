/*
 * Resolves a web service's proxy path, settings, name and URL by reading identifiers from either a
 * parameter mapping or an info XML and then asking the core server for the service record; it also
 * reads one boolean switch from the application settings. Most of the code finds a value inside an
 * object graph by reflection: ProcessFields and ProcessProperties call each other recursively,
 * each scanning one type's public fields or properties for a member that CheckIfParamMatchFound
 * accepts by name, type and class-level scope. A dotted secondParameterName is consumed one
 * segment per level as the search descends into complex members, and collections are entered
 * through their first element only. The found value travels back up through the ref objectValue
 * argument, while the boolean return says whether a value, possibly null, was settled.
 * CompareNullableTypes, CompareType and GetDataTypeForNullableType let a parameter type string
 * such as Int32 match a nullable member type.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Core
{
    /// <summary>
    /// Class for controlling dot net calls.
    /// </summary>
    public partial class DotNetController
    {
        /// <summary>
        /// Gets the web service details.
        /// </summary>
        /// <param name="webServiceInfoXml">The web service info XML.</param>
        /// <param name="parameterMappingXml">The parameter Mapping Xml.</param>
        /// <param name="latestProxyFilePath">The latest proxy file path.</param>
        /// <param name="settingsXml">The settings XML as output.</param>
        /// <param name="webServiceName">The web service name.</param>
        /// <param name="webServiceUrl">The web service Base URL.</param>
        private void GetWebServiceDetails(string webServiceInfoXml,
                                                 string parameterMappingXml,
                                                 ref string latestProxyFilePath,
                                                 ref string settingsXml,
                                                 ref string webServiceName,
                                                 ref Uri webServiceUrl)
        {
            // Both stay empty when the matching XML nodes are absent, and an empty id is then sent
            // to the server as part of the identity.
            string webServiceID = String.Empty;
            string proxiesPath = String.Empty;
            DalsaTix.Core.Model.References.WebServices.WebService webService;
            // A value ending in ".dll" (compared without case) means the identifiers come from
            // parameterMappingXml; any other value is parsed as the info XML itself.
            if (webServiceInfoXml.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
            {
                Model.DotNetController.parameters serializeWebServiceInfoXml = null;
                // This branch expects a non-empty mapping that holds a RestfulService parameter
                // with WebServiceName and WebServiceId members, since the lookups below use the
                // deserialized object and the Find results directly.
                if (!string.IsNullOrEmpty(parameterMappingXml))
                {
                    XmlSerializer deserializerWebServiceInfoXml = new XmlSerializer(typeof(Model.DotNetController.parameters));

                    using (StringReader reader = new StringReader(parameterMappingXml))
                    {
                        XmlTextReader xmlReader = new XmlTextReader(reader);
                        // With no resolver, external DTDs and entities referenced by the mapping
                        // text are not fetched while it is deserialized.
                        xmlReader.XmlResolver = null;
                        serializeWebServiceInfoXml = (Model.DotNetController.parameters)deserializerWebServiceInfoXml.Deserialize(xmlReader);
                    }
                }

                // The datatype string must match exactly; Find returns the first parameter with
                // that datatype.
                Model.DotNetController.param restfulServiceParameter = serializeWebServiceInfoXml.param.Find(x => x.datatype == "Agility.Sdk.Model.References.WebServices.RestfulService");

                // This writes the caller's ref name before the server call, so if the call below
                // throws, the caller is left holding this intermediate name.
                webServiceName = restfulServiceParameter.member.Find(x => x.name == "WebServiceName").value;
                webServiceID = restfulServiceParameter.member.Find(x => x.name == "WebServiceId").value;
                // The default folder ends with a backslash because the proxy DLL name is appended
                // to it by plain concatenation at the end of the method.
                proxiesPath = FileAccessor.GetOutputFolder + @"\Generated Assemblies\Webservice Proxies\";
            }
            else
            {
                XmlDocument webServiceInfo = XmlHelper.GetXmlDocument(webServiceInfoXml, null);

                // The descendant XPath takes the first WebServiceID element at any depth of the
                // document, not only directly under the root.
                XmlNode tempNode = webServiceInfo.SelectSingleNode("//WebServiceID");
                if (tempNode != null)
                {
                    webServiceID = tempNode.InnerText;
                }

                // When this node is missing, webServiceName keeps whatever value the caller passed
                // in by ref, and that value is sent as the identity name.
                XmlNode webServiceNameNode = webServiceInfo.SelectSingleNode("//WebServiceName");

                if (webServiceNameNode != null)
                {
                    webServiceName = webServiceNameNode.InnerText;
                }

                // A ProxiesPath node overrides the default folder and is used as written, so it
                // must end with a path separator for the later concatenation to form a valid file
                // path.
                XmlNode tempNode1 = webServiceInfo.SelectSingleNode("//ProxiesPath");
                if (tempNode1 != null)
                {
                    proxiesPath = tempNode1.InnerText;
                }
                else
                {
                    proxiesPath = FileAccessor.GetOutputFolder + @"\Generated Assemblies\Webservice Proxies\";
                }
            }

            // The factory is disposed at the end of the block, so the channel created from it is
            // used only for the single lookup inside.
            using (CoreServiceChannelFactory<IServerService> coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService iServerService = coreServiceChannelFactory.CreateChannel();

                // The identity carries both the id and the name read above; either may be empty
                // depending on which branch ran and which nodes were present.
                DalsaTix.Core.Model.References.WebServices.WebServiceIdentity webServiceIdentity = new DalsaTix.Core.Model.References.WebServices.WebServiceIdentity();
                webServiceIdentity.Id = webServiceID;
                webServiceIdentity.Name = webServiceName;
                // The lookup runs under the system-wide session id, not a user session.
                webService = iServerService.GetWebService(GlobalSettings.SystemSessionId, webServiceIdentity);
            }

            // The output values are assigned only after the server returns a record; for example a
            // proxies path of "C:\Out\Generated Assemblies\Webservice Proxies\" plus a
            // ProxyDllName of "Svc.dll" gives the full DLL path.
            latestProxyFilePath = proxiesPath + webService.ProxyDllName;
            settingsXml = webService.WebServiceSettings;
            // The name reported by the server replaces the name read from the XML, so callers
            // always receive the server's spelling.
            webServiceName = webService.WebServiceIdentity.Name;
            webServiceUrl = webService.Url;
        }

        /// <summary>
        /// Returns false when the RedirectEventExecutionToAppServer setting is absent; when present
        /// it must parse as a boolean.
        /// </summary>
        private bool ExecutionEventOnApplicationServer()
        {
            bool result = false;
            if (ConfigurationManager.AppSettings["RedirectEventExecutionToAppServer"] != null)
            {
                // bool.Parse accepts "true" or "false" in any case and throws FormatException for
                // any other text, such as "1" or "yes".
                result = bool.Parse(ConfigurationManager.AppSettings["RedirectEventExecutionToAppServer"]);
            }

            return result;
        }

        /// <summary>
        /// Processes the fields.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="value">The value.</param>
        /// <param name="secondParameterName">Name of the member parameter.</param>
        /// <param name="objectValue">The object value.</param>
        /// <param name="memberDetails">The class level details.</param>
        /// <param name="currentLoop">The current loop, denotation of the depth of the loop.</param>
        /// <param name="classMemberName">Name of the class member.</param>
        /// <returns>A value indicating whether a fiels is processed.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private bool ProcessFields(Type objectType, string parameterName, string parameterType, object value, string secondParameterName, ref Object objectValue, Model.DotNetController.ClassLevelDetail memberDetails, int currentLoop, string classMemberName)
        {
            // Throws for a null type before any reflection is attempted, since every later step
            // reads members of objectType.
            ArgumentValidator.ValidateForNotNull("objectType", (object)objectType);
            // A DataSet is treated as a leaf: the whole value is returned as the match without
            // looking at its members.
            if (objectType == typeof(DataSet))
            {
                objectValue = value;
                return true;
            }

            // found becomes true once objectValue holds the settled result, which may legitimately
            // be null.
            bool found = false;

            // GetFields without binding flags returns only public fields, so private or protected
            // fields are never matched here.
            FieldInfo[] fields = objectType.GetFields();
            // A type without public fields returns false at once, leaving the caller to try its
            // properties.
            if (fields.GetLength(0) > 0)
            {
                // Records that a member with the wanted name and type exists at this level even
                // when a dotted path is still pending; the path handling below uses it to decide
                // whether to retry this level with a shorter path.
                bool bParameterMatchtFound = false;
                foreach (FieldInfo field in fields)
                {
                    // The !found guard has no effect inside this loop, because every branch that
                    // sets found also breaks out.
                    if (!found && CheckIfParamMatchFound(objectType, parameterName, parameterType, memberDetails, classMemberName, field))
                    {
                        bParameterMatchtFound = true;
                        // While part of the dotted path remains, a direct match at this level is
                        // deferred so that the path can first be walked into the named child
                        // member.
                        if (!string.IsNullOrEmpty(secondParameterName))
                        {
                            break;
                        }
                        else
                        {
                            // The field is read only when the runtime type of value has a field
                            // with the same name; value may be a different type from objectType.
                            if (value != null && value.GetType().GetField(field.Name) != null)
                            {
                                Object dotNetFieldValue = field.GetValue(value);
                                // The match is accepted when no class-level detail is given, when
                                // its Level equals the current depth, or when Level is 1 or less;
                                // for example Level 3 with currentLoop 1 is not accepted here.
                                if (memberDetails == null || memberDetails.Level == currentLoop || memberDetails.Level <= 1)
                                {
                                    objectValue = dotNetFieldValue;
                                    found = true;
                                    break;
                                }
                                else
                                {
                                    // currentLoop is a by-value parameter, so this increment only
                                    // affects the depth passed to recursive calls made later in
                                    // this same invocation, never the caller's count.
                                    currentLoop++;
                                    break;
                                }
                            }
                            else
                            {
                                // (Value could be null even if Field exists, hence no need to check whether field exists or not in case of value=null.)
                                objectValue = null;
                                // A null value, or a runtime type without this field, still counts
                                // as settled: found is true and the result is null, so callers
                                // stop searching.
                                found = true;
                                break;
                            }
                        }
                    }
                }

                // Reached when no direct match was accepted at this level, either because a dotted
                // path is pending or because the name lives deeper in the graph.
                if (!found)
                {
                    // The first segment of the dotted path names the child to enter, and the rest
                    // is what remains to be walked inside that child.
                    if (!string.IsNullOrEmpty(secondParameterName))
                    {
                        char[] delimiter = new Char[] { '.' };
                        string[] paramsNameList = secondParameterName.Split(delimiter);
                        if (paramsNameList.Length > 1)
                        {
                            // For example "Header.Item.Code" splits into "Header", "Item" and
                            // "Code"; removing "Header." leaves "Item.Code", while a single
                            // segment such as "Code" leaves an empty path.
                            secondParameterName = secondParameterName.Remove(0, paramsNameList[0].Length + 1);
                        }
                        else
                        {
                            secondParameterName = string.Empty;
                        }

                        // Only complex or DataSet fields whose name equals the first segment can
                        // be entered; simple-typed fields with that name are ignored.
                        var vParameterFiled = fields.FirstOrDefault(item => item.Name == paramsNameList[0] && (DataTypeHelper.IsComplexType(item.FieldType.ToString()) || DataTypeHelper.IsDataSetType(item.FieldType.ToString())));
                        // If the segment names no enterable field, or a direct match existed and
                        // the path is now used up, the same object is searched again with the
                        // shortened path; each retry drops one segment, so the recursion ends once
                        // the path is empty.
                        if (vParameterFiled == null || (bParameterMatchtFound && string.IsNullOrEmpty(secondParameterName)))
                        {
                            return ProcessFields(objectType, parameterName, parameterType, value, secondParameterName, ref objectValue, memberDetails, currentLoop, classMemberName);
                        }
                        else
                        {
                            // The child is entered here when more than one segment remains, or
                            // when the last remaining segment equals the parameter name and the
                            // child is a complex array.
                            if ((secondParameterName.Contains('.')) || (parameterName == secondParameterName && DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(vParameterFiled.FieldType))))
                            {
                                //i.e. if the same name is found as e.g. a coordinate as complex type and secondnamecontainsdot
                                //we are handling this case only where dependent dataset is avail in return type..
                                object childObjectValue = null;
                                // The child's current value is read from value using the field
                                // found on the declared type.
                                Object fieldValueAsObject = vParameterFiled.GetValue(value);

                                Type type = vParameterFiled.FieldType;
                                // For complex arrays the search continues in the element type
                                // rather than the array type.
                                if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(vParameterFiled.FieldType)))
                                {
                                    if (fieldValueAsObject != null && DataTypeHelper.IsCollectionType(fieldValueAsObject.GetType()))
                                    {
                                        DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection listVal = new DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection(fieldValueAsObject);

                                        // Only the first element is examined; other elements of
                                        // the collection are never searched.
                                        if (listVal.Count > 0)
                                        {
                                            fieldValueAsObject = listVal[0];
                                            type = fieldValueAsObject.GetType();
                                        }
                                        else
                                        {
                                            // An empty collection ends the search with the empty
                                            // collection itself as the result.
                                            objectValue = fieldValueAsObject;
                                            return true;
                                        }
                                    }

                                    // When the remaining segment is the parameter name itself, the
                                    // path is cleared so that the element type is searched for a
                                    // direct match.
                                    if (parameterName == secondParameterName)
                                    {
                                        secondParameterName = string.Empty;
                                    }

                                    // The child's field name becomes classMemberName, so
                                    // CheckIfParamMatchFound can compare it with the MemberName of
                                    // the class-level detail.
                                    found = ProcessFields(type, parameterName, parameterType, fieldValueAsObject, secondParameterName, ref childObjectValue, memberDetails, currentLoop, vParameterFiled.Name);
                                    if (found)
                                    {
                                        objectValue = childObjectValue;
                                        return true;
                                    }
                                    else
                                    {
                                        // When no public field of the element type matches, its
                                        // public properties are searched with the same arguments.
                                        found = ProcessProperties(type, parameterName, parameterType, fieldValueAsObject, secondParameterName, ref childObjectValue, memberDetails, currentLoop, vParameterFiled.Name);
                                        if (found)
                                        {
                                            objectValue = childObjectValue;
                                            return true;
                                        }
                                    }
                                }
                                else
                                {
                                    // For a non-array child the recursion writes straight into
                                    // objectValue and keeps the current classMemberName, and the
                                    // result is returned whether or not anything was found.
                                    found = ProcessFields(vParameterFiled.FieldType, parameterName, parameterType, fieldValueAsObject, secondParameterName, ref objectValue, memberDetails, currentLoop, classMemberName);
                                    if (!found)
                                    {
                                        found = ProcessProperties(vParameterFiled.FieldType, parameterName, parameterType, fieldValueAsObject, secondParameterName, ref objectValue, memberDetails, currentLoop, classMemberName);
                                        return found;
                                    }
                                    else
                                    {
                                        return found;
                                    }
                                }
                            }
                            else if (value != null)
                            {
                                // An enum value has no members to search, so it is re-parsed from
                                // its own name and returned as the result.
                                if (value.GetType().BaseType == typeof(System.Enum))
                                {
                                    objectValue = Enum.Parse(value.GetType(), value.ToString());
                                    return true;
                                }
                                else if (value.GetType().GetField(vParameterFiled.Name) != null)
                                {
                                    object fieldValueAsObject = vParameterFiled.GetValue(value);
                                    Type type = vParameterFiled.FieldType;

                                    // With the path used up, a complex-array child is returned
                                    // whole instead of being searched element by element.
                                    if (string.IsNullOrEmpty(secondParameterName) && DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(vParameterFiled.FieldType)))
                                    {
                                        objectValue = fieldValueAsObject;
                                        return true;
                                    }

                                    // A collection value is searched through its first element; an
                                    // empty collection is searched as the collection itself.
                                    if (fieldValueAsObject != null && DataTypeHelper.IsCollectionType(fieldValueAsObject.GetType()))
                                    {
                                        DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection listVal = new DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection(fieldValueAsObject);

                                        if (listVal.Count > 0)
                                        {
                                            fieldValueAsObject = listVal[0];
                                            type = fieldValueAsObject.GetType();
                                        }
                                    }

                                    object childObjectValue = null;
                                    // The child is searched fields first and then properties; if
                                    // neither finds the member, control falls through to the scan
                                    // of every complex field.
                                    found = ProcessFields(type, parameterName, parameterType, fieldValueAsObject, secondParameterName, ref childObjectValue, memberDetails, currentLoop, vParameterFiled.Name);
                                    if (found)
                                    {
                                        objectValue = childObjectValue;
                                        return true;
                                    }
                                    else
                                    {
                                        found = ProcessProperties(type, parameterName, parameterType, fieldValueAsObject, secondParameterName, ref childObjectValue, memberDetails, currentLoop, vParameterFiled.Name);
                                        if (found)
                                        {
                                            objectValue = childObjectValue;
                                            return true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A null value cannot be walked, so the search ends with a null
                                // result reported as found.
                                objectValue = null;
                                return true;
                            }
                        }
                    }

                    // Last resort: every complex, non-array, non-DataSet public field is entered
                    // in declaration order and searched for the member by name.
                    foreach (FieldInfo field in fields)
                    {
                        if (DataTypeHelper.IsComplexType(field.FieldType.ToString()) && !DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(field.FieldType)) && (field.FieldType != typeof(DataSet)))
                        {
                            // When value is itself a collection, its emptiness decides below
                            // whether the search stops with null.
                            bool bIsList = value != null ? DataTypeHelper.IsCollectionType(value.GetType()) : false;
                            bool bIsListEmpty = false;
                            if (bIsList)
                            {
                                bIsListEmpty = new DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection(value).Count == 0;
                            }

                            object childObjectValue = null;

                            // A null value or an empty collection ends the scan at the first
                            // complex field, with a null result reported as found.
                            if (value != null && !bIsListEmpty)
                            {
                                if (value.GetType().BaseType == typeof(System.Enum))
                                {
                                    // As in the path walk above, an enum value is returned
                                    // re-parsed from its own name.
                                    objectValue = Enum.Parse(value.GetType(), value.ToString());
                                    return true;
                                }
                                else if (value.GetType().GetField(field.Name) != null)
                                {
                                    // The child value and its declared type are what the recursive
                                    // search below descends into.
                                    object subCurrentFieldValue = field.GetValue(value);
                                    Type subCurrentFieldFieldType = field.FieldType;
                                    if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(field.FieldType)) && subCurrentFieldValue != null && DataTypeHelper.IsCollectionType(subCurrentFieldValue.GetType()))
                                    {
                                        var temp = new DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection(subCurrentFieldValue);
                                        if (temp.Count > 0)
                                        {
                                            subCurrentFieldValue = temp[0];
                                            subCurrentFieldFieldType = subCurrentFieldValue.GetType();
                                        }
                                        else
                                        {
                                            // (No need to check now presence of item in lists because code will continue processing more fields next(rest) field.)
                                            continue;
                                        }
                                    }

                                    // The first complex field in which the member is found wins,
                                    // and later fields are not examined.
                                    found = ProcessFields(subCurrentFieldFieldType, parameterName, parameterType, subCurrentFieldValue, secondParameterName, ref childObjectValue, memberDetails, currentLoop, field.Name);
                                    if (found)
                                    {
                                        objectValue = childObjectValue;
                                        return true;
                                    }
                                    else if (value.GetType().FullName != DasReturnTypeSpResults)
                                    {
                                        found = ProcessProperties(subCurrentFieldFieldType, parameterName, parameterType, subCurrentFieldValue, secondParameterName, ref childObjectValue, memberDetails, currentLoop, field.Name);
                                        if (found)
                                        {
                                            objectValue = childObjectValue;
                                            return true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Reached for a null value or an empty collection; found is
                                // returned as true even though nothing was looked up.
                                objectValue = null;
                                return true;
                            }
                        }
                    }
                }
            }

            // False here means no public field, direct or nested, settled the member, and
            // objectValue may be left unchanged.
            return found;
        }

        /// <summary>
        /// Processes the properties.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="value">The value.</param>
        /// <param name="secondParameterName">Name of the member parameter.</param>
        /// <param name="objectValue">The object value.</param>
        /// <param name="memberDetails">The class level details.</param>
        /// <param name="currentLoop">The current loop, denotation of the depth of the loop.</param>
        /// <param name="classMemberName">Name of the class member.</param>
        /// <returns>A value indicating whether a property is processed.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private bool ProcessProperties(Type objectType, string parameterName, string parameterType, object value, string secondParameterName, ref Object objectValue, Model.DotNetController.ClassLevelDetail memberDetails, int currentLoop, string classMemberName)
        {
            // Throws for a null type before any reflection is attempted, mirroring ProcessFields.
            ArgumentValidator.ValidateForNotNull("objectType", (object)objectType);
            // A DataSet is returned whole, exactly as in ProcessFields.
            if (objectType == typeof(DataSet))
            {
                objectValue = value;
                return true;
            }

            bool found = false;
            // GetProperties without binding flags returns public properties only, including
            // inherited ones.
            PropertyInfo[] properties = objectType.GetProperties();
            // A null index argument means only non-indexed properties can be read successfully.
            object[] parameters = null;
            if (properties.GetLength(0) > 0)
            {
                // Plays the same role as in ProcessFields: a direct match exists at this level
                // although a dotted path is pending.
                bool bParameterMatchtFound = false;
                foreach (PropertyInfo property in properties)
                {
                    // No !found guard is needed here, because every branch that sets found also
                    // leaves the loop.
                    if (CheckIfParamMatchFound(objectType, parameterName, parameterType, memberDetails, classMemberName, property))
                    {
                        bParameterMatchtFound = true;
                        if (!string.IsNullOrEmpty(secondParameterName))
                        {
                            break;
                        }
                        else
                        {
                            // Unlike the field check, the runtime type must expose a property with
                            // both the same name and the same property type.
                            if (value != null && value.GetType().GetProperty(property.Name, property.PropertyType) != null)
                            {
                                Object dotNetPropertyValue = property.GetValue(value, parameters);
                                // The same depth rule as for fields: no class-level detail, a
                                // Level equal to currentLoop, or a Level of 1 or less accepts the
                                // value.
                                if (memberDetails == null || memberDetails.Level == currentLoop || memberDetails.Level <= 1)
                                {
                                    objectValue = dotNetPropertyValue;
                                    found = true;
                                    break;
                                }
                                else
                                {
                                    // Only the local depth count changes; the loop ends without a
                                    // match, and the nested search below sees the higher depth.
                                    currentLoop++;
                                    break;
                                }
                            }
                            else
                            {
                                // (Value could be null even if property exists, hence no need to check whether property exists or not in case of value=null.)
                                objectValue = null;
                                // A null value, or a runtime type without a matching property, is
                                // settled as a null result.
                                found = true;
                                break;
                            }
                        }
                    }
                }

                if (!found)
                {
                    // The dotted path is consumed one segment at a time, exactly as in
                    // ProcessFields.
                    if (!string.IsNullOrEmpty(secondParameterName))
                    {
                        char[] delimiter = new Char[] { '.' };
                        string[] paramsNameList = secondParameterName.Split(delimiter);
                        if (paramsNameList.Length > 1)
                        {
                            // For example "Order.Lines.Qty" becomes "Lines.Qty", and a single
                            // segment becomes an empty path.
                            secondParameterName = secondParameterName.Remove(0, paramsNameList[0].Length + 1);
                        }
                        else
                        {
                            secondParameterName = string.Empty;
                        }

                        // Only complex or DataSet properties named by the first segment can be
                        // entered.
                        var vParameterProperty = properties.FirstOrDefault(item => item.Name == paramsNameList[0] && (DataTypeHelper.IsComplexType(item.PropertyType.ToString()) || DataTypeHelper.IsDataSetType(item.PropertyType.ToString())));
                        if (vParameterProperty == null || (bParameterMatchtFound && string.IsNullOrEmpty(secondParameterName)))
                        {
                            bParameterMatchtFound = false;
                            // The same object is searched again with one segment fewer, so the
                            // recursion ends once the path is empty.
                            return ProcessProperties(objectType, parameterName, parameterType, value, secondParameterName, ref objectValue, memberDetails, currentLoop, classMemberName);
                        }
                        else
                        {
                            // More segments remain, or the last segment equals the parameter name
                            // on a complex-array property; in both cases the property's value is
                            // entered.
                            if (secondParameterName.Contains('.') || (parameterName == secondParameterName && DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(vParameterProperty.PropertyType))))
                            {
                                //i.e. if the same name is found as e.g. a coordinate as complex type and secondnamecontainsdot
                                //we are handling this case only where dependent dataset is avail in return type...
                                object childObjectValue = null;
                                object propertyValueAsObject = vParameterProperty.GetValue(value, parameters);

                                Type type = vParameterProperty.PropertyType;

                                // Complex arrays are searched through their element type, taken
                                // from the first element when the value is a non-empty collection.
                                if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(vParameterProperty.PropertyType)))
                                {
                                    if (propertyValueAsObject != null && DataTypeHelper.IsCollectionType(propertyValueAsObject.GetType()))
                                    {
                                        DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection listVal = new DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection(propertyValueAsObject);

                                        if (listVal.Count > 0)
                                        {
                                            propertyValueAsObject = listVal[0];
                                            type = propertyValueAsObject.GetType();
                                        }
                                        else
                                        {
                                            // An empty collection ends the search with the
                                            // collection itself as the result.
                                            objectValue = propertyValueAsObject;
                                            return true;
                                        }
                                    }

                                    // Clearing the path lets the element type be matched directly
                                    // by parameter name.
                                    if (parameterName == secondParameterName)
                                    {
                                        secondParameterName = string.Empty;
                                    }

                                    // Properties of the element type are tried first and fields
                                    // second, the reverse of the order used in ProcessFields.
                                    found = ProcessProperties(type, parameterName, parameterType, propertyValueAsObject, secondParameterName, ref childObjectValue, memberDetails, currentLoop, vParameterProperty.Name);
                                    if (found)
                                    {
                                        objectValue = childObjectValue;
                                        return true;
                                    }
                                    else
                                    {
                                        found = ProcessFields(type, parameterName, parameterType, propertyValueAsObject, secondParameterName, ref childObjectValue, memberDetails, currentLoop, vParameterProperty.Name);
                                        if (found)
                                        {
                                            objectValue = childObjectValue;
                                            return true;
                                        }
                                    }
                                }
                                else
                                {
                                    // A non-array child is searched in place, with results written
                                    // straight into objectValue and the current classMemberName
                                    // kept.
                                    found = ProcessProperties(type, parameterName, parameterType, propertyValueAsObject, secondParameterName, ref objectValue, memberDetails, currentLoop, classMemberName);
                                    if (!found)
                                    {
                                        found = ProcessFields(type, parameterName, parameterType, propertyValueAsObject, secondParameterName, ref objectValue, memberDetails, currentLoop, classMemberName);
                                    }
                                    return found;
                                }
                            }
                            else if (value != null && value.GetType().GetProperty(vParameterProperty.Name, vParameterProperty.PropertyType) != null)
                            {
                                object propertyValueAsObject = null;

                                propertyValueAsObject = vParameterProperty.GetValue(value, parameters);
                                Type type = vParameterProperty.PropertyType;

                                // With the path used up, a complex-array property is returned
                                // whole; this check comes before the enum check here, while
                                // ProcessFields tests the enum first.
                                if (string.IsNullOrEmpty(secondParameterName) && vParameterProperty.PropertyType != null
                                    && vParameterProperty.PropertyType.FullName != null && DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(vParameterProperty.PropertyType)))
                                {
                                    objectValue = propertyValueAsObject;
                                    return true;
                                }
                                else if (value.GetType().BaseType == typeof(System.Enum))
                                {
                                    // An enum value is returned re-parsed from its own name.
                                    objectValue = Enum.Parse(value.GetType(), value.ToString());
                                    return true;
                                }

                                // A collection value is searched through its first element; an
                                // empty collection is searched as the collection itself.
                                if (propertyValueAsObject != null && DataTypeHelper.IsCollectionType(propertyValueAsObject.GetType()))
                                {
                                    DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection listVal = new DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection(propertyValueAsObject);
                                    if (listVal.Count > 0)
                                    {
                                        propertyValueAsObject = listVal[0];
                                        type = propertyValueAsObject.GetType();
                                    }
                                }

                                object childObjectValue = null;
                                // The child is searched properties first, then fields; if neither
                                // matches, control falls through to the complex-member scan.
                                found = ProcessProperties(type, parameterName, parameterType, propertyValueAsObject, secondParameterName, ref childObjectValue, memberDetails, currentLoop, vParameterProperty.Name);
                                if (found)
                                {
                                    objectValue = childObjectValue;
                                    return true;
                                }
                                else
                                {
                                    found = ProcessFields(type, parameterName, parameterType, propertyValueAsObject, secondParameterName, ref childObjectValue, memberDetails, currentLoop, vParameterProperty.Name);
                                    if (found)
                                    {
                                        objectValue = childObjectValue;
                                        return true;
                                    }
                                }
                            }
                            else
                            {
                                // Reached when value is null or its runtime type lacks the named
                                // property; the search ends with a null result reported as found.
                                objectValue = null;
                                return true;
                            }
                        }
                    }

                    // Last resort: each complex, non-array, non-DataSet public property is entered
                    // in declaration order; unlike ProcessFields this loop breaks instead of
                    // returning, and it does not skip any runtime type.
                    foreach (PropertyInfo property in properties)
                    {
                        if (DataTypeHelper.IsComplexType(property.PropertyType.ToString()) && !DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(property.PropertyType)) && (property.PropertyType != typeof(DataSet)))
                        {
                            // When value is a collection, its emptiness decides below whether the
                            // scan stops.
                            bool bIsList = value != null ? DataTypeHelper.IsCollectionType(value.GetType()) : false;
                            bool bIsListEmpty = false;
                            if (bIsList)
                            {
                                bIsListEmpty = new DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection(value).Count == 0;
                            }

                            object childObjectValue = null;

                            if (value != null && !bIsListEmpty)
                            {
                                // An enum value sets found and ends the scan with the value
                                // re-parsed from its name.
                                if (value.GetType().BaseType == typeof(System.Enum))
                                {
                                    found = true;
                                    objectValue = Enum.Parse(value.GetType(), value.ToString());
                                    break;
                                }

                                // The property is read from value without first checking that the
                                // runtime type exposes it.
                                object subCurrentPropertyValue = property.GetValue(value, parameters);
                                Type subCurrentPropertyFieldType = property.PropertyType;

                                if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(property.PropertyType)) && subCurrentPropertyValue != null && DataTypeHelper.IsCollectionType(subCurrentPropertyValue.GetType()))
                                {
                                    var temp = new DalsaTix.Scripting.DotNetAssembly.DotNetGenericCollection(subCurrentPropertyValue);
                                    if (temp.Count > 0)
                                    {
                                        subCurrentPropertyValue = temp[0];
                                        subCurrentPropertyFieldType = subCurrentPropertyValue.GetType();
                                    }
                                    else
                                    {
                                        // (No need to check now presence of item in lists because code will continue processing more fields next(rest) field.)
                                        continue;
                                    }
                                }

                                // The first complex property in which the member is found wins;
                                // its value replaces objectValue.
                                found = ProcessProperties(subCurrentPropertyFieldType, parameterName, parameterType, subCurrentPropertyValue, secondParameterName, ref childObjectValue, memberDetails, currentLoop, property.Name);
                                if (found)
                                {
                                    objectValue = childObjectValue;
                                    break;
                                }
                                else
                                {
                                    // Fields of the child are tried only after its properties
                                    // fail.
                                    found = ProcessFields(subCurrentPropertyFieldType, parameterName, parameterType, subCurrentPropertyValue, secondParameterName, ref childObjectValue, memberDetails, currentLoop, property.Name);
                                    if (found)
                                    {
                                        objectValue = childObjectValue;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // The result is cleared for a null value or an empty collection,
                                // but found stays false here, so the method reports no match while
                                // having set objectValue to null.
                                objectValue = null;
                                break;
                            }
                        }
                    }
                }
            }

            // False means no public property, direct or nested, settled the member.
            return found;
        }

        /// <summary>
        /// Determines whether [is parameter match found] [the specified object type].
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="memberDetails">The class level details.</param>
        /// <param name="classMemberName">Name of the class member.</param>
        /// <param name="fieldOrPropertyInfo">The field info or property info corresponding to the parameter.</param>
        // <returns>A value indicating if the param match is found or not.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Param is valid for us.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private bool CheckIfParamMatchFound(Type objectType, string parameterName, string parameterType, Model.DotNetController.ClassLevelDetail memberDetails, string classMemberName, object fieldOrPropertyInfo)
        {
            // Throws for a null type, since the scope test below compares against
            // objectType.FullName.
            ArgumentValidator.ValidateForNotNull("objectType", (object)objectType);
            bool objReturn = false;

            // Any argument that is neither a PropertyInfo nor a FieldInfo leaves the result false.
            if (fieldOrPropertyInfo is PropertyInfo)
            {
                PropertyInfo property = fieldOrPropertyInfo as PropertyInfo;
                // The nullable comparison string is built only for generic types that are not
                // collections.
                string propertyNullableType = null;
                if (!DataTypeHelper.IsCollectionType(property.PropertyType) && property.PropertyType.IsGenericType)
                {
                    propertyNullableType = GetDataTypeForNullableType(property);
                }

                // For a Nullable member the plain names are "Nullable`1" and a long generic full
                // name, so a parameter type such as "Int32" can only match through the nullable
                // comparison below.
                string fullName = property.PropertyType.FullName;
                string name = property.PropertyType.Name;
                // Collection types use the helper's name strings instead of the reflected generic
                // names.
                if (DataTypeHelper.IsCollectionType(property.PropertyType))
                {
                    fullName = DataTypeHelper.GetTypeFullNameString(property.PropertyType);
                    name = DataTypeHelper.GetTypeNameString(property.PropertyType);
                }

                // Three tests must all pass: the member name equals parameterName exactly; the
                // parameter type is empty, equals the short or full type name, or matches through
                // the nullable comparison; and the scope test holds.
                if (parameterName == property.Name && (string.IsNullOrEmpty(parameterType)
                        || parameterType == name
                        || parameterType == fullName
                        || (!DataTypeHelper.IsCollectionType(property.PropertyType) && property.PropertyType.IsGenericType && CompareNullableTypes(propertyNullableType, parameterType))
                    )
                    && ((memberDetails != null && memberDetails.MemberName == classMemberName)
                        || (memberDetails == null
                            || (memberDetails != null && classMemberName == string.Empty && memberDetails.ClassName == objectType.FullName))))
                {
                    // The scope test passes when no class-level detail is given, when its
                    // MemberName equals classMemberName, or when classMemberName is empty and its
                    // ClassName equals the full name of objectType.
                    objReturn = true;
                }
            }
            else if (fieldOrPropertyInfo is FieldInfo)
            {
                // Fields follow the same rules as properties, written as nested ifs.
                FieldInfo field = fieldOrPropertyInfo as FieldInfo;
                string fieldTypeNullable = null;
                if (!DataTypeHelper.IsCollectionType(field.FieldType) && field.FieldType.IsGenericType)
                {
                    fieldTypeNullable = GetDataTypeForNullableType(field);
                }

                string fullName = field.FieldType.FullName;
                string name = field.FieldType.Name;
                if (DataTypeHelper.IsCollectionType(field.FieldType))
                {
                    fullName = DataTypeHelper.GetTypeFullNameString(field.FieldType);
                    name = DataTypeHelper.GetTypeNameString(field.FieldType);
                }

                // Names are compared with ordinal case-sensitive equality, so "total" does not
                // match a field named "Total".
                if (parameterName == field.Name)
                {
                    // An empty parameter type accepts any field type; otherwise the short name,
                    // the full name or the nullable comparison must agree, and
                    // CompareNullableTypes only receives a non-empty parameter type.
                    if ((string.IsNullOrEmpty(parameterType) || parameterType == name
                        || parameterType == fullName
                        || (!DataTypeHelper.IsCollectionType(field.FieldType) && field.FieldType.IsGenericType && CompareNullableTypes(fieldTypeNullable, parameterType))))
                    {
                        // The same scope rule as for properties: no detail, a matching member
                        // name, or an empty member name combined with a matching class name.
                        if (((memberDetails != null && memberDetails.MemberName == classMemberName)
                            || (memberDetails == null
                                || (memberDetails != null && classMemberName == string.Empty && memberDetails.ClassName == objectType.FullName))))
                        {
                            objReturn = true;
                        }
                    }
                }
            }

            return objReturn;
        }

        /// <summary>
        /// Checks if nullable types are same like int? and int32 both are same.
        /// </summary>
        /// <param name="propertyType">Type of the property.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <returns>A value indicating if the types are compared or not.</returns>
        private bool CompareNullableTypes(string propertyType, string parameterType)
        {
            // Identical strings match at once, for example "Int32?" against "Int32?", without
            // resolving any type.
            if (propertyType == parameterType)
            {
                return true;
            }

            // A name without a namespace is assumed to be a System type, so "Int32?" becomes
            // "System.Int32?" and "System.Int32?" stays unchanged.
            if (propertyType.IndexOf(".", StringComparison.OrdinalIgnoreCase) == -1)
            {
                propertyType = "System" + "." + propertyType;
            }

            if (parameterType.IndexOf(".", StringComparison.OrdinalIgnoreCase) == -1)
            {
                parameterType = "System" + "." + parameterType;
            }

            // Drops the trailing "?" (GetDataTypeForNullableType always appends one to the property
            // type; a parameter type may omit it). For example "System.Int32?" becomes
            // "System.Int32", then "System.Nullable`1[System.Int32]".
            propertyType = propertyType.Substring(0, propertyType.Length - 1);
            // Only the parameter type is checked for a trailing question mark, because
            // GetDataTypeForNullableType always supplies one on the property side.
            if (parameterType.EndsWith("?", StringComparison.Ordinal))
            {
                parameterType = parameterType.Substring(0, parameterType.Length - 1);
            }

            // Both names are wrapped in the Nullable generic syntax so that Type.GetType resolves
            // them to concrete nullable types, for example Nullable<Int32>.
            propertyType = string.Format(System.Globalization.CultureInfo.InvariantCulture, "System.Nullable`1[{0}]", propertyType);
            parameterType = string.Format(System.Globalization.CultureInfo.InvariantCulture, "System.Nullable`1[{0}]", parameterType);
            // Type.GetType matches names case-sensitively, so a parameter type "int" becomes
            // "System.int", does not resolve, and the comparison fails.
            Type type1 = Type.GetType(propertyType);
            Type type2 = Type.GetType(parameterType);
            // Both sides must resolve to the same type in the supported nullable set, so "Int32?"
            // against "Int64?" returns false.
            if (type1 == type2 && CompareType(type1))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares the type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>A value indicating whether the type is compared or not.</returns>
        private bool CompareType(Type type)
        {
            // Only these nullable numeric, boolean and date types, plus string, are accepted; a
            // nullable Guid, for example, resolves on both sides and is still rejected.
            if (type == typeof(Int16?) || type == typeof(UInt16?) || type == typeof(Int32?) || type == typeof(UInt32?) || type == typeof(Int64?) || type == typeof(UInt64?) || type == typeof(Boolean?) || type == typeof(DateTime?) || type == typeof(Decimal?) || type == typeof(Double?) || type == typeof(Single?) || type == typeof(Byte?) || type == typeof(long?) || type == typeof(string))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the data type for nullable type.
        /// </summary>
        /// <param name="fieldOrPropertyInfo">The field or property info.</param>
        /// <returns>Returns a string value.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private string GetDataTypeForNullableType(object fieldOrPropertyInfo)
        {
            // Throws for a null argument before any type test.
            ArgumentValidator.ValidateForNotNull("fieldOrPropertyInfo", fieldOrPropertyInfo);
            string dataType = null;
            // Only a Nullable<T> property or field yields a type name; any other generic type
            // leaves dataType null.
            if (fieldOrPropertyInfo is PropertyInfo)
            {
                PropertyInfo property = fieldOrPropertyInfo as PropertyInfo;
                if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    // The short name of the underlying type is used, without its namespace, so an
                    // int? property gives "Int32".
                    dataType = property.PropertyType.GetGenericArguments()[0].Name;
                }
            }
            else if (fieldOrPropertyInfo is FieldInfo)
            {
                FieldInfo field = fieldOrPropertyInfo as FieldInfo;
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    dataType = field.FieldType.GetGenericArguments()[0].Name;
                }
            }

            // Appending to null yields just "?", so a generic member that is not Nullable is
            // returned as "?" while an int? member is returned as "Int32?".
            dataType += "?";
            return dataType;
        }
    }
}
