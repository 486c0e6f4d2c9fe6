/*
 * Defines WCF data contracts for CLR components, their methods and .NET classes, together with
 * typed collections of such objects, all serialized under one shared contract namespace. Each
 * class implements ICoreModelConvertible, which pairs it with a core model type of the same name
 * and converts in both directions. Each class that converts also implements IExtensibleDataObject.
 * The collection classes add no code of their own and rely on BaseCollection, which is given the
 * element type and its core counterpart. DotNetClass passes its Members collection to that base
 * conversion rather than copying each item itself.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Component;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.DotNet;

namespace Agility.Sdk.Model.Component
{
  /// <summary>
  ///  Server Domain Object class that contains the opcode methods.
  /// </summary>
  [DataContract(Name="ClrComponent", Namespace="http://www.galtarix.com/agility/services/sdk")]
  public class ClrComponent : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.ClrComponent>
  {
    /// <summary>
    /// DataContractSerializer does not run constructors when it deserializes, so any defaults added
    /// here would not apply to objects received over the wire.
    /// </summary>
    public ClrComponent()
    {
    }

    [DataMember]
    public System.Int16 CompleteReferenceType { get; set; }

    [DataMember]
    public System.String ComponentId { get; set; }

    [DataMember]
    public System.String TypeIdToFind { get; set; }

    [DataMember]
    public System.Boolean GetInheritedMethods { get; set; }

    [DataMember]
    public System.Boolean WebServiceProxy { get; set; }

    [DataMember]
    public System.String TypeId { get; set; }

    /// <summary>
    /// This is the SDK's DotNet.MethodInfo type, not System.Reflection.MethodInfo.
    /// </summary>
    [DataMember]
    public DotNet.MethodInfo MethodsInfo { get; set; }

    [DataMember]
    public System.String AssemblyFullName { get; set; }

    /// <summary>
    /// This property carries no DataMember attribute because the serializer fills it with members
    /// it does not recognize and writes them back out, so newer contract fields survive a round
    /// trip.
    /// </summary>
    public ExtensionDataObject ExtensionData { get; set; }

    public DalsaTix.Core.Model.Component.ClrComponent ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Component.ClrComponent serverDomainObject = new DalsaTix.Core.Model.Component.ClrComponent();
      return serverDomainObject;
    }


    public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.ClrComponent coreModelObject)
    {
    }
  }

  /// <summary>
  ///  Data Transfer Object class that contains the opcode methods.
  /// </summary>
  [DataContract(Name="ClrComponentMethod", Namespace="http://www.galtarix.com/agility/services/sdk")]
  public class ClrComponentMethod : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.ClrComponentMethod>
  {
    public ClrComponentMethod()
    {
    }

    [DataMember]
    public System.Int16 CompleteReferenceType { get; set; }

    [DataMember]
    public System.String ComponentId { get; set; }

    [DataMember]
    public System.String TypeId { get; set; }

    [DataMember]
    public System.String MethodId { get; set; }

    [DataMember]
    public System.Int16 DuplicateMethodNumber { get; set; }

    [DataMember]
    public System.Int32 PropertyInfo { get; set; }

    /// <summary>
    /// The member is declared as Object, so DataContractSerializer can only handle runtime types it
    /// knows about.
    /// </summary>
    [DataMember]
    public System.Object ParametersInfo { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }

    public DalsaTix.Core.Model.Component.ClrComponentMethod ConvertToCoreModel()
    {
      DalsaTix.Core.Model.Component.ClrComponentMethod serverDomainObject = new DalsaTix.Core.Model.Component.ClrComponentMethod();
      return serverDomainObject;
    }


    public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.ClrComponentMethod coreModelObject)
    {
    }
  }

  ///<summary>
  /// A collection of DotNetClass data transfer objects.
  ///</summary>
  [CollectionDataContract(Name="DotNetClassCollection",
    Namespace="http://www.galtarix.com/agility/services/sdk")]
  public class DotNetClassCollection : BaseCollection<DotNetClass, DalsaTix.Core.Model.Component.DotNetClass> 
  { 
  }

  /// <summary>
  /// Server Domain Object class that contains the opcode methods.
  /// </summary>
  [DataContract(Name = "DotNetClass", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class DotNetClass : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Component.DotNetClass>
  {
    public DotNetClass()
    {
    }

    /// <summary>
    /// No Order is set on this contract's members, so DataContractSerializer writes them
    /// alphabetically, with ClassIdentity before Members.
    /// </summary>
    [DataMember]
    public DotNetMemberCollection Members
    {
      get;
      set;
    }

    [DataMember]
    public DotNetClassIdentity ClassIdentity
    {
      get;
      set;
    }

    public ExtensionDataObject ExtensionData
    {
      get;
      set;
    }

    public DalsaTix.Core.Model.Component.DotNetClass ConvertToCoreModel()
    {
      var serverDomainObject = new DalsaTix.Core.Model.Component.DotNetClass();
      // When Members is null, the core object's Members is left untouched. A non-null but empty
      // collection produces an empty core collection, so null and empty stay distinct.
      if (this.Members != null)
      {
        serverDomainObject.Members = new DalsaTix.Core.Model.Component.DotNetMemberCollection();
        // The base collection fills a target it is handed rather than returning a new one, so the
        // core collection must be created first.
        this.Members.ConvertCollectionToCoreModel(serverDomainObject.Members);
      }

      return serverDomainObject;
    }


    public void ConvertFromCoreModel(DalsaTix.Core.Model.Component.DotNetClass coreModelObject)
    {
      // A null argument or null Members is accepted silently, and this instance's Members then
      // keeps its previous value instead of being cleared.
      if (coreModelObject != null && coreModelObject.Members != null)
      {
        // A new collection is assigned before filling it, so entries from an earlier conversion
        // into this instance are not carried over.
        this.Members = new DotNetMemberCollection();
        this.Members.ConvertFromCoreModel(coreModelObject.Members);
      }

    }
  }

  ///<summary>
  /// A collection of DotNetMember data transfer objects.
  ///</summary>
  [CollectionDataContract(Name="DotNetMemberCollection",
    Namespace="http://www.galtarix.com/agility/services/sdk")]
  public class DotNetMemberCollection : BaseCollection<DotNetMember, DalsaTix.Core.Model.Component.DotNetMember> 
  { 
  }

  ///<summary>
  /// A collection of DotNetMethod data transfer objects.
  ///</summary>
  [CollectionDataContract(Name="DotNetMethodCollection",
    Namespace="http://www.galtarix.com/agility/services/sdk")]
  public class DotNetMethodCollection : BaseCollection<DotNetMethod, DalsaTix.Core.Model.Component.ClrComponentMethod> 
  { 
  }

  ///<summary>
  /// A collection of DotNetParameter data transfer objects.
  ///</summary>
  [CollectionDataContract(Name="DotNetParameterCollection",
    Namespace="http://www.galtarix.com/agility/services/sdk")]
  public class DotNetParameterCollection : BaseCollection<DotNetParameter, DalsaTix.Core.Model.Component.DotNetParameter> 
  { 
  }
}
