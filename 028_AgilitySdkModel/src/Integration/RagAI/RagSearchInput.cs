using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Data contract for one search request: the settings, the query as text and as a rule, output
    /// options, input variables and server ids.
    /// </summary>
    [DataContract(Name = "RagSearchInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RagSearchInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.RagSearchInput>
    {
        #region Properties

        /// <summary>
        /// Explicit names and orders fix the wire layout. Changing them breaks existing clients.
        /// </summary>
        [DataMember(Name = "Settings", Order = 0, IsRequired = false)]
        public RagSearchSettings Settings { get; set; }
        [DataMember(Name = "QueryText", Order = 1, IsRequired = false)]
        public String QueryText { get; set; }
        [DataMember(Name = "Query", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Rules.Rule Query { get; set; }
        /// <summary>
        /// Determines if the search results json should be returned as a string.
        /// Default to true.
        /// True - The search result will also be converted to json and returned as a string.
        /// False - Json of the search results will not be returned.
        /// </summary>
        [DataMember(Name = "ReturnSearchResultJson", Order = 3, IsRequired = false)]
        public Boolean ReturnSearchResultJson { get; set; }
        /// <summary>
        /// Determines if the output is being formatted by a Response Profile.
        /// </summary>
        [DataMember(Name = "UseResponseProfile", Order = 4, IsRequired = false)]
        public Boolean UseResponseProfile { get; set; }
        /// <summary>
        /// If set, the output of the search tool will be written to a case in a predefined format identified by the Response Profile Name.
        /// </summary>
        [DataMember(Name = "ResponseProfile", Order = 5, IsRequired = false)]
        public String ResponseProfile { get; set; }
        /// <summary>
        /// Represents the input parameters for the search tool.
        /// </summary>
        [DataMember(Name = "InputVariables", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Variables.InputVariableCollection InputVariables { get; set; }
        /// <summary>
        /// MCPServerIDs is a separate collection type from the core StringCollection, so its
        /// entries are copied into a new collection instead of sharing the instance.
        /// </summary>
        [DataMember(Name = "MCPServerIDs", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Server.StringCollection MCPServerIDs { get; set; }

        #endregion

        #region Implementation of ICoreModelConvertible<out RagSearchInput>

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertToCoreModel is used
        /// to convert an SDK model object to an DalsaTix.Core.Model object
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Integration.RagAI.RagSearchInput ConvertToCoreModel()
        {
            // Each nested object is converted only when it is present. A null stays null on the
            // core side.
            var coreModel = new DalsaTix.Core.Model.Integration.RagAI.RagSearchInput();
            coreModel.QueryText = QueryText;
            if (Settings != null)
            {
                coreModel.Settings = Settings.ConvertToCoreModel();
            }
            // A bool member that is missing from the message deserializes as false, even though
            // the documentation above says the default is true.
            coreModel.ReturnSearchResultJson = ReturnSearchResultJson;
            if (Query != null)
            {
                coreModel.Query = Query.ConvertToCoreModel();
            }
            if (InputVariables != null)
            {
                // Converted with the variable-specific conversion method, not ConvertToCoreModel.
                coreModel.InputVariables = InputVariables.ConvertToVariableCoreModel();
            }
            coreModel.UseResponseProfile = UseResponseProfile;
            coreModel.ResponseProfile = ResponseProfile;
            if (MCPServerIDs != null)
            {
                // Only the entries are copied. Later changes to either list do not affect the
                // other.
                coreModel.MCPServerIDs = new Core.StringCollection();
                coreModel.MCPServerIDs.AddRange(MCPServerIDs);
            }

            return coreModel;
        }

        /// <summary>
        /// As an implementation of the ICoreModelConvertible interface, ConvertFromCoreModel is used
        /// to populate the SDK model object with the values from a DalsaTix.Core.Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.RagSearchInput coreModelObject)
        {
            // Rejects a null source object before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            QueryText = coreModelObject.QueryText;
            if (coreModelObject.Settings != null)
            {
                this.Settings = new RagSearchSettings();
                Settings.ConvertFromCoreModel(coreModelObject.Settings);
            }
            ReturnSearchResultJson = coreModelObject.ReturnSearchResultJson;

            // Null core sections leave the matching SDK members as they were, so a reused instance
            // can keep old values.
            if (coreModelObject.Query != null)
            {
                this.Query = new Agility.Sdk.Model.Rules.Rule();
                Query.ConvertFromCoreModel(coreModelObject.Query);
            }
            if (coreModelObject.InputVariables != null)
            {
                InputVariables = new Agility.Sdk.Model.Variables.InputVariableCollection();
                InputVariables.ConvertFromVariableCoreModel(coreModelObject.InputVariables);
            }
            ResponseProfile = coreModelObject.ResponseProfile;
            UseResponseProfile = coreModelObject.UseResponseProfile;
            if (coreModelObject.MCPServerIDs != null)
            {
                // A new SDK collection is filled from the core list, so the two lists never share
                // storage.
                MCPServerIDs = new Agility.Sdk.Model.Server.StringCollection();
                MCPServerIDs.AddRange(coreModelObject.MCPServerIDs);
            }
        }
        #endregion

        #region Implementation of IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
