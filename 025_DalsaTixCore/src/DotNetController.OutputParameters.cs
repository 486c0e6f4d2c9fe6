#region Namespace Reference

// Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Das;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Scripting.DotNetAssembly;
using DalsaTix.Core.Model.Variables;

#endregion Namespace Reference
namespace DalsaTix.Core
{
    /// <summary>
    /// Summary description for DotNetController.
    /// </summary>
    public partial class DotNetController
    {
        /// <summary>
        /// Capture the entire document file as a distinct source.
        /// </summary>
        /// <param name="clrCompId">dotnet assembly name</param>
        /// <param name="currentAsset">Asset for name assembly</param>
        /// <param name="lastUpdatedTime">Last Updated time</param>
        /// <returns>The complete file path of dotnet assembly</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to investigate further")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "ok")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.DateTime.ToString(System.String)", Justification = "ok")]
        public string WriteAssemblyFromStore(string clrCompId, Asset currentAsset, ref string lastUpdatedTime)
        {
            // Validate argument
            ArgumentValidator.ValidateForNotNull("clrCompId", clrCompId);

            // The method turns the stored assembly asset into a local file whose name carries the
            // asset's last-update time, and reuses that file when it already exists, so the asset
            // content is written only on the first call for a given timestamp.
            Logger.LogMessage("WriteAssemblyFromStore-Start", LogCategory.Trace);

            // Get full path of stored dotnet assembly

            string assemblyName = GetStoredDotNetAssemblyFullPath(clrCompId);

            string assemblyNameLastUpdatedTime = string.Empty;
            // The channel factory lives only for this using block, so the asset service channel
            // made from it serves both the timestamp lookup and the optional asset fetch below,
            // and is released before the trailing log call.
            using (var assetServiceFactory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
            {
                IAssetService assetService = assetServiceFactory.CreateChannel();

                // The timestamp is asked from the asset service for the identity built from
                // clrCompId with the DotNetAssembly asset type, under the system session id rather
                // than any user session.
                DateTime dateOfLastUpdateOnOriginalAssembly = assetService.GetAssetLastUpdatedTime(GlobalSettings.SystemSessionId, new AssetIdentity() { Name = clrCompId, AssetType = AssetType.DotNetAssembly });
                // The pattern uses hyphens instead of colons between hours, minutes and seconds,
                // so the text can be part of a file name on Windows.
                assemblyNameLastUpdatedTime = dateOfLastUpdateOnOriginalAssembly.ToString("yyyy-MM-dd HH-mm-ss");
                // The stored path and the timestamp text go to AssemblyNameGenerator, and the
                // File.Exists check below treats the resulting name as the cache key: a later
                // update of the asset gives a new timestamp, so the old file is not matched.
                assemblyName = AssemblyNameGenerator.GetDotNetAssemblyName(assemblyName, assemblyNameLastUpdatedTime);
                // The caller's ref variable is set here, before the asset is fetched or written,
                // so it already holds the timestamp if a later step throws.
                lastUpdatedTime = assemblyNameLastUpdatedTime;
                // When a file of the timestamped name exists, the fetch and write steps are
                // skipped and only the readiness check runs.
                if (!File.Exists(assemblyName))
                {
                    Logger.LogMessage("WriteAssemblyFromStore -!File.Exists(assemblyName)", LogCategory.Trace);

                    // Get the asset metadata
                    if (currentAsset == null)
                    {
                        // The asset is fetched only when the caller passed none; a passed asset is
                        // used as it is, and its data is not compared with the timestamp read
                        // above.
                        currentAsset = assetService.GetAsset(GlobalSettings.SystemSessionId, new AssetIdentity() { Name = clrCompId, AssetType = AssetType.DotNetAssembly });
                    }

                    // This second null test catches the case where the service also returned no
                    // asset, so AssetData is never read from a null asset.
                    if (currentAsset == null)
                    {
                        // The user exception carries clrCompId as its argument, so the message can
                        // name the assembly that has no stored data.
                        throw ExceptionHandler.CreateUserException(ErrorCode.DotNetAssemblyAssetDataNullError, null, clrCompId);
                    }

                    // Write the byte content to a temp file
                    string temporaryAssemblyName = Path.GetTempPath();

                    // Path.GetTempPath usually ends with a separator already; the test adds one
                    // only when it is absent, so the GUID is never glued to the directory name.
                    if (!temporaryAssemblyName.EndsWith(CommonConstants.DirectorySeparator, StringComparison.OrdinalIgnoreCase))
                    {
                        temporaryAssemblyName = temporaryAssemblyName + CommonConstants.DirectorySeparator;
                    }

                    // The "N" format gives 32 hex digits with no hyphens or braces, so each call
                    // writes to its own new file in the temp folder and parallel callers do not
                    // share a temporary file.
                    temporaryAssemblyName = temporaryAssemblyName + Guid.NewGuid().ToString("N");

                    // The bytes go to the temporary file first and are moved afterwards, so the
                    // timestamped name is used only once the full content has been written.
                    File.WriteAllBytes(temporaryAssemblyName, currentAsset.AssetData);

                    Logger.LogMessage("WriteAssemblyFromStore-WrittenAllBytes :" + temporaryAssemblyName, LogCategory.Trace);

                    // Move the temp file to the desired directory
                    FileAccessor.RenameFile(temporaryAssemblyName, assemblyName, true);

                    // The trace entry records the final name, which is also the value returned to
                    // the caller.
                    Logger.LogMessage("WriteAssemblyFromStore-RenamedFile :" + assemblyName, LogCategory.Trace);
                }

                // The readiness check runs on both paths, the one that just wrote the file and the
                // one that found it already present.
                IsAssemblyReadyForRead(assemblyName);
            }
            
            Logger.LogMessage("WriteAssemblyFromStore-WriteAssemblyFromStore-Start", LogCategory.Trace);
            // The returned path is the timestamped name built above, not the plain stored path
            // from GetStoredDotNetAssemblyFullPath.
            return assemblyName;
        }

        /// <summary>
        /// This function creates an instance of given parameter type.
        /// </summary>
        /// <param name="originalType">type paramter to instantiate</param>
        /// <returns>The instance object for given type.</returns>
        private object CreateInstance(Type originalType)
        {
            // A Nullable type is unwrapped first, so int? is built as a plain int; the boxed
            // result is then 0 rather than null.
            Type type = Nullable.GetUnderlyingType(originalType) ?? originalType;
            object instance = null;
            if (type == typeof(string))
            {
                // Strings have no parameterless constructor, so they get their own case and become
                // the empty string.
                instance = string.Empty;
            }
            else if (type == typeof(DateTime))
            {
                // DateTime gets the current local time, not default(DateTime), so every created
                // date has a real time value.
                instance = DateTime.Now;
            }
            else
            {
                // Only classes need this test; value types can always be made by Activator with
                // their default value. A class without a public parameterless constructor stops
                // the whole build with this exception.
                if (type.IsClass && type.GetConstructor(Type.EmptyTypes) == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No parameterless constructor found for parameter type {0}", type));
                }
                // Activator uses the public parameterless constructor here, which the test above
                // has confirmed for classes.
                instance = Activator.CreateInstance(type); // Default instantiation

                // A list gets one sample item and its own properties are left alone. Any other
                // type has its properties filled only the first time its full name reaches
                // uniqueTypes, which stops endless recursion when a type holds a property of its
                // own type; later instances of that type keep their constructor defaults.
                if (!AddItemIfListType(instance) && !uniqueTypes.Contains(type.FullName))
                {
                    uniqueTypes.Add(type.FullName);
                    SetProperties(instance);
                }
            }
            return instance;
        }

        /// <summary>
        /// Adds to list if it belongs to list type.
        /// </summary>
        /// <param name="instance">Class instance</param>
        /// <returns>Returns whether list item is added or not.</returns>
        private bool AddItemIfListType(object instance)
        {
            // The runtime type is read from the instance, so a list created for a declared
            // interface or base type is checked by what it really is.
            Type type = instance.GetType();
            // Only the first implemented IList<T> interface is taken; a type implementing several
            // closed IList<T> forms is treated as a list of the first one's item type.
            Type listType = type.GetInterfaces().Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IList<>)).FirstOrDefault();

