/*
 * Holds the result of a data list variable action: the value, a row count and the field mappings.
 * All three are exposed as settable data members.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
  [DataContract]
  public class DataListVariableActionOutput
  {
    #region Class Data Members

    private object dataListVariableValue;
    private Int32 rowCount;
    private DataListFieldMappingCollection variableMappings;

    #endregion Class Data Members

    #region Public Constructors

    public DataListVariableActionOutput()
    {
      Initialize();
    }

    #endregion Public Constructors

    #region Public Properties

    [DataMember]
    public object DataListVariableValue
    {
      get { return dataListVariableValue; }
      set { dataListVariableValue = value; }
    }

    [DataMember]
    public Int32 RowCount
    {
      get { return rowCount; }
      set { rowCount = value; }
    }

    [DataMember]
    public DataListFieldMappingCollection VariableMappings
    {
      get { return variableMappings; }
      set { variableMappings = value; }
    }

    #endregion Public Properties

    #region Private Methods

    /// <summary>
    /// Only the constructor calls this, and the class has no deserialization hook. Since the data
    /// contract serializer skips constructors, a payload without VariableMappings leaves it null.
    /// </summary>
    private void Initialize()
    {
      variableMappings = new DataListFieldMappingCollection();
    }

    #endregion Private Methods
  }
}
