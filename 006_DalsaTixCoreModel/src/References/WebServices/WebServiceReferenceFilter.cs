using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using Galtarix.TaldeRo.Common;

namespace DalsaTix.Core.Model.References.WebServices
{
    /// <summary>
    /// Summary description for WebServiceReferenceFilter
    /// </summary>
    [DataContract]
    public class WebServiceReferenceFilter
    {
        public WebServiceReferenceFilter()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        [DataMember]
        public String SearchText { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        /// <value>The category identity.</value>
        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        /// <value>The resource identity.</value>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        #region [ private function ]

        /// <summary>
        /// SearchText starts empty and CategoryIdentity starts as a new instance. ResourceIdentity
        /// is left null, so consumers must handle a filter with no resource.
        /// </summary>
        private void Initialize()
        {
            this.CategoryIdentity = new CategoryIdentity();
            this.SearchText = String.Empty;
        }

        /// <summary>
        /// Deserialization skips the constructor, so this keeps those defaults for payloads that
        /// omit the members.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
