#region Using Directives

using System.Runtime.Serialization;
#endregion

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Represents a collection of skill level objects
    /// </summary>
    [CollectionDataContract()]
    public class SkillLevelCollection : BaseCollection<SkillLevel>
    {
        #region Constructors

        #endregion
    }
}
