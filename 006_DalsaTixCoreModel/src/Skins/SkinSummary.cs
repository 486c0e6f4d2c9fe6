namespace DalsaTix.Core.Model.Skins
{
#region Using Directives
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;
#endregion

/// <summary>
/// This class is used to contain the details about a skin.
/// </summary>
[DataContract]
public class SkinSummary
{
    /// <summary>
    /// Id
    /// </summary>
    [DataMember]
    public string Id
    {
        // No member sets a Name or Order, so each property name is its wire name and members
        // serialize alphabetically. Renaming a property changes the contract for existing clients.
        get;
        set;
    }

    /// <summary>
    /// Name
    /// </summary>
    [DataMember]
    public string Name
    {
        get;
        set;
    }

    /// <summary>
    /// Version
    /// </summary>
    [DataMember]
    public double Version
    {
        get;
        set;
    }

    /// <summary>
    /// Rule
    /// </summary>
    [DataMember]
    public string RuleData
    {
        get;
        set;
    }

    /// <summary>
    /// Description
    /// </summary>
    [DataMember]
    public string Description
    {
        get;
        set;
    }

    /// <summary>
    /// Process Template
    /// </summary>
    [DataMember]
    public ProcessIdentity ProcessTemplate
    {
        // ProcessTemplate, LockedBy and Category deserialize to null when a message leaves them
        // out.
        get;
        set;
    }

    /// <summary>
    /// Locked By
    /// </summary>
    [DataMember]
    public ResourceIdentity LockedBy
    {
        get;
        set;
    }

    /// <summary>
    /// Category
    /// </summary>
    [DataMember]
    public CategoryIdentity Category
    {
        get;
        set;
    }
}

#region Collections

/// <summary>
/// This class is used to transfer a collection of <see cref="SkinSummary"/> objects.
/// </summary>
[CollectionDataContract]
public class SkinSummaryCollection : BaseCollection<SkinSummary> { }

/// <summary>
/// This class is used to transfer a collection of <see cref="Values"/> objects.
/// </summary>
[CollectionDataContract]
public class ValuesCollection : BaseCollection<Values> { }

#endregion
}