            // A type without IList<T> falls through and returns false, which tells CreateInstance
            // to fill its properties instead.
            if (listType != null)
            {
                Type itemType = listType.GenericTypeArguments.FirstOrDefault();
                if (itemType == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Type argument missing from generic list: {0}, {1}", type, listType));
                }

                // The item is created when its type is a binary stream type (asked with true and
                // 0), a value type, or a class with a parameterless constructor; this repeats
                // CreateInstance's own test so the failure names the collection item type. For
                // example, List<List<int>> ends up holding one inner list that holds one 0.
                if (DataTypeHelper.IsBinaryStreamSupportedType(itemType.FullName, true, 0) || (!itemType.IsClass || itemType.GetConstructor(Type.EmptyTypes) != null))
                {
                    // This call recurses into CreateInstance, so a nested list item itself gets
                    // one sample item, and a class item gets its properties filled once per type.
                    object newItem = CreateInstance(itemType); // Create instance of list item type
                    // Add is found by name through reflection, and the null-conditional call skips
                    // the add when the runtime type has no public method named Add.
                    instance.GetType().GetMethod("Add")?.Invoke(instance, new object[] { newItem });
                }
                else
                {
                    // A class item type without a usable constructor stops the build here, before
                    // any item is added.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Collection item type {0} not valid to create", itemType));
                }
            }
            // The result reports whether an IList<T> interface was found, not whether an item was
            // actually added.
            return listType != null;
        }

