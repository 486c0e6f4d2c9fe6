using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Xml.Serialization;

using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.DotNetController;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Users;
using DalsaTix.Scripting;
using DalsaTix.Scripting.DotNetAssembly;

namespace DalsaTix.Core
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
    public partial class DotNetController
    {
        /// <summary>
        /// Formulates the param member.
        /// </summary>
        /// <param name="mem">The mem.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="objOutputs">The object outputs.</param>
        /// <returns>
        /// Formulate complex param member
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1123:DoNotPlaceRegionsWithinElements", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object FormulateComplexParamValue(member mem, param parameter, object objOutputs)
        {
            object value = null;
            object[,] ObjOutParams;

            // Each mapped member whose name matches (or every member when mem is null) rebuilds
            // the result, so with several matches only the last one's table is returned.
            foreach (member subMember in parameter.member)
            {
                if (mem == null || mem.name == subMember.name)
                {
                    // The returned objects are walked as a collection; a count of zero leaves
                    // value null for this member.
                    var outcollection = new DotNetGenericCollection((object)objOutputs);
                    int noOfOutputs = outcollection.Count;

                    if (noOfOutputs > 0) // at least 1 row to insert
                    {
                        int totalColumns = 0;

                        #region Test

                        // The starting width is the number of public fields plus public properties
                        // of the first output's type only, so later outputs of a different type
                        // are sized by the first one.
                        totalColumns = (outcollection[0].GetType().GetFields().Length + outcollection[0].GetType().GetProperties().Length);
                        #endregion

                        // Add property rows based on mapped properties/fields
                        int totalMappedColumns = 0;
                        // The source text is read from character 6 onwards as a one-based output
                        // number, so a source such as "param3" yields 3 and lands in slot 2; a
                        // source whose text from position 6 is not a number throws a format
                        // exception.
                        int tmpdataTablesCounter = 6;

                        // When Member is In use
                        if (MemberInUse(subMember.member1))
                        {
                            // With a mapping present, the width is recounted by
                            // RetrieveMemberCount from the type and the mapping, replacing the
                            // field-plus-property count above.
                            totalColumns = 0;
                            int tmpDataTablesCounter = 0;
                            RetrieveMemberCount(outcollection[0].GetType(), ref totalColumns, subMember, tmpDataTablesCounter);

                            // DataObject mappings count their mapped columns differently from
                            // other sources, which take the highest column number named in the
                            // mapping.
                            if (subMember.source == "DataObject")
                            {
                                totalMappedColumns = RetrieveNoOfMappedDataObjectArrayColumns(subMember, totalMappedColumns);
                            }
                            else
                            {
                                RetrieveMaxColumnName(subMember, ref totalMappedColumns);
                            }
                        }
                        else
                        {
                            // Without a mapping every member of the type is copied straight
                            // through, so the output is as wide as the input.
                            totalMappedColumns = totalColumns;
                        }

                        // The first index walks the members of one output and the second walks the
                        // outputs, so each returned object fills one column slot of this array.
                        object[,] objMappedOutParam = new object[totalColumns, noOfOutputs]; // declare output array
                        int iCol = 0;
                        var propertyNames = new System.Collections.ArrayList();

                        foreach (object tempoutput in outcollection)
                        {
                            // Names are rebuilt for every output and only the last output's list
                            // survives; lookups below assume all outputs expose members in the
                            // same order.
                            propertyNames.Clear();

                            // Get value of the property using reflection and save the value
                            Type type = tempoutput.GetType();
                            // GetMembers returns methods, constructors and events too, but only
                            // fields and properties are copied; the order of the members fixes the
                            // row each one takes.
                            MemberInfo[] recMember = type.GetMembers();
                            int iRow = 0;

                            foreach (MemberInfo info in recMember)
                            {
                                if (info.MemberType == MemberTypes.Field)
                                {
                                    FieldInfo testFieldInfo = (FieldInfo)info;
                                    object fieldValue = testFieldInfo.GetValue(tempoutput);

                                    // All array types are included in this condition.
                                    if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(testFieldInfo.FieldType))
                                    || DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeFullNameString(testFieldInfo.FieldType)))
                                    {
                                        // Array members are expanded by PopulateSubMemberOutPuts
                                        // across as many rows as the mapping created instances
                                        // for, and that call advances iRow and adds the names
                                        // itself.
                                        int instanceCount = GetNumberOfInstancesCreated(subMember, info.Name);

                                        PopulateSubMemberOutPuts(testFieldInfo.FieldType, iCol, fieldValue, ref objMappedOutParam, ref propertyNames, ref iRow, instanceCount, info.Name);
                                    }
                                    else
                                    {
                                        objMappedOutParam[iRow, iCol] = fieldValue;
                                        iRow++;
                                        propertyNames.Add(info.Name);
                                    }
                                }
                                else if (info.MemberType == MemberTypes.Property)
                                {
                                    PropertyInfo testPropInfo = (PropertyInfo)info;
                                    // Properties are read by name through InvokeMember, so an
                                    // indexer or a property that throws on get stops the whole
                                    // conversion.
                                    object propValue = type.InvokeMember(testPropInfo.Name, BindingFlags.GetProperty, null, tempoutput, null);

                                    // All array and collection types are included in this condition.
                                    if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(testPropInfo.PropertyType))
                                       || DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeFullNameString(testPropInfo.PropertyType)) || DataTypeHelper.IsCollectionType(testPropInfo.PropertyType))
                                    {
                                        int instanceCount = GetNumberOfInstancesCreated(subMember, info.Name);
                                        PopulateSubMemberOutPuts(testPropInfo.PropertyType, iCol, propValue, ref objMappedOutParam, ref propertyNames, ref iRow, instanceCount, info.Name);
                                    }
                                    else
                                    {
                                        objMappedOutParam[iRow, iCol] = propValue;
                                        iRow++;
                                        propertyNames.Add(info.Name);
                                    }
                                }
                            }

                            iCol++;
                        }

                        // The result is sized by the mapped column count, so a source number
                        // larger than that count throws an index error when written.
                        ObjOutParams = new object[totalMappedColumns, noOfOutputs];

                        #region Populate Parameters

                        int t1inuseColumnNum = 0;

                        // When Member is In use
                        if (MemberInUse(subMember.member1))
                        {
                            // 1st outerloop for member..
                            foreach (member inuseSubMember in subMember.member1)
                            {
                                // To support DataTables, DataTables will be mapped like this
                                // Terms as dataTables[2], Rows as dataTables[2], Columns
                                // will be mapped like dataTables[2].columns and so on
                                // Let us take an example like xxx =>  dataTables[2].columns.source = Underwriting
                                // So this will be converted as tmpTest[0] = Underwriting
                                // 1. tmpTest = Underwriting.split('.')
                                // t1inuseColumnNum = propNames.indexof(tmpTest[0]) ==> for Underwriting
                                // : tmpTest[0], tmpTest[1], tmpTest[2]
                                string[] testBar = inuseSubMember.name.Split('.');

                                // Get the column Number of matching property Name of temp bag
                                t1inuseColumnNum = propertyNames.IndexOf(testBar[0]);

                                // First inner loop for actual data: for each column (ie. foreach xxx.col_xx in member)
                                // columnWiseCounter = 0: select applicationt which is of tmpTest[0] = "Terms" name
                                // columnWiseCounter = 1: profile which is of tmpTest[1] = "Rows" name
                                for (int columnWiseCounter = 0; columnWiseCounter < objMappedOutParam.Length / totalColumns; columnWiseCounter++)
                                {
                                    int intSource = -1;

                                    if (!String.IsNullOrEmpty(inuseSubMember.source))
                                    {
                                        // 'intSource' obtains the index of objReturn array element. For, eg.
                                        // in case of column.source = "param0", it stores the value
                                        // 0 (which is the index of the param0 array inside the 'objReturn' array)
                                        //
                                        // 3. Although the back-end array 'objMappedOutParam' can hold more than one rows for each param0,
                                        // one source object may still contain a single 'data-table' as a return output
                                        // parameter. We need to save the current value contained in the 'objMappedOutParam'
                                        // array in the proper location inside the 'objReturn' array too.
                                        //
                                        // For example, if we write a rule named DataTableExampleRule that contain only one mapping
                                        // column named term column with corresponding source param0 i.e. (Term.source = param0), we can
                                        // run the rule and check it's back-end arrays. The math of the arrays will come out to be like :
                                        // objReturn[x][y][z] where x = 4 i.e. it's the nth element that really
                                        // packages the return output, y = no of rows = no of results for the corresponding data-table mapped with
                                        // the column, and z = no of columns i.e. for term column it's only 1 column.
                                        // So we're currently handling the y and z index positions of the objReturn and
                                        // we'll handle the 'x'th index position, which is calculated by intSource's
                                        // existing vaule minus 1
                                        intSource = Convert.ToInt32(inuseSubMember.source.Substring(tmpdataTablesCounter), CultureInfo.InvariantCulture);

                                        // A dotted name such as "Term.Id" reads Id from the object
                                        // stored under Term; a plain name copies the column value
                                        // as it is.
                                        if (testBar.Length > 1)
                                        {
                                            // Guid values are stored as their string form so that
                                            // the table holds text for them; a null value throws
                                            // here.
                                            if (inuseSubMember.type == GuidType || inuseSubMember.type == SystemGuidType)
                                            {
                                                ObjOutParams[intSource - 1, columnWiseCounter] = GetClassValue(objMappedOutParam[t1inuseColumnNum, columnWiseCounter], testBar[1], testBar[1]).ToString();
                                            }
                                            else
                                            {
                                                ObjOutParams[intSource - 1, columnWiseCounter] = GetClassValue(objMappedOutParam[t1inuseColumnNum, columnWiseCounter], testBar[1], testBar[1]);
                                            }
                                        }
                                        else
                                        {
                                            if (inuseSubMember.type == GuidType || inuseSubMember.type == SystemGuidType)
                                            {
                                                ObjOutParams[intSource - 1, columnWiseCounter] = objMappedOutParam[t1inuseColumnNum, columnWiseCounter].ToString();
                                            }
                                            else
                                            {
                                                ObjOutParams[intSource - 1, columnWiseCounter] = objMappedOutParam[t1inuseColumnNum, columnWiseCounter];
                                            }
                                        }
                                    }

                                    // In actual inner loop for actual data.
                                    // 1. Till last element if we don't find the member, then use elements
                                    // until there.
                                    // 2. So if the last element of the member does not contain complex member the break the loop.
                                    if (String.IsNullOrEmpty(inuseSubMember.source) && DataTypeHelper.IsComplexArrayType(inuseSubMember.type) && MemberInUse(inuseSubMember.member1))
                                    {
                                        int innerCounter = 0;

                                        // to find the inner members
                                        foreach (member inuseInnerSubMember1 in inuseSubMember.member1)
                                        {
                                            if (MemberInUse(inuseInnerSubMember1.member1))
                                            {
                                                foreach (member inuseInnerSubMember in inuseInnerSubMember1.member1)
                                                {
                                                    // After the first child, the search starts just past
                                                    // the previous match so that repeated names from
                                                    // expanded arrays map to successive instances in
                                                    // order.
                                                    if (innerCounter > 0)
                                                    {
                                                        t1inuseColumnNum = propertyNames.IndexOf(inuseInnerSubMember.name, t1inuseColumnNum + 1);
                                                    }
                                                    else
                                                    {
                                                        t1inuseColumnNum = propertyNames.IndexOf(inuseInnerSubMember.name);
                                                    }

                                                    if (!String.IsNullOrEmpty(inuseInnerSubMember.source))
                                                    {
                                                        intSource = Convert.ToInt32(inuseInnerSubMember.source.Substring(tmpdataTablesCounter), CultureInfo.InvariantCulture);

                                                        // The Guid check uses the parent member's type, not
                                                        // the child's.
                                                        if (inuseSubMember.type == GuidType || inuseSubMember.type == SystemGuidType)
                                                        {
                                                            ObjOutParams[intSource - 1, columnWiseCounter] = objMappedOutParam[t1inuseColumnNum, columnWiseCounter].ToString();
                                                        }
                                                        else
                                                        {
                                                            ObjOutParams[intSource - 1, columnWiseCounter] = objMappedOutParam[t1inuseColumnNum, columnWiseCounter];
                                                        }
                                                    }
                                                }
                                            }

                                            innerCounter++;
                                        }

                                        continue;
                                    }

                                    // In actual inner loop for actual data.
                                    // 1. Till last element if we don't find the member, then use elements until there.
                                    // 2. If the last element of the member contains camplex member the break the loop.
                                    if (String.IsNullOrEmpty(inuseSubMember.source) && DataTypeHelper.IsSimpleArrayType(inuseSubMember.type) && MemberInUse(inuseSubMember.member1))
                                    {
                                        int innerCounter = 0;

                                        // to find the inner members
                                        foreach (member inuseInnerSubMember1 in inuseSubMember.member1)
                                        {
                                            // The first pass starts from the first match of the
                                            // array's name, and later passes look just past the
                                            // previous match, so each instance is read in order.
                                            if (innerCounter == 0)
                                            {
                                                t1inuseColumnNum = propertyNames.IndexOf(inuseSubMember.name);
                                            }

                                            if (innerCounter > 0)
                                            {
                                                t1inuseColumnNum = propertyNames.IndexOf(inuseSubMember.name, t1inuseColumnNum + 1);
                                            }

                                            if (!String.IsNullOrEmpty(inuseInnerSubMember1.source))
                                            {
                                                intSource = Convert.ToInt32(inuseInnerSubMember1.source.Substring(tmpdataTablesCounter), CultureInfo.InvariantCulture);

                                                if (inuseSubMember.type == GuidType || inuseSubMember.type == SystemGuidType)
                                                {
                                                    ObjOutParams[intSource - 1, columnWiseCounter] = objMappedOutParam[t1inuseColumnNum, columnWiseCounter].ToString();
                                                }
                                                else
                                                {
                                                    ObjOutParams[intSource - 1, columnWiseCounter] = objMappedOutParam[t1inuseColumnNum, columnWiseCounter];
                                                }
                                            }

                                            innerCounter++;
                                        }
                                    }
                                }

                                // This increment is overwritten by the IndexOf at the start of the
                                // next mapped member.
                                t1inuseColumnNum++;
                            }
                        }
                        else
                        {
                            // Without a mapping the table is a straight copy of every member value
                            // for every output.
                            for (int colsCnter = 0; colsCnter < totalColumns; colsCnter++)
                            {
                                for (int DataTableCntr = 0; DataTableCntr < objMappedOutParam.Length / totalColumns; DataTableCntr++)
                                {
                                    ObjOutParams[colsCnter, DataTableCntr] = objMappedOutParam[colsCnter, DataTableCntr];
                                }
                            }
                        }

                        #endregion

                        // The result is a two-dimensional array ordered as column slot by output,
                        // with no name row.
                        value = ObjOutParams;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Gets the param member.
        /// </summary>
        /// <param name="mem">The mem.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="outputs">The outputs.</param>
        /// <returns>Get Dataobject Param member</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Multi-dimensional arrays are required here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Need to refactor")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Need to refactor")]
        private object GetDataObjectParamValueFromOutputs(member mem, param parameter, object outputs)
        {
            object value = null;

            foreach (member member in parameter.member)
            {
                if (mem == null || mem.name == member.name)
                {
                    List<Tuple<string, string>> mappedNames = new List<Tuple<string, string>>();

                    // Array members are left out of the name list, so they never get a column in a
                    // DataObject table.
                    List<Tuple<string, string>> GetMappedNames()
                    {
                        foreach (member mappedNamesNode in member.member1)
                        {
                            if (!DataTypeHelper.IsComplexArrayType(mappedNamesNode.type) && !DataTypeHelper.IsSimpleArrayType(mappedNamesNode.type))
                            {
                                // Each column is keyed by the pair of mapped member name and
                                // field, which must both match when values are placed.
                                mappedNames.Add(Tuple.Create(mappedNamesNode.name, mappedNamesNode.field));
                            }
                        }

                        return mappedNames;
                    }

                    var outcollection = new DotNetGenericCollection((object)outputs);
                    int noOfOutputs = outcollection.Count;

                    if (noOfOutputs > 0) // at least 1 row to insert
                    {
                        // The name list stays empty when no mapping is present.
                        if (MemberInUse(member.member1) == true)
                        {
                            mappedNames = GetMappedNames();
                        }

                        int totalColumns = 0;

                        #region Test

                        totalColumns = (outcollection[0].GetType().GetFields().Length + outcollection[0].GetType().GetProperties().Length);

                        #endregion

                        // Add property rows based on mapped properties/fields
                        int totalMappedColumns = 0;

                        if (MemberInUse(member.member1) == true)
                        {
                            totalColumns = 0;

                            int tmpDataTablesIndex = 0;
                            RetrieveMemberCount(outcollection[0].GetType(), ref totalColumns, member, tmpDataTablesIndex);
                            // The mapped column count is computed but the table below is sized
                            // from the name list instead.
                            totalMappedColumns = RetrieveNoOfMappedDataObjectArrayColumns(member, totalMappedColumns);
                        }
                        else
                        {
                            totalMappedColumns = totalColumns;
                        }

                        object[,] objMappedOutParam = new object[totalColumns, noOfOutputs]; // declare output array
                        int iCol = 0;
                        var propertyNames = new System.Collections.ArrayList();

                        foreach (object output in outcollection) // for each row (this would be database query of insert statement)
                        {
                            propertyNames.Clear();

                            // Get value of the property using reflection and save the value
                            Type type = output.GetType();
                            MemberInfo[] recMember = type.GetMembers();
                            int iRow = 0;

                            foreach (MemberInfo info in recMember)
                            {
                                if (info.MemberType == MemberTypes.Field)
                                {
                                    FieldInfo testFieldInfo = (FieldInfo)info;
                                    object fieldValue = testFieldInfo.GetValue(output);

                                    // All array types are included in this condition.
                                    if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(testFieldInfo.FieldType))
                                    || DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeFullNameString(testFieldInfo.FieldType)))
                                    {
                                        int instanceCount = GetNumberOfInstancesCreated(member, info.Name);
                                        PopulateSubMemberOutPuts(testFieldInfo.FieldType, iCol, fieldValue, ref objMappedOutParam, ref propertyNames, ref iRow, instanceCount, info.Name);
                                    }
                                    else
                                    {
                                        objMappedOutParam[iRow, iCol] = fieldValue;
                                        iRow++;
                                        propertyNames.Add(info.Name);
                                    }
                                }
                                else if (info.MemberType == MemberTypes.Property)
                                {
                                    PropertyInfo testPropInfo = (PropertyInfo)info;

                                    // This read uses invariant culture, unlike the complex-value
                                    // path above.
                                    object propValue = type.InvokeMember(testPropInfo.Name, BindingFlags.GetProperty, null, output, null, System.Globalization.CultureInfo.InvariantCulture);

                                    // All array and collection types are included in this condition.
                                    if (DataTypeHelper.IsComplexArrayType(DataTypeHelper.GetTypeFullNameString(testPropInfo.PropertyType))
                                    || DataTypeHelper.IsSimpleArrayType(DataTypeHelper.GetTypeFullNameString(testPropInfo.PropertyType)) || DataTypeHelper.IsCollectionType(testPropInfo.PropertyType))
                                    {
                                        int instanceCount = GetNumberOfInstancesCreated(member, info.Name);
                                        PopulateSubMemberOutPuts(testPropInfo.PropertyType, iCol, propValue, ref objMappedOutParam, ref propertyNames, ref iRow, instanceCount, info.Name);
                                    }
                                    else
                                    {
                                        objMappedOutParam[iRow, iCol] = propValue;
                                        iRow++;
                                        propertyNames.Add(info.Name);
                                    }
                                }
                            }

                            iCol++;
                        }

                        // The first row holds the mapped field names, the following rows hold the values
                        object[,] objOutParams = new object[MemberInUse(member.member1) ? mappedNames.Count : totalColumns, noOfOutputs + 1];

                        // Turns the column-by-row table into row-by-column, with names in row 0;
                        // e.g. 3 mapped fields and 2 outputs give a 3 by 3 array becoming 3 rows
                        // of 3, the first holding the names.
                        object[,] TransposeRowsToColumns()
                        {
                            object[,] TransposedArray = new object[objOutParams.GetLongLength(1), objOutParams.GetLongLength(0)];

                            for (int TransposeCounter = 0; TransposeCounter < objOutParams.GetLongLength(0); TransposeCounter++)
                            {
                                TransposedArray[0, TransposeCounter] = objOutParams[TransposeCounter, 0];
                            }

                            for (int RowIndex = 1; RowIndex < objOutParams.GetLongLength(1); RowIndex++)
                            {
                                for (int ColumnIndex = 0; ColumnIndex < objOutParams.GetLongLength(0); ColumnIndex++)
                                {
                                    TransposedArray[RowIndex, ColumnIndex] = objOutParams[ColumnIndex, RowIndex];
                                }
                            }

                            return TransposedArray;
                        }

                        int t1inuseColumnNum = 0;

                        for (int propCount = 0; propCount < mappedNames.Count; propCount++)
                        {
                            // Row 0 carries the mapped field names that head the columns.
                            objOutParams[propCount, 0] = mappedNames[propCount].Item2;
                        }

                        if (MemberInUse(member.member1) == true)
                        {
                            // 1st outerloop for member
                            foreach (member inuseMember in member.member1)
                            {
                                // Finds this member's column by name and field; an array member or
                                // an unmatched pair yields -1 and is not written.
                                int GetColumnIndex()
                                {
                                    for (int ColumnIndex = 0; ColumnIndex < mappedNames.Count; ColumnIndex++)
                                    {
                                        Tuple<string, string> mappedName = mappedNames[ColumnIndex];

                                        if (mappedName.Item1 == inuseMember.name && mappedName.Item2 == inuseMember.field)
                                        {
                                            return ColumnIndex;
                                        }
                                    }

                                    return -1;
                                }

                                // To support DataTables, DataTables will be mapped like this
                                // Terms as dataTables[2], Rows as dataTables[2], Columns
                                // will be mapped like dataTables[2].columns and so on
                                // Let us take an example like xxx =>  dataTables[2].columns.source = Underwriting
                                // So this will be converted as tmpTest[0] = Underwriting
                                // 1. tmpTest = Underwriting.split('.')
                                // t1inuseColumnNum = propNames.indexof(tmpTest[0]) ==> for Underwriting
                                // : tmpTest[0], tmpTest[1], tmpTest[2]
                                string[] inuseColumnNames = inuseMember.name.Split('.');

                                // Get the column Number of matching property Name of temp bag
                                t1inuseColumnNum = propertyNames.IndexOf(inuseColumnNames[0]);

                                // For each row (ie. each row of a datatable if datatable)
                                for (int rowCount = 0; rowCount < objMappedOutParam.Length / totalColumns; rowCount++)
                                {
                                    // For each column: e.g. probability, createdon etc
                                    int columnIndex = GetColumnIndex();

                                    if (columnIndex < 0)
                                    {
                                        continue;
                                    }

                                    // Values start at row 1 because row 0 holds the names.
                                    if (inuseColumnNames.Length > 1)
                                    {
                                        if (inuseMember.type == GuidType || inuseMember.type == SystemGuidType)
                                        {
                                            objOutParams[columnIndex, rowCount + 1] = GetClassValue(objMappedOutParam[t1inuseColumnNum, rowCount], inuseColumnNames[1], inuseColumnNames[1]).ToString();
                                        }
                                        else
                                        {
                                            objOutParams[columnIndex, rowCount + 1] = GetClassValue(objMappedOutParam[t1inuseColumnNum, rowCount], inuseColumnNames[1], inuseColumnNames[1]);
                                        }
                                    }
                                    else
                                    {
                                        if (inuseMember.type == GuidType || inuseMember.type == SystemGuidType)
                                        {
                                            objOutParams[columnIndex, rowCount + 1] = objMappedOutParam[t1inuseColumnNum, rowCount].ToString();
                                        }
                                        else
                                        {
                                            objOutParams[columnIndex, rowCount + 1] = objMappedOutParam[t1inuseColumnNum, rowCount];
                                        }
                                    }
                                }

                                t1inuseColumnNum++;
                            }
                        }
                        else
                        {
                            for (int colsCnter = 0; colsCnter < totalColumns; colsCnter++)
                            {
                                for (int dataTableCntr = 0; dataTableCntr < objMappedOutParam.Length / totalColumns; dataTableCntr++)
                                {
                                    objOutParams[colsCnter, dataTableCntr + 1] = objMappedOutParam[colsCnter, dataTableCntr];
                                }
                            }
                        }

                        // The returned table has one header row of field names followed by one row
                        // per output.
                        value = TransposeRowsToColumns();
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Validates the rule outputs.
        /// </summary>
        /// <param name="paramMembers">The param members.</param>
        /// <param name="objOutputs">The obj outputs.</param>
        /// <param name="listOutputParams">The list output params.</param>
        /// <param name="index">The index.</param>
        /// <param name="isInstanceCreated">Determines whether instance is created or not.</param>
        /// <param name="clrTypeId">The CLR type id.</param>
        /// <param name="clrMethodId">The CLR method id.</param>
        /// <returns>
        /// validates rule outputs
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private bool ValidateRuleOutputs(memberCollection paramMembers, object[,] objOutputs, ref System.Collections.ArrayList listOutputParams, int index, bool isInstanceCreated, string clrTypeId, string clrMethodId)
        {
            // Slot 2 of the first output column is expected to hold the collection of business
            // rule outputs; another type there throws an invalid cast.
            const int PromptArrayIndex = 2;

            BusinessRuleOutputCollection businessRuleOutputCollection = (BusinessRuleOutputCollection)objOutputs[PromptArrayIndex, 0];

            // The rule is valid only when it returned exactly as many outputs as were mapped; the
            // other arguments are not used.
            if (paramMembers.Count != businessRuleOutputCollection.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether [is member in use] [the specified members].
        /// </summary>
        /// <param name="members">The members.</param>
        /// <returns>
        /// Determine whether members are in use
        /// </returns>
        private bool MemberInUse(memberCollection members)
        {
            // A null or empty collection counts as not in use, which sends callers to the
            // copy-every-member path.
            if (members is object && members.Count > 0)
            {
                return true;
            }

            return false;
        }
    }
}
