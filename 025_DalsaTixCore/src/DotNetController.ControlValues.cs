/*
 * Moves control data between two shapes: COM-style two-dimensional object arrays, and CLR objects,
 * DataSets and database metadata. Input merging and output lookup work on arrays where row 0 holds
 * a name and later rows hold type codes or values. GetControlValueAsDataset builds on
 * GetControlValue to find a value, then on GetMemberInfo and GetDataType to lay out columns before
 * reading members by reflection. The member, class-value and assembly-class methods describe or
 * read types through reflection and helpers such as ProcessFields, ProcessProperties and
 * GetAssemblyClasses. The database methods reshape DASEngine results into name-first object
 * arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml.Serialization;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core;
using DalsaTix.Core.Das;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.DAS;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Scripting;
using DalsaTix.Scripting.DotNetAssembly;

namespace DalsaTix.Core
{
    #region Class Declarations
    public partial class DotNetController
    {
        #region Methods
        /// <summary>
        /// Builds a merged input table with one column per id in comInputIds, and writes it back
        /// into comInputs. For each id it searches comInputs row 0 for the same string. On a match
        /// it copies that column's rows 1 and 2. Otherwise it picks a numeric code from the runtime
        /// type of the comServerInputs element at the same column position, and leaves the value
        /// empty. comServerInputs itself is only read. When comInputIds is null, comInputs is left
        /// as it was.
        /// </summary>
        [SuppressMessage( "Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need object types here instead generics" )]
        [SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
        [SuppressMessage( "Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "We need general exceptin here as per old code." )]
        [SuppressMessage( "Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here" )]
        [SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us." )]
        [SuppressMessage( "Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues." )]
        [SuppressMessage( "StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "we need to port Old code as it is, hence not considering performance issues." )]
        public void GetInputParamsForControl( object comInputIds, ref object comInputs, ref object comServerInputs )
        {
            // Any exception raised while casting or indexing the arrays is rethrown as a system
            // exception carrying ErrorCode.CLRLibraryNotFound, so callers see one error type for
            // all failures here.
            try
            {
                if( comInputIds != null )
                {
                    // Row 0 holds the id, row 1 the type code and row 2 the value. The table is
                    // one column wider than the id count, so its last column stays null.
                    object[,] inputParams = new object[3, ( ( Array )comInputIds ).GetLength( 1 ) + 1 ];
                    int inputParamsIndex = 0;
                    // Reset for every id, so a match on one id never leaks into the next.
                    bool found = false;
                    for( int i = 0; i < ( ( Array )comInputIds ).GetLength( 1 ); i++ )
                    {
                        found = false;
                        // Stays 0 when no match is found; it is read only when found is true.
                        int comInputsIndex = 0;
                        // A null comInputs is treated as having no supplied values, so every id
                        // falls through to the type-code defaults.
                        if( comInputs != null )
                        {
                            // Linear scan for each id, so the cost grows with the product of the
                            // two column counts. The first matching column wins when names repeat.
                            for( int j = 0; j < ( ( Array )comInputs ).GetLength( 1 ); j++ )
                            {
                                // Both sides are cast to string, so == compares text by value. A
                                // non-string element in either row 0 throws an
                                // InvalidCastException, which the catch then wraps.
                                if( ( string )( ( Array )comInputs ).GetValue( 0, j ) == ( string )( ( Array )comInputIds ).GetValue( 0, i ) )
                                {
                                    comInputsIndex = j;
                                    found = true;
                                    break;
                                }
                            }
                        }

                        // The id is copied whether or not a supplied value exists, so the output
                        // keeps the order and count of comInputIds.
                        inputParams[ 0, inputParamsIndex ] = ( ( Array )comInputIds ).GetValue( 0, i );

                        if( found )
                        {
                            inputParams[ 1, inputParamsIndex ] = ( ( Array )comInputs ).GetValue( 1, comInputsIndex );
                            inputParams[ 2, inputParamsIndex ] = ( ( Array )comInputs ).GetValue( 2, comInputsIndex );
                        }
                        else
                        {
                            // The type is matched by its full name as text, so only exactly these
                            // CLR primitive names reach the specific codes. A null element here
                            // throws when GetType is called, and the error is wrapped by the
                            // catch.
                            switch( ( ( Array )comServerInputs ).GetValue( 0, i ).GetType().ToString() )
                            {
                                // All integer and floating-point kinds share one code, so Int16
                                // and Double inputs are reported the same way.
                                case "System.Int16":
                                case "System.Int32":
                                case "System.Int64":
                                case "System.Double":
                                case "System.Single":
                                case "System.Decimal":
                                    inputParams[ 1, inputParamsIndex ] = ( short )5;
                                    break;
                                case "System.Boolean":
                                    inputParams[ 1, inputParamsIndex ] = ( short )11;
                                    break;
                                case "System.DateTime":
                                    inputParams[ 1, inputParamsIndex ] = ( short )7;
                                    break;
                                // SByte is grouped with the text types rather than with the
                                // numeric ones.
                                case "System.SByte":
                                case "System.String":
                                case "System.Char":
                                    inputParams[ 1, inputParamsIndex ] = ( short )8;
                                    break;
                                // Any other type, including arrays and user classes, gets the
                                // fallback code.
                                default:
                                    inputParams[ 1, inputParamsIndex ] = ( short )8204;
                                    break;
                            }

                            // A default entry carries an empty string, not null, as its value.
                            inputParams[ 2, inputParamsIndex ] = string.Empty;
                        }
                        // Advances in step with i, so column i of the result always matches column
                        // i of comInputIds.
                        inputParamsIndex++;
                    }

                    // Replaces the caller's reference, so the original comInputs array is no
                    // longer reached through this parameter.
                    comInputs = inputParams;
                }
            }
            catch( System.Exception ex )
            {
                throw ExceptionHandler.CreateSystemException( ErrorCode.CLRLibraryNotFound, ex );
            }
        }
        /// <summary>
        /// gets output control value against control name from the outputs array
        /// </summary>
        /// <param name="outputs">output array</param>
        /// <param name="controlName">control name</param>
        /// <returns>control value</returns>
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "we need this" )]
        [SuppressMessage( "StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed." )]
        public object GetControlValue( ref object[] outputs, string controlName )
        {
            // Plain lookup that never removes the found entry from outputs.
            return this.GetControlValue( ref outputs, controlName, false );
        }

        /// <summary>
        /// gets output control value against control name from the outputs array
        /// </summary>
        /// <param name="outputs">output array</param>
        /// <param name="controlName">control name</param>
        /// <param name="removeReturnedItem">remove returned record from the outputs array, if true</param>
        /// <returns>control value</returns>
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "we need this" )]
        [SuppressMessage( "Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need object types here instead generics" )]
        [SuppressMessage( "Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here" )]
        public object GetControlValue( ref object[] outputs, string controlName, bool removeReturnedItem )
        {
            // Looks up a value in two passes. Each element of outputs is treated as an object[,]
            // whose cell [0,0] holds a name and [0,2] the value. The first pass needs an exact
            // name match. Only when it fails does a second pass also accept a name whose part
            // before the first dot equals controlName. For example, "Grid.Rows" answers a request
            // for "Grid". An element that is not an object[,] throws an InvalidCastException from
            // the foreach cast.
            ArgumentValidator.ValidateForNotNull( "outputs", outputs );

            object returnData = null;
            // Counts elements passed over; it ends as the matching element's position, or as
            // outputs.Length when nothing matched.
            int indexOfArrayToRemove = 0;

            foreach( object[,] outputElements in outputs )
            {
                // A null name cell is skipped rather than compared.
                if( outputElements[ 0, 0 ] != null && outputElements[ 0, 0 ].ToString() == controlName )
                {
                    returnData = outputElements[ 0, 2 ];
                    break;
                }

                indexOfArrayToRemove++;
            }

            // The counter reaching the array length is the only "not found" signal from the first
            // pass, so the relaxed search runs only after an exact miss.
            if( indexOfArrayToRemove >= outputs.Length )
            {
                // Reset so the second pass reports the position of its own match.
                indexOfArrayToRemove = 0;

                foreach( object[,] outputElements in outputs )
                {
                    if( outputElements[ 0, 0 ] != null )
                    {
                        // Split on '.' so that only the leading segment is compared. A name
                        // without a dot yields a single segment equal to the whole name.
                        string[] outputElementNameParts = outputElements[ 0, 0 ].ToString().Split( '.' );
                        if( outputElements[ 0, 0 ].ToString() == controlName || outputElementNameParts[ 0 ] == controlName )
                        {
                            returnData = outputElements[ 0, 2 ];
                            break;
                        }
                    }

                    indexOfArrayToRemove++;
                }
            }

            // Removal happens only when a match was found in either pass. The caller's array is
            // replaced through the ref parameter by the shorter array from
            // ArrayAccessor.RemoveArrayItem.
            if( removeReturnedItem && indexOfArrayToRemove < outputs.Length )
            {
                outputs = ArrayAccessor.RemoveArrayItem( outputs, indexOfArrayToRemove );
            }

            // Null is returned both when no entry matched and when the matched entry stores null
            // in [0,2].
            return returnData;
        }

        /// <summary>
        /// gets data from CLR returning objects
        /// </summary>
        /// <param name="mapping">object mapping</param>
        /// <param name="columnName">column name</param>
        /// <param name="data">data object</param>
        /// <param name="returnData">data returned</param>
        /// <returns>true in case of data found successfully, false otherwise</returns>
        [SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "By Ref is required in this case." )]
        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "returnData", Justification = "The parameter is used optionally. It is valid for it to remain as null." )]
        [SuppressMessage( "Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Using ByRef to remain consistent with other code." )]
        public bool GetColumnData( string mapping, string columnName, object data, ref object returnData )
        {
            // Resolves a mapping against a column. An exact match hands back data itself. A dotted
            // mapping whose first segment equals columnName walks the remaining segments as field
            // or property names. For example, mapping "Order.Customer.Name" with columnName
            // "Order" reads data.Customer and then .Name. A mapping with no dot that differs from
            // columnName returns false.
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "mapping", mapping );
            ArgumentValidator.ValidateStringForNotNullOrEmpty( "columnName", columnName );
            ArgumentValidator.ValidateForNotNull( "data", data );

            // Cleared first so every false result, and the DBNull case, leaves returnData null.
            returnData = null;
            if( mapping == columnName )
            {
                returnData = data;
                return true;
            }
            else if( mapping.IndexOf( '.' ) > -1 )
            {
                string[] objectParts = mapping.Split( '.' );
                if( objectParts[ 0 ] == columnName )
                {
                    // A database null under a matching column counts as found, but yields no
                    // value.
                    if( data.GetType() == typeof( System.DBNull ) )
                    {
                        return true;
                    }
                    // Starts at 1 because segment 0 is the column name already matched, not a
                    // member.
                    int index = 1;
                    do
                    {
                        // Each step asks for either a field or a property of that name on the
                        // current object's runtime type. A name that matches neither throws from
                        // InvokeMember instead of returning false.
                        data = data.GetType().InvokeMember( objectParts[ index ], System.Reflection.BindingFlags.GetField | System.Reflection.BindingFlags.GetProperty, null, data, null, CultureInfo.InvariantCulture );
                        index++;
                        // A null at any step stops the walk with false. This covers a null final
                        // value as well as a null in the middle of the path.
                        if( data == null )
                        {
                            return false;
                        }
                    }
                    while( index < objectParts.Count() );

                    returnData = data;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets control value as dataset
        /// </summary>
        /// <param name="outputs">outputs of method call</param>
        /// <param name="controlName">control name</param>
        /// <returns>dataset containing data of the control</returns>
        [SuppressMessage( "Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics" )]
        [SuppressMessage( "Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here" )]
        [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required." )]
        [SuppressMessage( "Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required." )]
        [SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required." )]
        [SuppressMessage( "Microsoft.Globalization", "CA1304:SpecifyCultureInfo", Justification = "we need to port Old code as it is, Hence no changes required." )]
        public object GetControlValueAsDataset( object[] outputs, string controlName )
        {
            // Returns the control's value as a DataSet, or null when the control is absent, its
            // value is null, or the resulting set has no tables. A one-dimensional class array is
            // turned into one table by reflection. Any other value goes through XML serialization
            // and DataSet.ReadXml.
            ArgumentValidator.ValidateForNotNull( "outputs", outputs );

            // Uses the lookup without removal. outputs is this method's own parameter, so the
            // caller's array is untouched either way.
            object controlValue = GetControlValue( ref outputs, controlName );
            if( controlValue != null )
            {
                DataSet dataSet = new DataSet();

                // Set locale for dataSet to invariant culture so that
                // type conversion is consistent throughout.
                dataSet.Locale = CultureInfo.InvariantCulture;

                // One-dimensional class arrays get a hand-built table: one row per element, and
                // one column per public field or property of the first element's type.
                if( Is1DClassArray( controlValue ) )
                {
                    DataTable dataTable = dataSet.Tables.Add();

                    DotNetGenericCollection genericCollection = new DotNetGenericCollection( controlValue );

                    ArrayList colNames = new ArrayList();
                    object result = null;
                    // Get Headers for different columns
                    object[,] memberInfo = null;
                    // Columns come only from the first element's type. Later elements are read
                    // with those same member names, so each must expose them.
                    if( genericCollection.Count > 0 )
                    {
                        // Passing true keeps real Type objects in memberInfo row 1, which
                        // GetDataType needs to set column types.
                        this.GetMemberInfo( genericCollection[ 0 ].GetType(), true, ref result );

                        memberInfo = ( object[,] )result;
                        for( int memberCounter = 0; memberCounter < memberInfo.GetLength( 1 ); memberCounter++ )
                        {
                            string colName = ( string )memberInfo[ 0, memberCounter ];
                            DataColumn column = dataTable.Columns.Add( colName );
                            // Row 4 is the enum flag. Enum members become string columns, so the
                            // enum value can be stored in the row without a numeric column type.
                            if( memberInfo[ 4, memberCounter ].ToString() == "True" )
                            {
                                column.DataType = Type.GetType( "System.String" );
                            }
                            else
                            {
                                // Nullable value types are unwrapped here, because a DataColumn
                                // cannot take Nullable<T> as its type.
                                column.DataType = this.GetDataType( memberInfo[ 1, memberCounter ] );
                            }

                            // colNames mirrors the memberInfo columns by position, so index i
                            // names the member read in the loops below. Extra expanded-column
                            // names are appended after them.
                            colNames.Add( colName );
                        }
                    }

                    // Populate data table class variable
                    for( int rowIndex = 0; rowIndex < genericCollection.Count; rowIndex++ )
                    {
                        object tempControlValue = genericCollection[ rowIndex ];
                        // An empty row is added first and then fetched by index, so each cell is
                        // filled by column name afterwards.
                        dataTable.Rows.Add( new object[] { } );

                        DataRow dataRow = dataTable.Rows[ rowIndex ];
                        for( int i = 0; i < memberInfo.GetLength( 1 ); i++ )
                        {
                            object obj = null;

                            // Row 3 holds the marker set by GetMemberInfo. The MemberType marker
                            // means a field, and anything else is read as a property.
                            if( ( string )memberInfo[ 3, i ] == MemberType )
                            {
                                obj = tempControlValue.GetType().InvokeMember(
                                   ( string )colNames[ i ],
                                    System.Reflection.BindingFlags.GetField, null, tempControlValue, null, CultureInfo.InvariantCulture );
                            }
                            else
                            {
                                obj = tempControlValue.GetType().InvokeMember(
                                  ( string )colNames[ i ],
                                   System.Reflection.BindingFlags.GetProperty, null, tempControlValue, null, CultureInfo.InvariantCulture );
                            }

                            // Null members are stored as DBNull.Value, which is how a DataRow
                            // represents a missing value.
                            dataRow[ ( string )colNames[ i ] ] = ( obj == null ) ? DBNull.Value : obj;
                        }

                        // A second pass over the same members expands array-valued members into
                        // extra columns. It runs after the plain values are set, so the added
                        // columns sit after the member columns.
                        for( int i = 0; i < memberInfo.GetLength( 1 ); i++ )
                        {
                            // Get all sub array items if any
                            object obj = null;
                            if( ( string )memberInfo[ 3, i ] == MemberType )
                            {
                                obj = tempControlValue.GetType().InvokeMember(
                                ( string )colNames[ i ],
                                 System.Reflection.BindingFlags.GetField, null, tempControlValue, null, CultureInfo.InvariantCulture );
                            }
                            else
                            {
                                obj = tempControlValue.GetType().InvokeMember(
                                  ( string )colNames[ i ],
                                   System.Reflection.BindingFlags.GetProperty, null, tempControlValue, null, CultureInfo.InvariantCulture );
                            }

                            if( obj != null )
                            {
                                // sub array simple or complex or multiple
                                if( DataTypeHelper.IsSimpleArrayType( DataTypeHelper.GetTypeFullNameString( obj.GetType() ) ) )
                                {
                                    DotNetGenericCollection genericSubCollection = new DotNetGenericCollection( obj );
                                    for( int j = 0; j < genericSubCollection.Count; j++ )
                                    {
                                        // Simple arrays spread into zero-based columns named after
                                        // the member. For example, a member Scores holding three
                                        // items fills "Scores[0]" to "Scores[2]". Columns added
                                        // with only a name take the DataColumn default type of
                                        // string.
                                        string colName = memberInfo[ 0, i ]?.ToString() + "[" + j.ToString() + "]";
                                        // Columns are created the first time any row needs them. A
                                        // longer array in a later row widens the table, and
                                        // earlier rows keep DBNull in the new columns.
                                        if( !dataTable.Columns.Contains( colName ) )
                                        {
                                            dataTable.Columns.Add( colName );
                                            colNames.Add( colName );
                                        }

                                        dataRow[ colName ] = ( genericSubCollection[ j ] == null ) ? DBNull.Value : genericSubCollection[ j ];
                                    }
                                }
                                // Complex arrays spread each element's public fields and
                                // properties into columns named from the element type's name, a
                                // one-based position and the member name. For example, the first
                                // Point element's X goes to "Point[1].X".
                                if( DataTypeHelper.IsComplexArrayType( DataTypeHelper.GetTypeFullNameString( obj.GetType() ) ) )
                                {
                                    int tempColIndex = 0;
                                    int index = 0;

                                    foreach( object structObj in new DotNetGenericCollection( obj ) )
                                    {
                                        // Incremented before use, so numbering starts at 1, unlike
                                        // the zero-based simple-array columns.
                                        index++;

                                        Type structType = structObj.GetType();

                                        foreach( MemberInfo memberInfoItem in structType.GetMembers() )
                                        {
                                            if( memberInfoItem.MemberType == MemberTypes.Field )
                                            {
                                                FieldInfo fieldInfo = ( FieldInfo )memberInfoItem;
                                                object fieldObject = fieldInfo.GetValue( structObj );
                                                tempColIndex++;

                                                string colName = structType.Name + "[" + index.ToString() + "]." + fieldInfo.Name;

                                                if( !dataTable.Columns.Contains( colName ) )
                                                {
                                                    // Unlike simple-array columns, these columns take a
                                                    // type from the member, with Nullable<T> unwrapped
                                                    // by GetDataType.
                                                    dataTable.Columns.Add( colName, this.GetDataType( fieldInfo.FieldType ) );
                                                    colNames.Add( colName );
                                                }

                                                dataRow[ colName ] = ( fieldObject == null ) ? DBNull.Value : fieldObject;
                                            }
                                            else if( memberInfoItem.MemberType == MemberTypes.Property )
                                            {
                                                PropertyInfo propertyInfo = ( PropertyInfo )memberInfoItem;
                                                object propObject = structType.InvokeMember(
                                                   propertyInfo.Name,
                                                    BindingFlags.GetProperty, null, structObj, null, CultureInfo.InvariantCulture );

                                                tempColIndex++;

                                                string colName = structType.Name + "[" + index.ToString() + "]." + propertyInfo.Name;

                                                if( !dataTable.Columns.Contains( colName ) )
                                                {
                                                    dataTable.Columns.Add( colName, this.GetDataType( propertyInfo.PropertyType ) );
                                                    colNames.Add( colName );
                                                }

                                                dataRow[ colName ] = ( propObject == null ) ? DBNull.Value : propObject;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Values that are not one-dimensional class arrays are serialized to XML in
                    // memory and read back. DataSet.ReadXml then infers the tables and columns
                    // from the XML.
                    XmlSerializer serializer = new XmlSerializer( controlValue.GetType() );
                    using( StringWriter stringWriter = new StringWriter( CultureInfo.InvariantCulture ) )
                    {
                        serializer.Serialize( stringWriter, controlValue );
                        StringReader stringReader = new StringReader( stringWriter.ToString() );
                        dataSet.ReadXml( stringReader );
                    }

                    // Only array types are checked further. The element name is taken from the
                    // type name with "[]" removed; for example, Int32[] gives "Int32".
                    if( controlValue.GetType().BaseType.ToString() == "System.Array" )
                    {
                        string className = controlValue.GetType().Name.Replace( "[]", string.Empty );
                        bool isString = true;

                        // Lowercased so the comparison ignores case. Only these primitive element
                        // types trigger the "_Text" renaming below.
                        switch( className.ToLower() )
                        {
                            case "string":
                            case "double":
                            case "datetime":
                            case "decimal":
                            case "boolean":
                            case "int32":
                            case "int64":
                            case "int16":
                                isString = true;
                                break;
                            default:
                                isString = false;
                                break;
                        }

                        if( isString )
                        {
                            foreach( DataTable dataTable in dataSet.Tables )
                            {
                                foreach( DataColumn dataColumn in dataTable.Columns )
                                {
                                    // The check is case-insensitive and finds "_Text" anywhere in
                                    // the name, so a column already containing it is not suffixed
                                    // a second time.
                                    if( dataColumn.ColumnName.IndexOf( "_Text", 0, dataColumn.ColumnName.Length, StringComparison.OrdinalIgnoreCase ) < 0 )
                                    {
                                        dataColumn.ColumnName = dataColumn.ColumnName + "_Text";
                                    }
                                }
                            }
                        }
                    }
                }

                // An XML read that inferred no tables yields null, the same as a missing control.
                if( dataSet != null
                    && dataSet.Tables.Count > 0 )
                {
                    return dataSet;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the text of a Nullable DateTime, Double, Int16, Int32, Int64 or Boolean type to its
        /// underlying type, because DataColumn rejects Nullable&lt;T&gt;. The match uses ToString,
        /// so a Type or a string with that exact text both work. Any other input must already be a
        /// Type, since the final cast throws otherwise. Nullable forms of other types, such as
        /// Decimal, pass through unchanged.
        /// </summary>
        public Type GetDataType( object propertyType )
        {
            ArgumentValidator.ValidateForNotNull( "propertyType", propertyType );
            Type typeToReturn;

            if( propertyType.ToString() == "System.Nullable`1[System.DateTime]" )
            {
                typeToReturn = Type.GetType( "System.DateTime" );
            }
            else if( propertyType.ToString() == "System.Nullable`1[System.Double]" )
            {
                typeToReturn = Type.GetType( "System.Double" );
            }
            else if( propertyType.ToString() == "System.Nullable`1[System.Int16]" )
            {
                typeToReturn = Type.GetType( "System.Int16" );
            }
            else if( propertyType.ToString() == "System.Nullable`1[System.Int32]" )
            {
                typeToReturn = Type.GetType( "System.Int32" );
            }
            else if( propertyType.ToString() == "System.Nullable`1[System.Int64]" )
            {
                typeToReturn = Type.GetType( "System.Int64" );
            }
            else if( propertyType.ToString() == "System.Nullable`1[System.Boolean]" )
            {
                typeToReturn = Type.GetType( "System.Boolean" );
            }
            else
            {
                typeToReturn = ( Type )propertyType;
            }

            return typeToReturn;
        }

        /// <summary>
        /// Gets member information for the speicified Assembly Type
        /// </summary>
        /// <param name="assemblyType">The assembly type for which information is required</param>
        /// <param name="returnSystemType">Indicates whether to return assembly type as system type or as string. 
        /// This parameter has been added to support inconsistency found in script host where GetMemberInfo returned System Type class throughout, whereas this method returned string only</param>
        /// <param name="clrMemberInfo">The result of method as out parameter</param>
        [SuppressMessage( "Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics" )]
        [SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
        [SuppressMessage( "Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here" )]
        public void GetMemberInfo( System.Type assemblyType, bool returnSystemType, ref object clrMemberInfo )
        {
            // Describes a type's public fields, then its public properties, as a 5-row object[,]
            // with one column per member. Row 0 holds the name and row 1 the Type or its name
            // string. Row 2 holds the reflection MemberTypes value, row 3 the MemberType or
            // PropertyType marker, and row 4 the HasEnumAncestor result. clrMemberInfo stays null
            // when the type has no public fields or properties.
            ArgumentValidator.ValidateForNotNull( "assemblyType", assemblyType );
            int totalMembers = 0;
            // Shared by both loops, so property columns continue right after the last field
            // column. For example, two fields and three properties fill columns 0 to 4.
            int count = 0;

            // Cleared first, so a type without members never leaves an earlier value in the
            // caller's variable.
            clrMemberInfo = null;

            #region FieldInfo
            FieldInfo[] fieldInfo = assemblyType.GetFields();
            #endregion

            #region PropertyInfo
            PropertyInfo[] propInfo = assemblyType.GetProperties();
            #endregion

            totalMembers = fieldInfo.GetLength( 0 ) + propInfo.GetLength( 0 );

            #region Get Data
            if( totalMembers > 0 )
            {
                object[,] clrMembers = new object[5, totalMembers];

                #region Information for fields
                for( int i = 0; i < fieldInfo.GetLength( 0 ); i++ )
                {
                    FieldInfo info = fieldInfo[ i ];
                    clrMembers[ 0, count ] = info.Name;
                    // A Type object is what GetDataType and the DataSet code need. The string form
                    // suits callers that only display or compare type names.
                    if( returnSystemType )
                    {
                        clrMembers[ 1, count ] = info.FieldType;
                    }
                    else
                    {
                        clrMembers[ 1, count ] = DataTypeHelper.GetTypeFullNameString( info.FieldType );
                    }
                    clrMembers[ 2, count ] = info.MemberType;
                    // Row 3 carries the class's own marker rather than row 2's reflection enum.
                    // GetControlValueAsDataset compares it to MemberType to choose field access
                    // over property access.
                    clrMembers[ 3, count ] = MemberType;
                    clrMembers[ 4, count ] = this.HasEnumAncestor( info.FieldType );

                    count++;
                }
                #endregion

                #region Information for properties

                for( int i = 0; i < propInfo.GetLength( 0 ); i++ )
                {
                    PropertyInfo info = propInfo[ i ];
                    clrMembers[ 0, count ] = info.Name;
                    if( returnSystemType )
                    {
                        clrMembers[ 1, count ] = info.PropertyType;
                    }
                    else
                    {
                        clrMembers[ 1, count ] = DataTypeHelper.GetTypeFullNameString( info.PropertyType );
                    }
                    clrMembers[ 2, count ] = info.MemberType;
                    clrMembers[ 3, count ] = PropertyType;
                    clrMembers[ 4, count ] = this.HasEnumAncestor( info.PropertyType );

                    count++;
                }
                #endregion

                clrMemberInfo = clrMembers;
            }
            #endregion
        }

        /// <summary>
        /// Returns members in the form of DotNetMemberCollection
        /// </summary>
        /// <param name="assemblyType">The assembly type for which information is required</param>
        /// <param name="returnSystemType">Indicates whether to return assembly type as system type or as string. 
        /// This parameter has been added to support inconsistency found in script host where GetMemberInfo returned System Type class throughout, whereas this method returned string only</param>
        [SuppressMessage( "Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics" )]
        [SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
        [SuppressMessage( "Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here" )]
        public DotNetMemberCollection GetDotNetMembersCollectionInfo( System.Type assemblyType, bool returnSystemType )
        {
            // Builds the same description as GetMemberInfo, but as DotNetMember objects with the
            // type always stored as text. Properties whose first accessor is in the list from
            // GetHiddenPropertyMethods are left out. Returns null when the type has no public
            // fields or properties, and also for System.String, so strings are never expanded into
            // members.
            ArgumentValidator.ValidateForNotNull( "assemblyType", assemblyType );
            DotNetMemberCollection clrMemberInfo = null;

            #region FieldInfo
            FieldInfo[] fieldInfo = assemblyType.GetFields();
            #endregion

            #region PropertyInfo
            PropertyInfo[] propInfo = assemblyType.GetProperties();
            #endregion

            #region Get Data
            // System.String is excluded explicitly, because its public members, such as Length and
            // Empty, would otherwise be listed.
            if( ( fieldInfo.GetLength( 0 ) + propInfo.GetLength( 0 ) ) > 0 && assemblyType.FullName != "System.String" )
            {
                clrMemberInfo = new DotNetMemberCollection();

                DotNetMember clrMember = null;

                #region Information for fields
                for( int i = 0; i < fieldInfo.GetLength( 0 ); i++ )
                {
                    clrMember = new DotNetMember();
                    FieldInfo info = fieldInfo[ i ];
                    clrMember.Name = info.Name;
                    if( returnSystemType )
                    {
                        // Here returnSystemType only changes the text format: Type.ToString
                        // against the DataTypeHelper form. The field is a string either way.
                        clrMember.FieldType = info.FieldType.ToString();
                    }
                    else
                    {
                        clrMember.FieldType = DataTypeHelper.GetTypeFullNameString( info.FieldType );
                    }
                    clrMember.MemberType = info.MemberType.ToString();
                    clrMember.IsProperty = false;
                    clrMember.IsEnum = this.HasEnumAncestor( info.FieldType );

                    clrMemberInfo.Add( clrMember );
                }
                #endregion

                #region Information for properties
                // Fetched once before the loop, so each property is checked against the same list.
                List<MethodInfo> hiddenProperties = this.GetHiddenPropertyMethods( propInfo );

                for( int i = 0; i < propInfo.GetLength( 0 ); i++ )
                {
                    // Properties are compared by the text signature of their first accessor,
                    // including non-public ones, because GetAccessors is called with true. A
                    // property that matches any hidden method is skipped.
                    if( hiddenProperties.FirstOrDefault( m => m.ToString() == propInfo[ i ].GetAccessors( true )[ 0 ].ToString() ) == null )
                    {
                        clrMember = new DotNetMember();
                        PropertyInfo info = propInfo[ i ];
                        clrMember.Name = info.Name;
                        if( returnSystemType )
                        {
                            clrMember.FieldType = info.PropertyType.ToString();
                        }
                        else
                        {
                            clrMember.FieldType = DataTypeHelper.GetTypeFullNameString( info.PropertyType );
                        }

                        clrMember.MemberType = info.MemberType.ToString();
                        clrMember.IsProperty = true;
                        clrMember.IsEnum = this.HasEnumAncestor( info.PropertyType );

                        clrMemberInfo.Add( clrMember );
                    }
                }
                #endregion
            }
            #endregion

            return clrMemberInfo;
        }


        /// <summary>
        /// This method gets a list of classes available in class library
        /// </summary>
        /// <param name="clrCompleteReferenceType">type of reference to check</param>
        /// <param name="clrCompId">component id of reference</param>
        /// <param name="clrClasses">classes retrieved against required class library</param>
        [SuppressMessage( "Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics" )]
        [SuppressMessage( "Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types" )]
        public void GetClrComponentClasses( short clrCompleteReferenceType, string clrCompId, ref object clrClasses )
        {
            // Cleared first, so an exception from the later calls leaves the caller with null
            // rather than a stale list.
            clrClasses = null;

            string webServiceHeaders = string.Empty;

            string webMethodName = string.Empty;
            Uri uri = null;
            WebServiceSettingsEntity webServiceSettingsEntity = null;
            NetworkCredential netCredential = null;

            // The reference type and component id are passed by reference. LoadAssembly and the
            // web-service flag below therefore use whatever values this call leaves in them, so
            // this call must come first.
            this.GetWebServiceProxyDetailsIfRequired( string.Empty, ref clrCompleteReferenceType, ref clrCompId, ref webServiceHeaders, ref webMethodName, ref uri, ref webServiceSettingsEntity, ref netCredential );

            // Every type in the loaded assembly is passed on, and GetAssemblyClasses decides which
            // ones become classes.
            Type[] typeInfo = this.LoadAssembly( ( CompleteReferenceType )clrCompleteReferenceType, clrCompId ).GetTypes();

            // Tells GetAssemblyClasses whether the types come from a web-service proxy, based on
            // the reference type after proxy details were resolved.
            bool isWebServiceProxyOrChilObject = clrCompleteReferenceType == ( short )CompleteReferenceType.WebService;

            this.GetAssemblyClasses( typeInfo, ref clrClasses, isWebServiceProxyOrChilObject );
        }

        /// <summary>
        /// Gets the value of a field or property of the given object
        /// </summary>
        /// <param name="fieldName">Name of field (property or public field) to retrieve </param>
        /// <param name="parentName">Name of parent; it can be object where fieldName is defined, could be static class name </param>
        /// <param name="clrCompOutputs">Class Name</param>
        /// <returns>value of the required class field</returns>
        public object GetClassValue( object clrCompOutputs, string fieldName, string parentName )
        {
            // Returns null for a null object. Otherwise fields are tried first, and properties are
            // tried only when ProcessFields reports no match, so a field wins over a property for
            // the same name.
            object classValue = null;

            if( clrCompOutputs != null )
            {
                Type type = clrCompOutputs.GetType();

                // Get Field 
                if( !this.ProcessFields( type, fieldName, string.Empty, clrCompOutputs, parentName, ref classValue, null, 0, string.Empty ) )
                {
                    // Get Property 
                    this.ProcessProperties( type, fieldName, string.Empty, clrCompOutputs, parentName, ref classValue, null, 0, string.Empty );
                }
            }
            return classValue;
        }

        /// <summary>
        /// Gets the class array field value based on index
        /// </summary>
        /// <param name="fieldName">Name of field (property or public field) to retrieve</param>
        /// <param name="clrCompOutputs">Class Name</param>
        /// <param name="index">Index of class array</param>
        /// <param name="parentName">Name of parent; it can be object where fieldName is defined, could be static class name</param>
        /// <returns>value of the required classArray field</returns>
        [SuppressMessage( "Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics" )]
        public object GetClassArrayValue( object clrCompOutputs, int index, string fieldName, string parentName )
        {
            // Reads one element of a collection by index, fields first and then properties, as in
            // GetClassValue. It returns null for an empty collection or an index at or past the
            // end. The member lookup uses the declared element type of the collection, not the
            // runtime type of the element, so members found only on a derived element type are not
            // used.
            object tempClassValue = null;

            if( clrCompOutputs != null )
            {
                DotNetGenericCollection genericCollection = new DotNetGenericCollection( clrCompOutputs );
                // Only the upper bound is checked here, so a negative index is passed straight to
                // the collection indexer.
                if( genericCollection.Count == 0 || index >= genericCollection.Count )
                {
                    return null;
                }

                System.Type type = DataTypeHelper.GetCollectionElementType( clrCompOutputs.GetType() );

                // Get Field 
                if( !this.ProcessFields( type, fieldName, string.Empty, genericCollection[ index ], parentName, ref tempClassValue, null, 0, string.Empty ) )
                {
                    // Get Property 
                    this.ProcessProperties( type, fieldName, string.Empty, genericCollection[ index ], parentName, ref tempClassValue, null, 0, string.Empty );
                }
            }
            return tempClassValue;
        }

        /// <summary>
        /// Returns an array of data based on the connection string and object type passed
        /// </summary>
        /// <param name="connectionString">connection string to database</param>
        /// <param name="objectName">This parameter will contain the name of the Parameter or Field which is to be fetched</param>
        /// <param name="objectType">This parameter is used to get the DB Object type</param>
        /// <returns>System.object that contains the Field or parameter information</returns>
        [SuppressMessage( "Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here" )]
        public object GetFieldInfo( string connectionString, string objectName, short objectType )
        {
            // Stored procedures yield a 5-row array per parameter: name, type code, length,
            // direction and scale. Tables, views, queries and any other code yield the same shape
            // for fields, with the field's Property value in row 3. Any failure is rethrown as a
            // user exception with ErrorCode.DatabaseColumnNotFound.
            object objectData = null;
            try
            {
                switch( objectType )
                {
                    case ( short )DASObjectType.StoredProcedure:
                        DASParamCollection procParams = ( new DASEngine() ).GetParameterInfo( connectionString, objectName );
                        // One column wider than the parameter count, so the last column stays
                        // null.
                        object[,] returnParams = new object[5, procParams.Count + 1];
                        int index = 0;
                        foreach( DASParam param in procParams )
                        {
                            returnParams[ 0, index ] = param.Name;
                            // The enum is converted through short and formatted with "D", so row 1
                            // holds the numeric code as a decimal string, such as "3", not the
                            // enum name.
                            returnParams[ 1, index ] = ( ( short )param.Type ).ToString( "D" );
                            returnParams[ 2, index ] = param.Length;
                            returnParams[ 3, index ] = param.Direction;
                            returnParams[ 4, index ] = param.Scale;
                            index++;
                        }
                        objectData = returnParams;
                        break;
                    case ( short )DASObjectType.Query:
                    case ( short )DASObjectType.Table:
                    case ( short )DASObjectType.View:
                    // The default branch shares the field path, so an unrecognized objectType is
                    // cast to DASObjectType and passed to DASEngine unchanged.
                    default:
                        DASFieldCollection dasFields = ( new DASEngine() ).GetFieldInfo( connectionString, objectName, ( DASObjectType )objectType );
                        object[,] returnFields = new object[5, dasFields.Count + 1];
                        int fieldIndex = 0;
                        foreach( DASField field in dasFields )
                        {
                            returnFields[ 0, fieldIndex ] = field.Name;
                            returnFields[ 1, fieldIndex ] = ( ( short )field.Type ).ToString( "D" );
                            returnFields[ 2, fieldIndex ] = field.Length;
                            returnFields[ 3, fieldIndex ] = field.Property;
                            returnFields[ 4, fieldIndex ] = field.Scale;
                            fieldIndex++;
                        }
                        objectData = returnFields;
                        break;
                }
            }
            catch( System.Exception ex )
            {
                // Both branches share one error code, so callers cannot tell a parameter failure
                // from a field failure by code alone.
                throw ExceptionHandler.CreateUserException( ErrorCode.DatabaseColumnNotFound, ex );
            }

            return objectData;
        }

        /// <summary>
        /// Returns an array of tables and views from the database
        /// </summary>
        /// <param name="connectionString">Connection String for the database to connect to</param>
        /// <returns>System.object that contains an array of tablenames and viewnames</returns>
        [SuppressMessage( "Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need to port Old code as it is, hence we need multimimensional arrays here" )]
        [SuppressMessage( "Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property" )]
        public DASInformation GetDatabaseInfo( string connectionString )
        {
            // Collects table, view and stored-procedure names through three DASEngine calls on the
            // same connection string. Each list becomes a 2-row array with the name in row 0 and
            // an empty string in row 1. Any failure is rethrown as a user exception with
            // ErrorCode.DatabaseColumnNotFound.
            DASInformation dbInfo = new DASInformation();
            try
            {
                DASEngine dasEngine = new DASEngine();
                List<string> tableList = dasEngine.GetDatabaseInfo( connectionString, DASObjectType.Table );
                List<string> viewList = dasEngine.GetDatabaseInfo( connectionString, DASObjectType.View );
                List<string> procList = dasEngine.GetDatabaseInfo( connectionString, DASObjectType.StoredProcedure );

                // Sized one column past the list count, so the trailing column holds nulls.
                object[,] tables = new object[2, tableList.Count + 1];
                for( int i = 0; i < tableList.Count; i++ )
                {
                    tables[ 0, i ] = tableList[ i ];
                    //Secondary data is only tagged onto the data in DAS screen - when bringing all tables in the script there is just the name, no secondary data
                    tables[ 1, i ] = string.Empty;
                }
                dbInfo.TableNames = tables;

                object[,] views = new object[2, viewList.Count + 1];
                for( int i = 0; i < viewList.Count; i++ )
                {
                    views[ 0, i ] = viewList[ i ];
                    //Secondary data is only tagged onto the data in DAS screen - when bringing all tables in the script there is just the name, no secondary data
                    views[ 1, i ] = string.Empty;
                }
                dbInfo.ViewNames = views;

                // Same two-row layout as tables and views, with an empty secondary value for each
                // procedure name.
                object[,] procs = new object[2, procList.Count + 1];
                for( int i = 0; i < procList.Count; i++ )
                {
                    procs[ 0, i ] = procList[ i ];
                    //Secondary data is only tagged onto the data in DAS screen - when bringing all tables in the script there is just the name, no secondary data
                    procs[ 1, i ] = string.Empty;
                }
                dbInfo.ViewNames = procs;
            }
            catch( System.Exception ex )
            {
                throw ExceptionHandler.CreateUserException( ErrorCode.DatabaseColumnNotFound, ex );
            }
            return dbInfo;
        }
        #endregion
    }
    #endregion
}
