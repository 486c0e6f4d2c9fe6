namespace DalsaTix.Core.Model.BusinessRules {
  using System;
  using System.Collections.ObjectModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Runtime.Serialization;
  using DalsaTix.Core.Model.Processes;
  using DalsaTix.Core.Model.Variables;
  using Agility.Common.Validation;

  /// <summary>
  /// This class is used for storing a collection of ParameterDetails objects
  /// and consists of Add, Remove, Count and Contains methods etc.,
  /// </summary>
  /// <remarks>
  /// Service Contract(IServiceInterface) should know all the types which are used in this class.
  /// These belong to Model component,so make sure the ServiceContracts gets these KnownTypes
  /// by specifying the attribute [ServiceKnownType("Method name",typeof(CoreServerModelAssemblyInfo))]
  /// Developer should take care while specifying the method which has known types
  /// Because this KnownType mechanism will work only at server side but not at client side
  /// </remarks>
  /// <example>
  /// <code>
  /// <![CDATA[
  ///public ParameterDetailsCollection GetVariableDetails()
  ///     {
  ///     ParameterDetailsCollection variableDetailses= new ParameterDetailsCollection();
  ///     //Logic to fill variableDetailses goes here
  ///     return variableDetailses;
  ///     }
  /// ]]>
  /// </code>
  /// </example>
  [CollectionDataContract]
  public class ParameterDetailsCollection : BaseCollection<ParameterDetails> {

    #region Public Methods

    /// <summary>
    /// This method converts the ParameterDetail list to Variable list
    /// </summary>
    /// <param name="processIdentity">Process owner identity to which the collection belong</param>
    /// <returns>Variable Collection</returns>
    public VariableCollection ConvertToVariables(ProcessIdentity processIdentity) {
      // A null identity is rejected up front, because every variable built below copies its Id and
      // Version as the owner.
      ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

      VariableCollection variableCollection = new VariableCollection();

      // An empty collection skips the loop and returns an empty VariableCollection, never null.
      // The "this == null" test can never be true inside an instance method.
      if (!(this == null || this.Count <= 0)) {
        foreach (ParameterDetails parameterDetail in this) {
          Variable variable = new Variable();
          // Name becomes the variable id and Description becomes the display name. The parameter's
          // own ErrorCodeMappingType and VariableAccessScope are not carried over.
          variable.Identity.Id = parameterDetail.Name;
          // The short is cast straight to VariableType, so the stored number must match an enum
          // member. An unmatched value still casts without error.
          variable.VariableType = (Enumerations.VariableType)parameterDetail.ParameterDetailsType;
          variable.Value = parameterDetail.DefaultValue;
          variable.Identity.DisplayName = parameterDetail.Description;
          // Owner id and version come from the process identity, so every variable in the result
          // shares one owner.
          variable.Identity.OwnerId = processIdentity.Id;
          variable.Identity.Version = processIdentity.Version;
          variableCollection.Add(variable);
        }
      }

      return variableCollection;
    }

    #endregion
  }
}
