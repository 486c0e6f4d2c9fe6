#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Collection of Details of meta field
    /// </summary>
    [CollectionDataContract]
    public class MetaFieldDetailsCollection : BaseCollection<MetaFieldDetails>
    {
        #region Constructor

        /// <summary>
        /// Explicit parameterless constructor so the collection can be created empty and
        /// serialized.
        /// </summary>
        public MetaFieldDetailsCollection()
            : base()
        { }

        #endregion
    }
}