        /// <summary>
        /// This function assigns values recursively to properties.
        /// </summary>
        /// <param name="instance">Type of class instance</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any format related errors")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object)", Justification = "As this is logging purpose, ignored")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Logging pupose only")]
        private void SetProperties(object instance)
        {
            // Value types and strings are left alone, since only class instances have settable
            // properties worth filling here.
            if (instance.GetType().IsClass && instance.GetType() != typeof(string))
            {
                // GetProperties returns public instance and static properties, so writable static
                // properties are filled as well.
                PropertyInfo[] properties = instance.GetType().GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    // The composed name is used only in the two trace messages below.
                    string fullMemberName = string.Format("{0}.{1} ({2})", instance.GetType(), property.Name, property.PropertyType);
                    // Indexed properties are excluded because they cannot be set without index
                    // arguments.
                    bool hasNoIndexParameters = property.GetIndexParameters().Length == 0;
                    bool canSetProperty = hasNoIndexParameters && property.CanWrite;
                    // The same creatable-type test as in CreateInstance: strings, value types, and
                    // classes with a parameterless constructor. Properties failing it are skipped
                    // instead of raising the exception CreateInstance would throw.
                    bool typeHandled = (property.PropertyType == typeof(string) || !property.PropertyType.IsClass || property.PropertyType.GetConstructor(Type.EmptyTypes) != null);
                    if (canSetProperty && typeHandled)
                    {
                        Logger.LogMessage("Creating property object " + fullMemberName, LogCategory.Trace);
                        // The value is built before the setter is tried, so nested objects are
                        // created, and their types recorded in uniqueTypes, even when the set
                        // below fails.
                        object propertyValue = CreateInstance(property.PropertyType);

                        Logger.LogMessage("Setting property to new instance " + fullMemberName, LogCategory.Trace);
                        try
                        {
                            // Any exception from the setter is swallowed, so one failing property
                            // leaves its default value and the loop goes on to the next one.
                            property.SetValue(instance, propertyValue, null);
                        }
                        catch
                        {
                            // Do nothing
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function assigns values in array
        /// </summary>
        /// <param name="collectionType">Type of collection</param>
        /// <param name="testObject">Object for which values needs to be assigned </param>
        /// <param name="i">Value of Index to start the assignment</param>
        /// <returns>Collection Type Object</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "1#", Justification = "Need to use 2d array.")]
        private static object BuildReturnArray(Type collectionType, object[,] testObject, int i)
        {
            // A null collection type means the value is not a collection, and null is returned
            // without reading the outputs array.
            if (collectionType != null)
            {
                if (collectionType.IsArray)
                {
                    // Row 2 of the outputs array holds the values. For array types a null value
                    // gives null, while other collection types with a null value fall through and
                    // return an empty collection.
                    if (testObject[2, i] == null)
                    {
                        return null;
                    }
                }

                // The wrapper is built from the requested collection type with a second argument
                // of 0 and is filled item by item below.
                DotNetGenericCollection collection = new DotNetGenericCollection(collectionType, 0);
                // A value that is not an object[] counts as zero items. For example, an object[]
                // of three values gives a collection of three items in the same order.
                int count = (testObject[2, i] as object[])?.Length ?? 0;
                for (int j = 0; j < count; j++)
                {
                    collection.Add((testObject[2, i] as object[])[j]);
                }

                // The built collection object is returned, not the wrapper around it.
                return collection.Object;
            }

            return null;
        }

        /// <summary>
        /// Checks whether the method executes a robot.
        /// </summary>
        /// <param name="clrMethodId">clrMethodId to check</param>
        /// <returns>whether the method id is zenderex control</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "1#", Justification = "Need to use 2d array.")]
        private bool IsZenderexRobotMethod(string clrMethodId)
        {
            // Only these three exact, case-sensitive method ids match; any other spelling or
            // casing returns false.
            return clrMethodId == "ExecuteRobot2" || clrMethodId == "ExecuteRobot" || clrMethodId == "ExecuteRobot3";
        }

        /// <summary>
        /// Parses outputs from a .Net component and converts them to a format that can be consumed by the workflow engine.
        /// </summary>
        /// <param name="parametersEntity">Parameters to parse out</param>
        /// <param name="clrCompOutputs">Parameter defnititions to check against</param>
        /// <param name="clrTypeId">clrTypeId</param>
        /// <param name="clrMethodId">execution method</param>
        /// <param name="clrCompRefType">CLR component reference type</param>
        /// <param name="clrCompId">CLR component reference name</param>
        /// <returns>ArrayList which Contains parameter output array</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        private ArrayList FormulateOutputParams(Model.DotNetController.parameters parametersEntity, object clrCompOutputs, string clrTypeId, string clrMethodId, short clrCompRefType, string clrCompId)
        {
            // Each entry added is either an object[1, 3] row holding field name, data type and
            // value, or whatever PopulateMemberOutputs appends for members.
            ArrayList arrayList = new ArrayList();

            // The outputs must be a two-dimensional object array; any other value makes this cast
            // throw InvalidCastException.
            object[,] tempObjArray = (object[,])clrCompOutputs;
            int countColumn = 0;
            // A parameters entity with no param list returns an empty list.
            if (parametersEntity.param != null)
            {
                foreach (Model.DotNetController.param param in parametersEntity.param)
                {
                    // Only return parameters are handled, and only they advance the output column
                    // counter below.
                    if (DasHelper.IsReturnParameter(param.direction))
                    {
                        // Member outputs are taken when the parameter has members and its source
                        // is empty or differs from its value, its field and the literal
                        // "DataObject"; otherwise the single field path below may apply.
                        if ((param.member != null && param.member.Count > 0 && param.source != param.value && param.source != param.field && param.source != "DataObject")
                            || (param.member != null && param.member.Count > 0 && string.IsNullOrEmpty(param.source)))
                        {
                            bool isInputParamProvided = false;
                            // A complex member mapping means the first member has sub-members in
                            // use and no field of its own.
                            bool hasComplexType = param.member != null && param.member.Count > 0 && MemberInUse(param.member[0].member1) && string.IsNullOrEmpty(param.member[0].field);

                            // isInputParamProvided is set to true only for an array data type
                            // whose first member has this complex mapping.
                            if ((DataTypeHelper.IsComplexArrayType(param.datatype) || DataTypeHelper.IsSimpleArrayType(param.datatype))
                                && hasComplexType)
                            {
                                isInputParamProvided = true;
                                int memberCount = param.member.Count;
                            }

                            int level = 1;
                            // The class-level list is cleared for each member-mapped parameter, so
                            // the level details built for one parameter never reach the next.
                            this.classesAndLevels.Clear();
                            // The root type is recorded at level 1, and the member walk below
                            // starts one level deeper, at 2.
                            Model.DotNetController.ClassLevelDetail classLevelDetail = AddDetailsToList(param.datatype, 1, param.name);
                            PopulateMemberOutputs(param.member, tempObjArray, ref arrayList, countColumn, isInputParamProvided, clrTypeId, clrMethodId, level + 1, classLevelDetail, clrCompRefType, clrCompId, string.Empty);
                        }
                        else if (!string.IsNullOrEmpty(param.field))
                        {
                            //// Added output parameter for C# complex type
                            object[,] outParam = new object[1, 3];
                            // Column 0 of the row holds the target field name and column 1 the
                            // declared data type; column 2 is filled below.
                            outParam[0, 0] = param.field;
                            outParam[0, 1] = param.datatype;
                            // Only the Attachment and AttachmentAndText mapping types count as
                            // documents, and that choice drives both the type test and the base64
                            // decoding below.
                            bool isDocumentType = param.documentmappingtype == (short)DocumentMappingType.AttachmentAndText || param.documentmappingtype == (short)DocumentMappingType.Attachment;
                            // When the type is not a binary stream type and the returned value is
                            // null, column 2 stays null, but the row is still added below.
                            if (DataTypeHelper.IsBinaryStreamSupportedType(param.datatype, isDocumentType, param.documentfiletype) || tempObjArray[2, countColumn] != null)
                            {
                                // Member mappings take priority over every data-type branch below:
                                // data-object mappings go to GetDataObjectParamValueFromOutputs,
                                // all others to FormulateComplexParamValue.
                                if (param.member != null && param.member.Count > 0)
                                {
                                    object tempArray = tempObjArray[2, countColumn];
                                    if (IsDataModelMapped(param.member))
                                    {
                                        outParam[0, 2] = GetDataObjectParamValueFromOutputs(null, param, tempArray);
                                    }
                                    else
                                    {
                                        outParam[0, 2] = FormulateComplexParamValue(null, param, tempArray);
                                    }
                                }
                                else if (param.datatype == GuidType || param.datatype == SystemGuidType)
                                {
                                   // Guid outputs are passed on as their string form; this branch
                                   // is reached only with a non-null value, unless the Guid type
                                   // also counts as a binary stream type.
                                   outParam[0, 2] = tempObjArray[2, countColumn].ToString();
                                }
                                else if (DataTypeHelper.IsBinaryStreamSupportedType(param.datatype, isDocumentType, param.documentfiletype))
                                {
                                    if (isDocumentType)
                                    {
                                        // The decoded value is written back into the outputs
                                        // array, so the branches below and any later reader of
                                        // that cell see the decoded data.
                                        tempObjArray[2, countColumn] = DecodeBase64ResponseData(tempObjArray[2, countColumn]);
                                    }

                                    // The prelim type is compared with "String" ignoring case; a
                                    // match passes the (decoded) value on unchanged instead of
                                    // wrapping it.
                                    if (string.Equals(param.prelimdatatype, nameof(String), StringComparison.OrdinalIgnoreCase))
                                    {
                                        outParam[0, 2] = tempObjArray[2, countColumn];
                                    }
                                    else
                                    {
                                        //// Added output parameter for C# simple byte array type and string type
                                        outParam[0, 2] = CaptureVariableProcessor.CreateCaptureDocumentSourceFileDataInstance(tempObjArray[2, countColumn], param.documentfiletype);
                                    }
                                }
                                else if (IsNullableType(param.datatype))
                                {
                                    // Every '?' is removed and the remainder wrapped as a Nullable
                                    // type name; for example "System.Int32?" becomes
                                    // "System.Nullable`1[System.Int32]", and that type is then
                                    // handed to DataTypeHelper.ChangeType.
                                    string destinationTypeFullname = param.datatype.Replace("?", "");
                                    destinationTypeFullname = "System.Nullable`1[" + destinationTypeFullname + "]";
                                    outParam[0, 2] = DataTypeHelper.ChangeType(tempObjArray[2, countColumn], Type.GetType(destinationTypeFullname));
                                }
                                else
                                {
                                    // Other values are passed on as returned by the component.
                                    outParam[0, 2] = tempObjArray[2, countColumn];
                                }
                            }

                            // A row is added for each return parameter that reaches this field
                            // branch, even when its value cell is still null.
                            arrayList.Add(outParam);
                        }

                        // The counter moves once per return parameter, whichever branch ran, so
                        // the i-th return parameter always reads column i. For example, with
                        // parameters [in A, out B, out C], B reads column 0 and C reads column 1.
                        countColumn = countColumn + 1;
                    }
                }
            }

            return arrayList;
        }

        /// <summary>
        /// Function to check whether Data Object Object or Data Object Array is mapped as complex.
        /// </summary>
        /// <param name="members">Member for which need to check whether it is complex.</param>
        /// <returns>Status whether it is mapped in complex or not.</returns>
        private bool IsDataModelMapped(Model.DotNetController.memberCollection members)
        {
            // The check looks only at the grandchildren, the member1 entries of each given member,
            // and is true when any of them has the exact source "DataObject"; the given members'
            // own sources and deeper levels are not looked at.
            return (from member in members.SelectMany(x => x.member1, (member, childMember) => new { member, childMember }) where member.childMember.source == "DataObject" select member.childMember).Count() > 0;
        }

        /// <summary>
        /// This method returns the number of instances for the complex types.
        /// </summary>
        /// <param name="mem">mem data</param>
        /// <param name="memberName">Complex member to check</param>
        /// <returns>Complex member count.</returns>
        private int GetNumberOfInstancesCreated(Model.DotNetController.member mem, string memberName)
        {
            int nMemberInstanceCount = 0;
            // With no sub-members in use the count stays 0.
            if (MemberInUse(mem.member1))
            {
                foreach (Model.DotNetController.member member in mem.member1)
                {
                    if (DataTypeHelper.IsComplexArrayType(member.type) || DataTypeHelper.IsSimpleArrayType(member.type))
                    {
                        // Among mem's array-typed children with the given name, the last one
                        // checked sets the result, which is its own sub-member count, or stays 0
                        // when it has none in use.
                        if (memberName == member.name)
                        {
                            if (MemberInUse(member.member1))
                            {
                                nMemberInstanceCount = member.member1.Count;
                            }
                        }
                    }
                }
            }

            return nMemberInstanceCount;
        }

        /// <summary>
        /// Check for nullable type
        /// </summary>
        /// <param name="type">Object type to check</param>
        /// <returns>whether it is nullable or not</returns>
        private bool IsNullableType(string type)
        {
            // Any '?' anywhere in the text counts, not only a trailing one.
            int index = type.IndexOf('?');
            if (index > -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Populate sub members.
        /// </summary>
        /// <param name="objMemType">Member type</param>
        /// <param name="rowcount">Number of rows</param>
        /// <param name="value">Array values</param>
        /// <param name="objOutparam">Output parameter array</param>
        /// <param name="memberNames">Array of member names.</param>
        /// <param name="coloumncount">Column count.</param>
        /// <param name="numberOfInstances">count of instances</param>
        /// <param name="memberName">Member name to get the values</param>
        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void PopulateSubMemberOutPuts(Type objMemType, int rowcount, object value, ref object[,] objOutparam, ref ArrayList memberNames, ref int coloumncount, int numberOfInstances, string memberName)
        {
            // A null value writes nothing and leaves the column counter and the name list
            // unchanged.
            if (value != null)
            {
                // count starts at 1, so at most numberOfInstances elements are read, and a
                // numberOfInstances of 0 reads none.
                int count = 1;
                // The collection test comes first, so a type that is both a collection and a
                // complex array takes this branch and is wrapped together with its declared type.
                if (DataTypeHelper.IsCollectionType(objMemType))
                {
                    foreach (object obj in new DotNetGenericCollection(objMemType, value))
                    {
                        if (count > numberOfInstances)
                        {
                            break;
                        }

                        // Members are taken from each element's runtime type, so elements of
                        // derived types give their own public fields and properties; reassigning
                        // objMemType does not change the branch already chosen.
                        objMemType = obj.GetType();
                        foreach (MemberInfo objMem in objMemType.GetMembers())
                        {
                            if (objMem.MemberType == MemberTypes.Field)
                            {
                                FieldInfo objField = (FieldInfo)objMem;
                                // Values go down one fixed row and the shared column counter moves
                                // one cell per member, with memberNames kept in step with the
                                // cells. For example, two elements with three public members each
                                // fill six cells.
                                objOutparam[coloumncount, rowcount] = objField.GetValue(obj);
                                coloumncount = coloumncount + 1;
                                memberNames.Add(objMem.Name);
                            }
                            else if (objMem.MemberType == MemberTypes.Property)
                            {
                                PropertyInfo objProp = (PropertyInfo)objMem;
                                // Properties are read with a GetProperty InvokeMember on the
                                // element, in the order GetMembers lists them.
                                objOutparam[coloumncount, rowcount] = objMemType.InvokeMember(objProp.Name, BindingFlags.GetProperty, null, obj, null);
                                coloumncount = coloumncount + 1;
                                memberNames.Add(objMem.Name);
                            }
                        }

                        count = count + 1;
                    }
                }
                else if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(objMemType)))
                {
                    // Complex arrays are wrapped from the value alone, without the declared type,
                    // and are walked the same way as the collection branch above.
                    foreach (object obj in new DotNetGenericCollection(value))
                    {
                        if (count > numberOfInstances)
                        {
                            break;
                        }

                        objMemType = obj.GetType();
                        foreach (MemberInfo objMem in objMemType.GetMembers())
                        {
                            if (objMem.MemberType == MemberTypes.Field)
                            {
                                FieldInfo objField = (FieldInfo)objMem;
                                objOutparam[coloumncount, rowcount] = objField.GetValue(obj);
                                coloumncount = coloumncount + 1;
                                memberNames.Add(objMem.Name);
                            }
                            else if (objMem.MemberType == MemberTypes.Property)
                            {
                                PropertyInfo objProp = (PropertyInfo)objMem;
                                objOutparam[coloumncount, rowcount] = objMemType.InvokeMember(objProp.Name, BindingFlags.GetProperty, null, obj, null);
                                coloumncount = coloumncount + 1;
                                memberNames.Add(objMem.Name);
                            }
                        }

                        count = count + 1;
                    }
                }
                else if (DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeFullNameString(objMemType)) && !DataTypeHelper.IsSimpleType(DataTypeHelper.GetTypeFullNameString(objMemType)))
                {
                    DotNetGenericCollection array = new DotNetGenericCollection(value);
                    for (int i = 0; i < array.Count; i++)
                    {
                        if (count > numberOfInstances)
                        {
                            break;
                        }

                        objOutparam[coloumncount, rowcount] = array[i];
                        // Every element cell is named with the single given member name, so the
                        // name list repeats it once per element.
                        memberNames.Add(memberName);
                        coloumncount = coloumncount + 1;
                        count = count + 1;
                    }
                }
            }
        }

        /// <summary>
        /// To update number of database mapped columns.
        /// </summary>
        /// <param name="complexMember">Complex member type</param>
        /// <param name="countColumn">Count column</param>
        /// <returns>The larger of the mapped column count and the given count.</returns>
        private int RetrieveNoOfMappedDataObjectArrayColumns(Model.DotNetController.member complexMember, int countColumn)
        {
            // Only non-array sub-members that have a source count as mapped columns.
            int dbColumnCount = 0;
            if (MemberInUse(complexMember.member1))
            {
                foreach (Model.DotNetController.member member in complexMember.member1)
                {
                    if (!DataTypeHelper.IsComplexArrayType(member.type) && !DataTypeHelper.IsSimpleArrayType(member.type) && !string.IsNullOrEmpty(member.source))
                    {
                        dbColumnCount = dbColumnCount + 1;
                    }
                }
            }

            // The result is the larger count; for example, three mapped sub-members with a
            // countColumn of 5 return 5, and with a countColumn of 2 they return 3.
            if (dbColumnCount > countColumn)
            {
                return dbColumnCount;
            }
            else
            {
                return countColumn;
            }
        }

        /// <summary>
        /// This function will update the number of colums and update the column name.
        /// </summary>
        /// <param name="mem">Member objct to check</param>
        /// <param name="countcolumn">Count of columns</param>
        private void RetrieveMaxColumnName(Model.DotNetController.member mem, ref int countcolumn)
        {
            // Each source is read from its seventh character on as an integer, so a source of six
            // characters or fewer makes the conversion throw.
            int intIndex = 6;
            if (MemberInUse(mem.member1))
            {
                foreach (Model.DotNetController.member submem in mem.member1)
                {
                    if (!DataTypeHelper.IsComplexArrayType(submem.type) && !DataTypeHelper.IsSimpleArrayType(submem.type))
                    {
                        // A non-array sub-member raises countcolumn when its parsed source number
                        // is larger; for example, a source "xxxxxx12" against a countcolumn of 10
                        // sets 12.
                        if (!string.IsNullOrEmpty(submem.source) && Convert.ToInt32(submem.source.Substring(intIndex), CultureInfo.InvariantCulture) > countcolumn)
                        {
                            countcolumn = Convert.ToInt32(submem.source.Substring(intIndex), CultureInfo.InvariantCulture);
                        }
                    }
                    else if (MemberInUse(submem.member1) && string.IsNullOrEmpty(submem.source))
                    {
                        if (DataTypeHelper.IsComplexArrayType(submem.type) || DataTypeHelper.IsSimpleArrayType(submem.type))
                        {
                            if (DataTypeHelper.IsComplexArrayType(submem.type))
                            {
                                // Complex arrays are searched two levels down, through each
                                // instance's members, while simple arrays below are searched one
                                // level down.
                                foreach (Model.DotNetController.member nextSubMember in submem.member1)
                                {
                                    if (nextSubMember.member1 != null)
                                    {
                                        foreach (Model.DotNetController.member lastSubMember in nextSubMember.member1)
                                        {
                                            // countcolumn only ever rises, so on return it holds
                                            // the larger of its starting value and the largest
                                            // source number found.
                                            if (!string.IsNullOrEmpty(lastSubMember.source) && Convert.ToInt32(lastSubMember.source.Substring(intIndex), CultureInfo.InvariantCulture) > countcolumn)
                                            {
                                                countcolumn = Convert.ToInt32(lastSubMember.source.Substring(intIndex), CultureInfo.InvariantCulture);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (Model.DotNetController.member lastSubMember in submem.member1)
                                {
                                    if (!string.IsNullOrEmpty(lastSubMember.source) && Convert.ToInt32(lastSubMember.source.Substring(intIndex), CultureInfo.InvariantCulture) > countcolumn)
                                    {
                                        countcolumn = Convert.ToInt32(lastSubMember.source.Substring(intIndex), CultureInfo.InvariantCulture);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function will retrieve the count of members.
        /// </summary>
        /// <param name="objType">Type of member</param>
        /// <param name="columnCount">Number of columns</param>
        /// <param name="mem">Member object to check</param>
        /// <param name="currentLevel">Current level of member.</param>
        /// <returns>Count of member items</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private int RetrieveMemberCount(Type objType, ref int columnCount, Model.DotNetController.member mem, int currentLevel)
        {
            int objCount = 0;
            MemberInfo[] objSubMembers;

            // Recursion stops past level 9, so any nesting from level 10 down adds no columns and
            // counts no members.
            if (currentLevel > 9)
            {
                return 0;
            }

            // For a complex array the members come from its element type, so one element's shape
            // sets the columns per row.
            if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeNameString(objType)))
            {
                objSubMembers = DataTypeHelper.GetCollectionElementType(objType).GetMembers();
            }
            else
            {
                objSubMembers = objType.GetMembers();
            }

            // GetMembers also returns methods, constructors and events; only fields and properties
            // are counted, and the return value is the number of such members, not the number of
            // columns.
            foreach (MemberInfo objSubMem in objSubMembers)
            {
                if (objSubMem.MemberType == MemberTypes.Field)
                {
                    FieldInfo objField = (FieldInfo)objSubMem;

                    if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeNameString(objField.FieldType)) || (DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeNameString(objField.FieldType)) && !DataTypeHelper.IsSimpleType(DataTypeHelper.GetTypeNameString(objField.FieldType))))
                    {
                        int count = 0;
                        if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeNameString(objField.FieldType)))
                        {
                            // The recursive call adds one element's columns to columnCount by
                            // itself and returns the element's direct member count, used here as
                            // the columns per row.
                            int columnsCountPerRow = RetrieveMemberCount(objField.FieldType, ref columnCount, mem, currentLevel + 1);

                            foreach (Model.DotNetController.member subMember in mem.member1)
                            {
                                if (MemberInUse(subMember.member1) && DataTypeHelper.IsComplexArrayType(subMember.type) && subMember.name == objField.Name)
                                {
                                    count = subMember.member1.Count;
                                    break;
                                }
                            }

                            // One row is already counted by the recursive call, so only the
                            // remaining instances are added. For example, an element with three
                            // simple fields and four mapped instances adds 3 plus (4 - 1) * 3,
                            // which is 12 columns.
                            count = count > 0 ? count - 1 : count;
                            columnCount = columnCount + (count * columnsCountPerRow);
                        }
                        else
                        {
                            foreach (Model.DotNetController.member subMember in mem.member1)
                            {
                                // A matched simple array adds one column per mapped instance, or
                                // one column when it has no instances in use; with no matching
                                // sub-member it adds none.
                                if (DataTypeHelper.IsSimpleArrayType(subMember.type) && !DataTypeHelper.IsSimpleType(subMember.type) && subMember.name == objField.Name)
                                {
                                    if (MemberInUse(subMember.member1))
                                    {
                                        count = subMember.member1.Count;
                                        break;
                                    }

                                    count = 1;
                                    break;
                                }
                            }

                            columnCount = columnCount + count;
                        }
                    }
                    else
                    {
                        // Any field that is not such an array takes exactly one column.
                        columnCount = columnCount + 1;
                    }

                    objCount = objCount + 1;
                }

                if (objSubMem.MemberType == MemberTypes.Property)
                {
                    PropertyInfo objProp = (PropertyInfo)objSubMem;
                    if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeNameString(objProp.PropertyType)) || (DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeNameString(objProp.PropertyType)) && !DataTypeHelper.IsSimpleType(DataTypeHelper.GetTypeNameString(objProp.PropertyType))))
                    {
                        int count = 0;
                        if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeNameString(objProp.PropertyType)))
                        {
                            // The property branch repeats the field branch: the recursive call
                            // adds one element's columns and returns the columns per row.
                            int columnsCountPerRow = RetrieveMemberCount(objProp.PropertyType, ref columnCount, mem, currentLevel + 1);

                            foreach (Model.DotNetController.member subMember in mem.member1)
                            {
                                // Unlike the field branch, this loop has no break, so when several
                                // sub-members match, the last one's instance count is used.
                                if (MemberInUse(subMember.member1) && DataTypeHelper.IsComplexArrayType(subMember.type) && subMember.name == objProp.Name)
                                {
                                    count = subMember.member1.Count;
                                }
                            }

                            count = count > 0 ? count - 1 : count;
                            // As in the field branch, one row is subtracted because the recursive
                            // call has already counted it.
                            columnCount = columnCount + (count * columnsCountPerRow);
                        }
                        else
                        {
                            foreach (Model.DotNetController.member subMember in mem.member1)
                            {
                                // A matched simple array property adds one column per mapped
                                // instance, or one when none are in use.
                                if (DataTypeHelper.IsSimpleArrayType(subMember.type) && !DataTypeHelper.IsSimpleType(subMember.type) && subMember.name == objProp.Name)
                                {
                                    if (MemberInUse(subMember.member1))
                                    {
                                        count = subMember.member1.Count;
                                        break;
                                    }

                                    count = 1;
                                    break;
                                }
                            }

                            columnCount = columnCount + count;
                        }
                    }
                    else
                    {
                        // Any property that is not such an array takes one column.
                        columnCount = columnCount + 1;
                    }

                    objCount = objCount + 1;
                }
            }

            // The caller gets the number of direct fields and properties; the columns, including
            // those of nested arrays, come back through the ref columnCount.
            return objCount;
        }
    }
}
