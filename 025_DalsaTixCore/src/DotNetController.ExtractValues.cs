/*
 * Resolves values for .NET method parameters from a table of input variables. clrCompInputs is an
 * object[,] in which row 0 holds each variable's name, row 1 its type and row 2 its value, with
 * one column per variable. ExtractValue finds a column by name and converts its value into a
 * scalar, array, byte array or stream. CreateClassObjectForComplexArray and CreateArray build
 * arrays and class instances from member mappings: they read cells through
 * ExtractValuesForComplexMembers and ExtractValuesForDataObjectComplexMembers and pass name/value
 * tables to CreatePopulateClass. A ref index is advanced for each member consumed, and some
 * conversions write their result back into the input table, so later lookups of that column see
 * the converted value. GetWebServiceSettings and DecryptPassword turn settings XML into network
 * credentials.
 */
#region References

using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Das;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.SecureStorage;
using DalsaTix.Core.Model.Variables;

#endregion References

namespace DalsaTix.Core
{
    public partial class DotNetController
    {
        #region Members

        #region Methods

        /// <summary>
        /// Builds one object of dataType whose members come from a tabular source variable, one
        /// record per row. It first finds the column named by paramsMem.source, or by
        /// paramsMem.field for a DataObject source, to count the records. It then fills tempObj
        /// with a name row and a value row per record and passes the whole table to
        /// CreatePopulateClass. Members with children become typed object arrays, simple arrays or
        /// nested instances, which replace the value just written for that member. index advances
        /// once per member per record, plus once per inline child.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object CreateClassObjectForComplexArray(Model.DotNetController.member paramsMem, string dataType, short clrCompRefType, string clrCompId, object clrCompInputs, ref int index)
        {
            // Stays false through the member loop, so the nested classes built there are created
            // with isSimpleType false; it is only recalculated after all records are filled.
            bool isSimpleType = false;
            object returnObject = null;
            object val = null;
            Model.DotNetController.memberCollection member = paramsMem.member1;

            // Only the first column whose name matches is used; the break below stops the scan.
            object[,] tempObjTest = (object[,])clrCompInputs;
            int len = tempObjTest.GetLength(1);
            int noOfRows = 0;
            for (int i = 0; i < len; i++)
            {
                if (tempObjTest[0, i] != null)
                {
                    if (tempObjTest[0, i].ToString() == paramsMem.source ||
                        (paramsMem.source == "DataObject" && tempObjTest[0, i].ToString() == paramsMem.field))
                    {
                        // A value that is not an array leaves noOfRows at 0, which yields an empty
                        // table with no records.
                        if (tempObjTest[2, i] is System.Array arrayTempObj)
                        {
                            switch (arrayTempObj.Rank)
                            {
                                case 0:
                                case 1:
                                    // A one-dimensional value gives one record per element.
                                    noOfRows = arrayTempObj.Length;
                                    break;

                                default:
                                    if (paramsMem.source == "DataObject")
                                    {
                                        // DataObject tables keep their column names in row 0, so
                                        // that header row is not counted; for example, a 4x3 table
                                        // gives 3 records.
                                        noOfRows = arrayTempObj.GetLength(0) - 1;
                                    }
                                    else
                                    {
                                        // Other two-dimensional sources are counted along the
                                        // second dimension, so each column is one record.
                                        noOfRows = arrayTempObj.GetLength(1);
                                    }

                                    break;
                            }
                        }

                        break;
                    }
                }
            }

            if ((member != null) && member.Count > 0)
            {
                bool bIsCaseFor = false;
                // Each record takes two rows: row j holds the member names and row j+1 their
                // values, so record i occupies rows 2i and 2i+1.
                object[,] tempObj = new object[2 * noOfRows, member.Count];

                // When the first member has children of its own, those children become the columns
                // instead, and the table is resized to their count.
                if (member[0] != null && MemberInUse(member[0].member1))
                {
                    tempObj = new object[2 * noOfRows, member[0].member1.Count];
                    member = member[0].member1;
                }

                int j = 0;
                int caseIndex = -1;
                for (int i = 0; i < noOfRows; i++)
                {
                    int memberCounter = 0;
                    int indexTemp = 0;

                    // caseIndex always equals i here; it is the zero-based data row passed to the
                    // DataObject lookup, which adds one to skip the header.
                    caseIndex++;
                    foreach (Model.DotNetController.member m in member)
                    {
                        tempObj[j, memberCounter] = m.name;
                        if (m.source == "DataObject")
                        {
                            bIsCaseFor = true;
                            // For DataObject members the cell's column is found by matching the
                            // field name against the header row, not by memberCounter.
                            val = ExtractValuesForDataObjectComplexMembers(m.field, clrCompInputs, caseIndex, false, m.type, memberCounter, paramsMem.field);
                        }
                        else
                        {
                            // Other members are read at record i, using the column number encoded
                            // in m.field.
                            val = ExtractValuesForComplexMembers(m.field, clrCompInputs, index, false, m.type, i, paramsMem.field);
                        }

                        tempObj[j + 1, memberCounter] = val;
                        memberCounter++;
                        // indexTemp keeps this member's index value, so the nested object-array
                        // elements below read from the same position.
                        indexTemp = index;
                        index++;

                        bool needToIncrement = true;

                        // A member with children replaces the value just stored at j+1 with an
                        // array or object built from those children.
                        if (MemberInUse(m.member1))
                        {
                            bool isObjectArrayType = false;
                            // A complex array whose first child has no source, value or field is
                            // treated as a list of element classes, with one child per element.
                            if (DataTypeHelper.IsComplexArrayType(m.type) && string.IsNullOrEmpty(m.member1[0].source) && string.IsNullOrEmpty(m.member1[0].value) && string.IsNullOrEmpty(m.member1[0].field))
                            {
                                isObjectArrayType = true;
                            }

                            if (isObjectArrayType)
                            {
                                object[] objArray = new object[1];
                                System.Collections.ArrayList classObjectArray = new System.Collections.ArrayList();
                                object localClassObject = null;
                                foreach (Model.DotNetController.member subMem in m.member1)
                                {
                                    Model.DotNetController.memberCollection subMembers = subMem.member1;
                                    // Row 0 holds member names and row 1 holds values;
                                    // subMemberCounter stays 0, so columns are indexed by
                                    // subIndexTemp.
                                    object[,] tempMemberArray = new object[2, subMem.member1.Count];
                                    int subMemberCounter = 0;
                                    int subIndexTemp = 0;
                                    object tempClassInstance;
                                    foreach (Model.DotNetController.member arrayMem in subMembers)
                                    {
                                        tempMemberArray[subMemberCounter, subIndexTemp] = arrayMem.name;
                                        if (arrayMem.source == "DataObject")
                                        {
                                            bIsCaseFor = true;
                                            tempMemberArray[subMemberCounter + 1, subIndexTemp] = ExtractValuesForDataObjectComplexMembers(arrayMem.field, clrCompInputs, caseIndex, false, arrayMem.type, i, paramsMem.field);
                                        }
                                        else
                                        {
                                            tempMemberArray[subMemberCounter + 1, subIndexTemp] = ExtractValuesForComplexMembers(arrayMem.field, clrCompInputs, indexTemp, false, arrayMem.type, i, paramsMem.field);
                                        }

                                        subIndexTemp++;
                                    }

                                    tempClassInstance = null;
                                    // Element instances are created with isSimpleType true. Any
                                    // element for which CreatePopulateClass leaves the instance
                                    // null is left out of the array.
                                    CreatePopulateClass(clrCompRefType, clrCompId, subMem.type, tempMemberArray, ref tempClassInstance, true);
                                    if (tempClassInstance != null)
                                    {
                                        localClassObject = tempClassInstance;
                                        classObjectArray.Add(tempClassInstance);
                                    }
                                }

                                // Steps back to the slot filled for m above, so the built value
                                // overwrites it instead of taking a new column.
                                memberCounter--;
                                // The array is typed after the runtime type of the last element
                                // created; if no element was created it is a plain object[]. It is
                                // wrapped in a one-element array before being stored.
                                objArray[0] = localClassObject != null ? classObjectArray.ToArray(localClassObject.GetType()) : classObjectArray.ToArray();
                                tempObj[j + 1, memberCounter] = objArray;
                                memberCounter++;
                            }
                            else if (DataTypeHelper.IsSimpleArrayType(m.type) && MemberInUse(m.member1))
                            {
                                // One element per child, each read at record i and the current
                                // index.
                                object[] simpleObjArray = new object[m.member1.Count];
                                int simpleArrayIndex = 0;
                                foreach (Model.DotNetController.member arrayMem in m.member1)
                                {
                                    simpleObjArray[simpleArrayIndex] = ExtractValuesForComplexMembers(arrayMem.field, clrCompInputs, index, false, arrayMem.type, i, paramsMem.field);
                                    simpleArrayIndex++;
                                }

                                memberCounter--;
                                tempObj[j + 1, memberCounter] = simpleObjArray;
                                memberCounter++;
                            }
                            else
                            {
                                // Nested class: children that have a field or an inline value fill
                                // a name/value table. Children with no field that are not complex
                                // types are skipped.
                                object[,] objectArrayTemp = new object[2, m.member1.Count];
                                int innerMemberCounter = 0;
                                int idxTemp = memberCounter;
                                object tempClassInstance;
                                foreach (Model.DotNetController.member memItem in m.member1)
                                {
                                    object val1;

                                    if ((!string.IsNullOrEmpty(memItem.field) || memItem.source == "inline"))
                                    {
                                        if (memItem.source == "inline")
                                        {
                                            // needToIncrement is true at this point, so each
                                            // inline child also advances the shared index.
                                            val1 = this.ExtractInlineValue(memItem.type, memItem.value);
                                            if (needToIncrement)
                                            {
                                                index++;
                                            }
                                        }
                                        else
                                        {
                                            bool isBackboneVariable = false;
                                            if (memItem.source == "DataBackbone")
                                            {
                                                isBackboneVariable = true;
                                            }

                                            // The DataBackbone source flag stops ExtractValue from
                                            // matching a dotted field name by the part before its
                                            // dot.
                                            val1 = this.ExtractValue(memItem.field, clrCompInputs, index, false, memItem.type, null, isBackboneVariable, IsNullableType(memItem.type), -1, memItem.documentmappingtype);
                                        }

                                        objectArrayTemp[0, innerMemberCounter] = memItem.name;
                                        objectArrayTemp[1, innerMemberCounter] = val1;
                                        innerMemberCounter++;
                                        if (needToIncrement)
                                        {
                                            idxTemp++;
                                        }

                                        needToIncrement = true;
                                    }
                                    else if (DataTypeHelper.IsComplexType(memItem.type))
                                    {
                                        // Complex children recurse through CreateClassObject,
                                        // which advances idxTemp by reference.
                                        val1 = this.CreateClassObject(memItem.member1, memItem.type, clrCompRefType, clrCompId, clrCompInputs, ref idxTemp);
                                        objectArrayTemp[0, innerMemberCounter] = memItem.name;
                                        objectArrayTemp[1, innerMemberCounter] = val1;
                                        innerMemberCounter++;
                                        idxTemp++;
                                    }
                                }

                                // idxTemp is local to this branch, so its increments do not reach
                                // index or the caller.
                                idxTemp++;
                                tempClassInstance = null;
                                CreatePopulateClass(clrCompRefType, clrCompId, m.type, objectArrayTemp, ref tempClassInstance, isSimpleType);
                                //// For Moving to next column
                                memberCounter--;
                                // The member name is written again so the slot stays consistent
                                // after stepping back.
                                tempObj[j, memberCounter] = m.name;
                                tempObj[j + 1, memberCounter] = tempClassInstance;
                                memberCounter++;
                            }
                        }
                    }

                    // Moves on to the next record's pair of rows.
                    j += 2;
                }

                // Decides whether any value was produced. The loop bound is half the total cell
                // count, not the row count, so the indexes it uses can pass the array bounds. With
                // no records the loop does not run and null is returned.
                isSimpleType = true;
                try
                {
                    for (int i = 0; i < (tempObj.Length / 2); i++)
                    {
                        if (bIsCaseFor)
                        {
                            // In DataObject mode, column 0 of each row is tested, which covers the
                            // name and value rows of the first member; any non-null cell means the
                            // object is built.
                            if (null == tempObj[i, 0])
                            {
                                continue;
                            }

                            isSimpleType = false;

                            break;
                        }
                        else
                        {
                            // Otherwise the first record's value row is tested column by column.
                            if (null != tempObj[1, i])
                            {
                                isSimpleType = false;

                                break;
                            }

                            isSimpleType = true;
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Running past the array bounds ends up here. For example, 2 records and 3
                    // members give a 4x3 table of 12 cells, so i runs up to 5. If tempObj[1,0] to
                    // tempObj[1,2] are all null, tempObj[1,3] throws, the result is treated as
                    // simple, and null is returned.
                    isSimpleType = true;
                }

                if (!isSimpleType)
                {
                    CreatePopulateClass(clrCompRefType, clrCompId, dataType, tempObj, ref returnObject, isSimpleType);
                }
            }
            else
            {
                // With no members, the type is still created, with no data.
                CreatePopulateClass(clrCompRefType, clrCompId, dataType, null, ref returnObject, isSimpleType);
            }

            return returnObject;
        }

        /// <summary>
        /// Returns the cell for a member that is not a DataObject. It finds the column named
        /// parentFieldName and reads its value at record j, in a zero-based column taken from
        /// fieldName. No matching column gives null. Any exception also gives null, including one
        /// from a field name of six characters or fewer or a suffix that is not a number.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object ExtractValuesForComplexMembers(string fieldName, object clrCompInputs, int index, bool boolSimpleArrayType, string simpleArrayType, int j, string parentFieldName)
        {
            try
            {
                string parentFieldFilterName = parentFieldName;
                int lengthCol = 6;
                char[] ch = new char[1];
                ch[0] = '.';
                bool typeIsSimpleType = DataTypeHelper.IsSimpleType(simpleArrayType);

                // Same gate as in ExtractValue: names without a dot, dotted names of simple type
                // and form custom controls are handled, and anything else returns null.
                if (fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) == -1 || (fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > 0 && typeIsSimpleType) || IsFormCustomControl(fieldName, clrCompInputs))
                {
                    object[,] tempObjTest = (object[,])clrCompInputs;

                    int len = tempObjTest.GetLength(1);

                    for (int i = 0; i < len; i++)
                    {
                        if (tempObjTest[0, i] != null && parentFieldFilterName != null)
                        {
                            if (tempObjTest[0, i].ToString() == parentFieldFilterName && parentFieldFilterName.Length > 0)
                            {
                                // The text after the first six characters is parsed as a one-based
                                // column number; for example, a suffix of "3" gives index 2.
                                int innerTempIndex = Convert.ToInt32(fieldName.Substring(lengthCol), CultureInfo.InvariantCulture);
                                innerTempIndex -= 1;
                                // These arguments map to the row and column parameters of
                                // ExtractComplexVariableCellValue, so a 2D value is read at
                                // [innerTempIndex, j].
                                return ExtractComplexVariableCellValue(tempObjTest[2, i], j, innerTempIndex);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the cell for a DataObject member. It finds the column named parentFieldName,
        /// expects that column's value to be an object[,] with column names in row 0, and picks the
        /// column whose name ends fieldName, ignoring case. It then reads data row `row` from it.
        /// Null is returned when the parent column or the data column is not found, or when
        /// anything throws, such as a value that is not an object[,].
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object ExtractValuesForDataObjectComplexMembers(string fieldName, object clrCompInputs, int row, bool boolSimpleArrayType, string simpleArrayType, int column, string parentFieldName)
        {
            try
            {
                string parentFieldFilterName = parentFieldName;
                char[] ch = new char[1];
                ch[0] = '.';

                bool typeIsSimpleType = DataTypeHelper.IsSimpleType(simpleArrayType);
                if (fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) == -1 || (fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > 0 && typeIsSimpleType) || IsFormCustomControl(fieldName, clrCompInputs))
                {
                    object[,] testObj = (object[,])clrCompInputs;
                    int len = testObj.GetLength(1);
                    int col;
                    for (int i = 0; i < len; i++)
                    {
                        // Local function that captures i. It takes the first header that matches,
                        // so if two header names are both suffixes of fieldName, the earlier
                        // column is used.
                        int GetColumnIndex()
                        {
                            if (testObj[2, i] != null)
                            {
                                object[,] asset = (object[,])testObj[2, i];
                                for (int columnCounter = 0; columnCounter < asset.GetLongLength(1); columnCounter++)
                                {
                                    string columnName = Convert.ToString(asset[0, columnCounter], CultureInfo.InvariantCulture);
                                    // Suffix matching means a field such as "Orders.Amount"
                                    // matches a header "Amount". Empty headers are skipped because
                                    // every string ends with an empty string.
                                    if (!string.IsNullOrEmpty(columnName) && fieldName.EndsWith(columnName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        return columnCounter;
                                    }
                                }
                            }
                           
                            return -1;
                        }
                        if (testObj[0, i] != null && parentFieldFilterName != null)
                        {
                            if (testObj[0, i].ToString() == parentFieldFilterName && parentFieldFilterName.Length > 0)
                            {
                                col = GetColumnIndex();
                                if (col == -1)
                                {
                                    return null;
                                }
                                // col is passed as the row argument and row + 1 as the column
                                // argument, so a 2D value is read at [row + 1, col]; for example,
                                // row 0 reads the first data row below the header.
                                return ExtractComplexVariableCellValue(testObj[2, i], col, row + 1); //// + 1 is added to skip header row
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Reads one cell from a value that may be a 2D array, a jagged array or a flat array. For
        /// object[,] the call is GetValue(column, row), so column selects the first dimension. For
        /// object[][], row picks the inner array and column picks the element; for object[], only
        /// row is used. Any other value gives null, and an index out of range throws to the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object ExtractComplexVariableCellValue(object testObj, int row, int column)
        {
            if (testObj is object[,])
            {
                return ((Array)testObj).GetValue(column, row);
            }
            else if (testObj is object[][])
            {
                //// 1st Row
                return ((Array)((Array)testObj).GetValue(row)).GetValue(column);
            }
            else if (testObj is object[])
            {
                return ((Array)testObj).GetValue(row);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reports whether any parameter member maps its children to a table, and returns that
        /// table's name through tableName. The first child with a dotted field and a value other
        /// than null, DropDown or "Custom" decides it; for example, the field "Orders.Amount" sets
        /// tableName to "Orders". tableName is left untouched when false is returned.
        /// </summary>
        private bool IsClassMappedToTable(Model.DotNetController.memberCollection parameterMembers, ref string tableName)
        {
            char[] ch = new char[1];
            ch[0] = '.';
            if (parameterMembers != null)
            {
                foreach (Model.DotNetController.member mem in parameterMembers)
                {
                    if (!string.IsNullOrEmpty(mem.field) && MemberInUse(mem.member1))
                    {
                        foreach (Model.DotNetController.member subMem in mem.member1)
                        {
                            if (!string.IsNullOrEmpty(subMem.field) && subMem.field.IndexOf(".", StringComparison.OrdinalIgnoreCase) > -1 && subMem.value != null && subMem.value != DropDown && subMem.value != "Custom")
                            {
                                string[] parasedField = subMem.field.Split(ch);
                                tableName = parasedField[0];
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds an array from the array elements; each element takes the value of the first input
        /// column named by one of its fields. String values are escaped and other types are kept as
        /// they are. If any element is not a string the result is object[]; otherwise it is
        /// string[], which is empty when nothing matched.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        private object CreateArray(Model.DotNetController.arrayelementCollection arrayElements, short clrCompleteReferenceType, string clrCompId, object clrCompInputs)
        {
            object tempObjArray = null;
            ArrayList arrayList = new ArrayList();
            bool isObjectArray = false;

            if (arrayElements != null)
            {
                foreach (Model.DotNetController.arrayelement arrayElement in arrayElements)
                {
                    bool alreadyProcessed = false;
                    object[,] tempObjTest = (object[,])clrCompInputs;
                    int len = tempObjTest.GetLength(1);
                    for (int i = 0; i < len; i++)
                    {
                        if (arrayElement.arrayelementfield != null)
                        {
                            foreach (Model.DotNetController.arrayelementfield arrayElementVariable in arrayElement.arrayelementfield)
                            {
                                // alreadyProcessed limits each array element to one added value,
                                // even when several of its fields or several columns match.
                                if (arrayElementVariable.field == tempObjTest[0, i].ToString() && !alreadyProcessed)
                                {
                                    if (arrayElementVariable.type == "string")
                                    {
                                        string stringElement = null;
                                        if (tempObjTest[2, i] != null)
                                        {
                                            stringElement = Convert.ToString(tempObjTest[2, i], CultureInfo.InvariantCulture);

                                            // Ampersand is replaced first, so any & that the later
                                            // replacement constants bring in is not replaced
                                            // again.
                                            stringElement = stringElement.Replace("&", Ampersand);
                                            stringElement = stringElement.Replace("<", LessThan);
                                            stringElement = stringElement.Replace(">", GreterThan);
                                        }

                                        // A null value adds a null entry instead of being skipped,
                                        // which keeps the element positions.
                                        arrayList.Add(stringElement);
                                    }
                                    else
                                    {
                                        arrayList.Add(tempObjTest[2, i]);
                                        // A single element that is not a string switches the whole
                                        // result to object[].
                                        isObjectArray = true;
                                    }

                                    alreadyProcessed = true;
                                }
                            }
                        }
                    }
                }
            }

            if (isObjectArray)
            {
                tempObjArray = (object[])arrayList.ToArray(typeof(object));
            }
            else
            {
                tempObjArray = (string[])arrayList.ToArray(typeof(string));
            }

            return tempObjArray;
        }

        /// <summary>
        /// Lists the names of the input variables whose type row, read as text, equals
        /// ChecklistDatatype, packed from index 0 in column order.
        /// </summary>
        private object ExtractValueForChecklist(object clrCompInputs)
        {
            object[,] tempObjTest = (object[,])clrCompInputs;
            int len = tempObjTest.GetLength(1);
            // Sized to the number of variable columns. Unfilled slots stay null.
            string[] tempTest = new string[len];
            int arrayCount = 0;
            for (int i = 0; i < len; i++)
            {
                if (tempObjTest[0, i] != null)
                {
                    if (tempObjTest[1, i].ToString() == ChecklistDatatype)
                    {
                        tempTest[arrayCount] = tempObjTest[0, i].ToString();
                        arrayCount += 1;
                    }
                }
            }

            return tempTest;
        }

        /// <summary>
        /// Looks up one input variable by fieldName and returns its value converted for the target
        /// type named in simpleArrayType. Names without a dot, dotted names of simple type and form
        /// custom controls are matched by exact name, or, for dotted names not from the backbone,
        /// by the part before the first dot. Any other dotted name is resolved as a key plus a
        /// column of a ListData value. Returns null when no column matches. Guid and nullable
        /// conversions are written back into clrCompInputs.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        private object ExtractValue(string fieldName, object clrCompInputs, int index, bool boolSimpleArrayType, string simpleArrayType, Type collectionType, bool backboneVariable, bool isNullableType, short documentFileType, short documentMappingType)
        {
            char[] ch = new char[1];
            ch[0] = '.';

            bool typeIsSimpleType = DataTypeHelper.IsSimpleType(simpleArrayType);
            object tempReturnValue;

            try
            {
                // The IndexOf > 0 test leaves a dot at position 0 out of the simple-type case.
                if (fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) == -1 || (fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > 0 && typeIsSimpleType) || IsFormCustomControl(fieldName, clrCompInputs))
                {
                    object[,] tempObjTest = (object[,])clrCompInputs;
                    int len = tempObjTest.GetLength(1);
                    tempReturnValue = null;
                    for (int i = 0; i < len; i++)
                    {
                        if (tempObjTest[0, i] != null)
                        {
                            // An exact name match takes precedence for this column; the prefix
                            // match below is tried only when it fails.
                            if (tempObjTest[0, i].ToString() == fieldName && !string.IsNullOrEmpty(fieldName))
                            {
                                // The marker on .net object level is the field name length - usually in >30's chars.
                                // It differentiates the context of the variable mapping as Asset or direct mapping on Model.
                                if (fieldName.Length > 30)
                                {
                                    // Names longer than 30 characters skip all other handling,
                                    // including the Guid, array and document cases.
                                    tempReturnValue = DataTypeHelper.ChangeType(tempObjTest[2, i], DataTypeHelper.GetTypeFromTypeName(simpleArrayType));
                                    break;
                                }

                                if (simpleArrayType == GuidType || simpleArrayType == SystemGuidType)
                                {
                                    // The generated Guid replaces the input cell, so later lookups
                                    // no longer see the raw string.
                                    tempObjTest[2, i] = BinaryConverter.GenerateGuidForString(tempObjTest[2, i].ToString());
                                }

                                bool isByteArray = DataTypeHelper.IsByteArrayType(simpleArrayType);
                                // Array targets and byte arrays: asset or string variables are
                                // fetched as bytes from the server, document variables as file
                                // bytes, and everything else goes to BuildReturnArray.
                                if (boolSimpleArrayType || isByteArray)
                                {
                                    string strTempObj = Convert.ToString(tempObjTest[2, i], CultureInfo.InvariantCulture);
                                    if (isByteArray && (!string.IsNullOrEmpty(strTempObj)))
                                    {
                                        // The type row is unboxed as short here, so it must hold a
                                        // boxed short or the cast throws.
                                        if ((short)tempObjTest[1, i] == (short)VariableType.String || (short)tempObjTest[1, i] == (short)VariableType.Asset)
                                        {
                                            tempReturnValue = GetByteArrayData(strTempObj);
                                            break;
                                        }
                                    }

                                    if (isByteArray && (short)tempObjTest[1, i] == (short)VariableType.Document)
                                    {
                                        tempReturnValue = CaptureVariableProcessor.GetCaptureDocumentFileData(strTempObj, documentFileType, true);
                                        break;
                                    }

                                    tempReturnValue = BuildReturnArray(collectionType, tempObjTest, i);

                                    break;
                                }

                                if (isNullableType)
                                {
                                    // For example, "System.Int32?" becomes
                                    // "System.Nullable`1[System.Int32]". The converted value is
                                    // stored back and returned below.
                                    string nullableTypeName = simpleArrayType.Replace("?", string.Empty);
                                    nullableTypeName = "System.Nullable`1[" + nullableTypeName + "]";
                                    tempObjTest[2, i] = DataTypeHelper.ChangeType(tempObjTest[2, i], Type.GetType(nullableTypeName));
                                }
                                else
                                {
                                    if (tempObjTest[1, i] != null && (short)tempObjTest[1, i] == (short)VariableType.Document)
                                    {
                                        // Document variables mapped as ByteArray or Stream are
                                        // returned as bytes; other mapping types fall through.
                                        if (documentMappingType == (short)DocumentMappingType.ByteArray || documentMappingType == (short)DocumentMappingType.Stream)
                                        {
                                            if (documentMappingType == (short)DocumentMappingType.Stream)
                                            {
                                                // The file stream is copied into memory and both
                                                // streams are disposed, so the caller gets a byte[]
                                                // and no open stream.
                                                using (Stream stream = CaptureVariableProcessor.GetCaptureDocumentFileData(tempObjTest[2, i] as string, documentFileType, false) as Stream)
                                                using (var ms = new MemoryStream())
                                                {
                                                    stream.CopyTo(ms);
                                                    tempReturnValue = ms.ToArray();
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                byte[] byteArray = CaptureVariableProcessor.GetCaptureDocumentFileData(tempObjTest[2, i] as string, documentFileType, true) as byte[];
                                                // The bytes go through a base64 round trip and
                                                // DecodeBase64ResponseData before being returned.
                                                tempReturnValue = DecodeBase64ResponseData(Convert.ToBase64String(byteArray));
                                                break;
                                            }
                                        }
                                    }

                                    // A Stream target without a ByteArray or Stream mapping gets
                                    // the document stream itself, left open for the caller.
                                    if (tempObjTest[1, i] != null && (short)tempObjTest[1, i] == (short)VariableType.Document && DataTypeHelper.IsStreamType(simpleArrayType))
                                    {
                                        tempReturnValue = CaptureVariableProcessor.GetCaptureDocumentFileData(tempObjTest[2, i] as string, documentFileType, false);
                                        break;
                                    }
                                }

                                // Reached in all other cases, including after a nullable
                                // conversion.
                                tempReturnValue = tempObjTest[2, i];
                                break;
                            }

                            // Model reference: a dotted name such as "Order.Total" matches a
                            // variable named "Order". DataBackbone fields skip this match.
                            if (!backboneVariable && fieldName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > 0)
                            {
                                string[] varField = fieldName.Split(ch);
                                if (tempObjTest[0, i].ToString() == varField[0] && !string.IsNullOrEmpty(varField[0]))
                                {
                                    if (fieldName.Length > 30)
                                    {
                                        tempReturnValue = DataTypeHelper.ChangeType(tempObjTest[2, i], DataTypeHelper.GetTypeFromTypeName(simpleArrayType));
                                        break;
                                    }

                                    if (simpleArrayType == GuidType || simpleArrayType == SystemGuidType)
                                    {
                                        tempObjTest[2, i] = BinaryConverter.GenerateGuidForString(tempObjTest[2, i].ToString());
                                    }

                                    if (boolSimpleArrayType)
                                    {
                                        tempReturnValue = BuildReturnArray(collectionType, tempObjTest, i);
                                        break;
                                    }

                                    tempReturnValue = tempObjTest[2, i];
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Dotted names of a type that is not simple: the part before the first dot
                    // names the variable and the part after it names the column. These are passed,
                    // with the target type and the collection type, to ListData.ToSimpleArray.
                    object[,] tempObjTest = (object[,])clrCompInputs;
                    int len = tempObjTest.GetLength(1);
                    string[] varField = fieldName.Split(ch);
                    string varKey = varField[0];
                    // This element exists because the branch only runs when fieldName contains a
                    // dot; any text after a second dot is ignored.
                    string varColumn = varField[1];

                    for (int i = 0; i < len; i++)
                    {
                        string varName = tempObjTest[0, i].ToString();

                        // Only an exact full-name match is considered. Both the name and the key
                        // are cut down to the text before the first dot, so they compare equal for
                        // that match.
                        if (varName == fieldName)
                        {
                            if (varName.IndexOf(".", StringComparison.OrdinalIgnoreCase) > -1) // this is a model reference variable
                            {
                                varName = varName.Split(ch)[0];
                            }
                            if (varName == varKey)
                            {
                                // The value must be a ListData, otherwise the cast throws and the
                                // exception propagates.
                                return ((ListData)tempObjTest[2, i]).ToSimpleArray(varColumn, simpleArrayType, collectionType);
                            }
                        }
                    }

                    tempReturnValue = null;
                }
            }
            catch
            {
                throw;
            }

            return tempReturnValue;
        }

        /// <summary>
        /// Returns the document file data, as the stream form (flag false), for the input variable
        /// named by param1.field, using param1.documentfiletype. Columns that match but are empty
        /// or not Document variables are skipped and the scan continues. Null is returned when
        /// nothing qualifies.
        /// </summary>
        private object CreateMemoryStream(Model.DotNetController.param param1, object clrCompInputs)
        {
            try
            {
                char[] ch = new char[1];
                ch[0] = '.';

                object[,] tempObjTest = (object[,])clrCompInputs;
                int len = tempObjTest.GetLength(1);
                for (int i = 0; i < len; i++)
                {
                    string field = param1.field;
                    if (tempObjTest[0, i] != null)
                    {
                        if (tempObjTest[0, i].ToString() == field && !string.IsNullOrEmpty(field))
                        {
                            string documentPath = Convert.ToString(tempObjTest[2, i], CultureInfo.InvariantCulture);
                            if (!string.IsNullOrEmpty(documentPath))
                            {
                                if ((short)tempObjTest[1, i] == (short)VariableType.Document)
                                {
                                    return CaptureVariableProcessor.GetCaptureDocumentFileData(documentPath, param1.documentfiletype, false);
                                }
                            }
                        }
                    }
                }

                return null;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Fetches the bytes for an asset value through a server service channel under the system
        /// session, and disposes the factory after the call. A null result raises a user exception
        /// with ErrorCode.AssetToByteArray instead of returning null.
        /// </summary>
        private object GetByteArrayData(string variableValue)
        {
            using (CoreServiceChannelFactory<IServerService> assetServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                byte[] data = assetServiceChannelFactory.CreateChannel().GetAssetData(GlobalSettings.SystemSessionId, variableValue);
                if (data != null)
                {
                    return data;
                }

                throw ExceptionHandler.CreateUserException(ErrorCode.AssetToByteArray);
            }
        }

        /// <summary>
        /// True when any column with exactly this name has the type text "formcustomcontrol". The
        /// loop stops at the first such column; a column with the same name but another type does
        /// not stop it.
        /// </summary>
        private bool IsFormCustomControl(string fieldName, object clrCompInputs)
        {
            bool result = false;
            object[,] tempObjTest = (object[,])clrCompInputs;
            var varLen = tempObjTest.GetLength(1);

            for (int i = 0; i < varLen && !result; i++)
            {
                if (tempObjTest[0, i] != null && tempObjTest[0, i].ToString() == fieldName)
                {
                    if (tempObjTest[1, i] != null && tempObjTest[1, i].ToString() == "formcustomcontrol")
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gives a zero value for four type names, boxed as the matching CLR type; for example,
        /// "Int16" yields a boxed short 0, so it unboxes as short. Any other name, including full
        /// names such as "System.Int32", yields null.
        /// </summary>
        private object ExtractDefaultValue(string dataType)
        {
            object value = null;
            switch (dataType)
            {
                case "DateTime":
                    value = DateTime.MinValue;
                    break;
                case "Int16":
                    value = (Int16)0;
                    break;
                case "Int32":
                    value = 0;
                    break;
                case "Double":
                    value = (double)0;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Merges single-column tables into one. Each ArrayList item must be an object[,] with at
        /// least three rows, and its first column becomes column `temp` of the result, in list
        /// order. An item of any other type makes the cast throw.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        private object[,] ConvertTo2DArray(ArrayList tempArray)
        {
            int temp = 0;
            object[,] tempObjArray = new object[3, tempArray.Count];
            foreach (object[,] tempObj in tempArray.ToArray())
            {
                tempObjArray[0, temp] = tempObj[0, 0];
                tempObjArray[1, temp] = tempObj[1, 0];
                tempObjArray[2, temp] = tempObj[2, 0];
                temp++;
            }

            return tempObjArray;
        }

        /// <summary>
        /// Converts an inline literal to the named type. XML types, and type names that contain "+"
        /// after the first character, are returned unchanged. Guid types get a Guid generated from
        /// the text, resolvable type names are converted with ChangeType, and anything else stays a
        /// string.
        /// </summary>
        private object ExtractInlineValue(string dataType, string literalValue)
        {
            if (dataType == XmlType)     //// for XML
            {
                return literalValue;
            }
            else if (dataType.IndexOf("+", StringComparison.OrdinalIgnoreCase) > 0)
            {
                return literalValue;
            }
            else if (dataType == GuidType || dataType == SystemGuidType)
            {
                return BinaryConverter.GenerateGuidForString(literalValue.ToString());
            }
            else if (DataTypeHelper.GetTypeFromTypeName(dataType) != null)
            {
                return DataTypeHelper.ChangeType(literalValue, DataTypeHelper.GetTypeFromTypeName(dataType));
            }

            return literalValue;
        }

        /// <summary>
        /// Builds credentials for a web service call from settings XML. An empty XML string or
        /// service name, or an empty user name after loading, gives the default network credentials
        /// of the current security context. The parsed settings are returned through
        /// webServiceSettings, which is left unchanged only in the first early return. Credentials
        /// come from external storage when that is configured; otherwise the stored password is
        /// decrypted.
        /// </summary>
        private NetworkCredential GetWebServiceSettings(string settingsXml, string webServiceName, ref WebServiceSettingsEntity webServiceSettings)
        {
            if (string.IsNullOrEmpty(settingsXml) || string.IsNullOrEmpty(webServiceName))
            {
                return CredentialCache.DefaultNetworkCredentials;
            }

            webServiceSettings = new WebServiceSettingsEntity();
            XmlData data = new XmlData(settingsXml);
            webServiceSettings.ConvertFromXml(data, null);

            if (webServiceSettings.CredentialsExternalStorage)
            {
                var retriever = new RetrieveSecureStorageHelper();
                // The two external values are taken in order as the user name and then the
                // password, looked up from the first two secret name variables.
                var valuesTemp = retriever.GetTwoValuesFromExternalStorage(webServiceSettings.CredentialsSecretNameVars[0].Value.ToString(), webServiceSettings.CredentialsSecretNameVars[1].Value.ToString());
                webServiceSettings.UserName = valuesTemp[0];
                webServiceSettings.Password = valuesTemp[1];
            }

            if (string.IsNullOrEmpty(webServiceSettings.UserName))
            {
                return CredentialCache.DefaultNetworkCredentials;
            }

            string userName = webServiceSettings.UserName;
            string domain = string.Empty;
            int index = webServiceSettings.UserName.LastIndexOf("\\", StringComparison.OrdinalIgnoreCase);
            if (index > -1)
            {
                domain = webServiceSettings.UserName.Substring(0, index);
                userName = webServiceSettings.UserName.Substring(index + 1);
            }

            if (!webServiceSettings.CredentialsExternalStorage)
            {
                // Only stored passwords are decrypted; externally stored ones are used as
                // retrieved. The decrypted password is also written into the settings object
                // returned to the caller.
                webServiceSettings.Password = DecryptPassword(webServiceSettings.Password);
            }

            return new NetworkCredential(userName, webServiceSettings.Password, domain);
        }

        /// <summary>
        /// Decrypts using the salt from PasswordEncryption.GetAesSaltValue and
        /// GlobalSettings.SecurityKey. Null or empty input returns an empty string without
        /// decrypting.
        /// </summary>
        private string DecryptPassword(string stringToDecrypt)
        {
            string password = string.Empty;
            if (!string.IsNullOrEmpty(stringToDecrypt))
            {
                string aesSaltValue = PasswordEncryption.GetAesSaltValue("AES_SALT_PLACEHOLDER");
                password = PasswordEncryption.Decrypt(stringToDecrypt, aesSaltValue, GlobalSettings.SecurityKey);
            }

            return password;
        }

        #endregion Methods

        #endregion Members
    }
}
