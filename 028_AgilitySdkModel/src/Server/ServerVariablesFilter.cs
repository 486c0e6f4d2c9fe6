/*
 * Carries the criteria for listing server variables, a category, a server identity and search
 * text, and converts them to and from the core-model ServerVariablesFilter. The constructor fills
 * both identities so a new filter converts without null checks. ConvertToCoreModel still
 * substitutes empty identities when either is null, as can happen after deserialization, where the
 * constructor does not run. The core filter's RetrieveValue is set to false on each conversion and
 * is not read back.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;

namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ServerVariablesFilter")]
    public class ServerVariablesFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ServerVariablesFilter>
    {
        #region Variables

        private CategoryIdentity categoryIdentity;
        private ServerIdentity serverIdentity;

        #endregion

        #region Constructor

        public ServerVariablesFilter()
        {
            this.CategoryIdentity = new CategoryIdentity();
            this.ServerIdentity = new ServerIdentity();
        }

        #endregion

        #region Public Properties

        [DataMember(IsRequired = false, Name = "CategoryIdentity", Order = 1)]
        public CategoryIdentity CategoryIdentity
        {
            get { return this.categoryIdentity; }
            set { this.categoryIdentity = value; }
        }

        /// <summary>
        /// External Server Identity.
        /// Used to retrieve external variables from serveror external digital library.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ServerIdentity", Order = 2)]
        public ServerIdentity ServerIdentity
        {
            get { return this.serverIdentity; }
            set { this.serverIdentity = value; }
        }

        [DataMember(IsRequired = false, Name = "SearchText", Order = 3)]
        public string SearchText { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Server.ServerVariablesFilter ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.ServerVariablesFilter
            {
                CategoryIdentity = (this.CategoryIdentity ?? new CategoryIdentity()).ConvertToCoreModel(),
                ServerIdentity = (this.ServerIdentity ?? new ServerIdentity()).ConvertToCoreModel(),
                SearchText = this.SearchText,
                RetrieveValue = false
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ServerVariablesFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both identities are updated in place, so the instances the constructor created are
            // reused.
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.ServerIdentity.ConvertFromCoreModel(coreModelObject.ServerIdentity);
            this.SearchText = coreModelObject.SearchText;
        }
        #endregion

    }
}
