using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Server;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CloudExtract
{
  /// <summary>
  /// Represents the field that is defined in the document definition.
  /// </summary>
  /// 
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  [DataContract(
     Name = "Field",
     Namespace = "http://www.galtarix.com/agility/services/sdk"
   )]
   public class Field
     : IExtensibleDataObject
       , ICoreModelConvertible<DalsaTix.Core.Model.CloudExtract.Field>
   {

    /// <summary>
    /// The name of the field to extract
    /// </summary>
    /// 
    [DataMember(Name = "Name", Order = 0, IsRequired = false)]
    public string Name { get; set; }

    /// <summary>
    /// Indicates wether the field is a table or not
    /// </summary>
    /// 
    [DataMember(Name = "IsTable", Order = 1, IsRequired = false)]
    public bool IsTable { get; set; }

    /// <summary>
    /// The name of the column in the table, if the table does not contains columns, 
    /// this will be an empty array
    /// </summary>
    /// 
    [DataMember(Name = "Columns", Order = 2, IsRequired = false)]
    public StringCollection Columns { get; set; }

    /// <summary>
    /// Gets or sets the structure that contains extra data.
    /// </summary>
    /// <returns>
    /// The structure that contains extra data.
    /// </returns>
    /// 
    public ExtensionDataObject ExtensionData { get; set; }

    /// <summary>
    /// This method is required by the interface in order to convert the Integration Server version of this object into a core platform object so that it can be submitted to the core platform.
    /// </summary>
    /// <returns></returns>
    /// 
    public DalsaTix.Core.Model.CloudExtract.Field ConvertToCoreModel()
    {
      // A new core object is built on every call, so the caller owns the result and changes to it
      // do not reach this instance.
      DalsaTix.Core.Model.CloudExtract.Field coreObject = new DalsaTix.Core.Model.CloudExtract.Field();
      coreObject.Name = Name;
      coreObject.IsTable = IsTable;
      // Columns is always a new list, so a null Columns here gives an empty list rather than null
      // on the core side.
      coreObject.Columns = new DalsaTix.Core.Model.StringCollection();
      if (Columns != null)
      {
        // Strings are copied one by one in their current order. Null or duplicate entries pass
        // through unchanged.
        foreach (string s in Columns)
        {
          coreObject.Columns.Add(s);
        }
      }
      return coreObject;
    }

    /// <summary>
    /// This method is required by the interface in order to convert a core platform object into the equivalent object on the Integration server, usually for serialization.
    /// </summary>
    /// <param name="coreModelObject"></param>
    /// 
    public void ConvertFromCoreModel(DalsaTix.Core.Model.CloudExtract.Field coreModelObject)
    {
      // Throws before any member changes, so a null argument leaves this instance as it was.
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      Name = coreModelObject.Name;
      IsTable = coreModelObject.IsTable;
      // Replaces the existing list instead of appending to it, so calling this again does not
      // duplicate columns.
      Columns = new StringCollection();
      if (coreModelObject.Columns != null)
      {
        foreach (string type in coreModelObject.Columns)
        {
          this.Columns.Add(type);
        }
      }
    }
  }
}
