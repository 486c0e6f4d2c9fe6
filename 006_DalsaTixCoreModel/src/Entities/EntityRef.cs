/*
 * Holds a reference to an entity by ID, fetching the name from the server repository on first read
 * and caching it.
 */
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
  /// <summary>
  ///   Manages the EntityRef properties
  /// </summary>
  [DataContract]
  public class EntityRef
  {
    private string _id = string.Empty;

    private string _name = string.Empty;

    public EntityRef()
    {
      Initialize();
    }

    /// <summary>
    ///   Entity Identifier
    /// </summary>
    [DataMember]
    public string ID
    {
      get
      {
        return _id;
      }

      set
      {
        _id = value;
      }
    }

    /// <summary>
    ///   Entity Name
    /// </summary>
    [DataMember]
    public string Name
    {
      get
      {
        // Lookup runs only when an ID exists and no name is held; an empty looked-up name is
        // retried on each read, and a cached name stays when ID later changes.
        if (!string.IsNullOrEmpty(_id) && string.IsNullOrEmpty(_name))
        {
          IServerRepository server = RepositoryFactory.CreateServerRepository();
          SPPEntityDefinitionIdentity identity = new SPPEntityDefinitionIdentity { ID = ID };
          identity = server.GetEntityDefinitionIdentity(identity);
          _name = identity.Name;
        }

        return _name;
      }

      set
      {
        _name = value;
      }
    }

    private void Initialize()
    {
    }

    /// <summary>
    /// DataContractSerializer skips constructors and field initializers, so this hook runs
    /// Initialize instead; _id and _name may then be null, which Name treats as empty.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      Initialize();
    }
  }
}
