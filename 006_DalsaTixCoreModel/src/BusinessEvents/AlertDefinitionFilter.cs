using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.BusinessEvents
{
    /// <summary>
    /// Defines an alert filter
    /// </summary>
    [DataContract]
    public class AlertDefinitionFilter
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AlertDefinitionFilter"/> class.
        /// </summary>
        public AlertDefinitionFilter()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        /// <value>
        /// The category identity.
        /// </value>
        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>
        /// The search text.
        /// </value>
        [DataMember]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        /// <value>
        /// The resource identity.
        /// </value>
        [DataMember]
        public DalsaTix.Core.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // CategoryIdentity starts as a new, non-null instance. SearchText and ResourceIdentity
            // stay null unless set.
            CategoryIdentity = new CategoryIdentity();
        }

        /// <summary>
        /// Called when deserializing is in progress
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Deserialization bypasses the constructor, so CategoryIdentity is created here. A
            // stream without it leaves this empty instance in place rather than null.
            Initialize();
        }


        #endregion
    }

}
