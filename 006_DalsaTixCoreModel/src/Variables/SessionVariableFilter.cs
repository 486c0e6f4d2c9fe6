#region Using Directives
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;
#endregion

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Filter criteria for searching session variables, exchanged as a data contract.
    /// </summary>
    [DataContract]
    public class SessionVariableFilter
    {
        #region Constructors

        public SessionVariableFilter()
        {
            this.Initialize();
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Gets or sets the text to search for
        /// </summary>
        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the category to filter by
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the resources to Filter by
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets whether to filter by IsSecure
        /// </summary>
        [DataMember]
        public bool IsSecure { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the IsSecure filter is applied
        /// </summary>
        [DataMember]
        public bool UseIsSecure { get; set; }

        #endregion

        #region Context

        /// <summary>
        /// Shared defaults for construction and deserialization: empty search text, a new category
        /// identity, and both secure flags false.
        /// </summary>
        private void Initialize()
        {
            this.SearchText = string.Empty;
            this.Category = new CategoryIdentity();
            this.IsSecure = false;
            this.UseIsSecure = false;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this reapplies the defaults before
        /// members are read, and members absent from the payload keep them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
