/*
 * Carries the criteria for a server-variable query: category, server, resource, search text and a
 * security flag, plus switches for what extra data to return. Initialize sets the defaults and
 * runs from the constructor and, through the deserializing callback, before a payload is read, so
 * members missing from the data keep those defaults.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class ServerVariablesFilter
    {
        #region Constructors

        public ServerVariablesFilter()
        {
            Initialize();
        }

        #endregion

        #region Properties
        private CategoryIdentity categoryIdentity;
        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get { return categoryIdentity; }
            set { categoryIdentity = value; }
        }
        private ServerIdentity serverIdentity;
        [DataMember]
        public ServerIdentity ServerIdentity
        {
            get { return serverIdentity; }
            set { serverIdentity = value; }
        }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public string SearchText { get; set; }

        [DataMember]
        public bool RetrieveValue { get; set; }

        [DataMember]
        public bool RetrieveVariableValue { get; set; }

        [DataMember]
        public bool RetrieveCategoryName { get; set; }

        [DataMember]
        public bool? IsSecure { get; set; }

        /// <summary>
        /// This has no DataMember attribute, so it is not part of the data contract, and after
        /// deserialization it is always the empty collection that Initialize made.
        /// </summary>
        public VariableIdentityCollection VariableIdentities { get; set; }
        #endregion

        #region Helpers
        void Initialize()
        {
            // All three retrieval switches start as true, so a filter built here, or deserialized
            // from data that omits them, has them on until a caller sets them to false.
            RetrieveValue = true;
            RetrieveVariableValue = true;
            RetrieveCategoryName = true;
            VariableIdentities = new VariableIdentityCollection();
        }

        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
