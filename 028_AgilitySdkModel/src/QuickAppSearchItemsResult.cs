/*
 * Holds one quick app search result as a serializable contract: a name, an Int16 item type, and an
 * optional quick app summary and capture solution summary. A collection contract for lists of
 * these results is declared alongside it. ConvertToCoreModel carries over only the capture
 * solution's Id, while ConvertFromCoreModel converts the whole core capture solution summary.
 */
using System;
using System.Security.AccessControl;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.CaptureSolutions;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Resources;

namespace
    Agility.Sdk.Model.QuickApps
{
    /// <summary>
    /// The wire name is QuickAppSearchItemResult. Every member is optional, so a message may omit
    /// either summary.
    /// </summary>
    [DataContract(
        Name = "QuickAppSearchItemResult",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppSearchItemResult: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppSearchItemResult>
    {
        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public String Name { get; set; }

        [DataMember(Name = "ItemType", Order = 1, IsRequired = false)]
        public Int16 ItemType { get; set; }

        [DataMember(Name = "QuickApp", Order = 2, IsRequired = false)]
        public QuickAppSummary QuickApp { get; set; }

        [DataMember(Name = "CaptureSolution", Order = 3, IsRequired = false)]
        public CaptureSolutionSummary CaptureSolution { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds the core result. Each summary is converted only when present, and a null one
        /// leaves the core member at its default.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppSearchItemResult ConvertToCoreModel()
        {
            DalsaTix.Core.Model.QuickApps.QuickAppSearchItemResult searchResult = new DalsaTix.Core.Model.QuickApps.QuickAppSearchItemResult();
            searchResult.Name = this.Name;
            searchResult.ItemType = (DalsaTix.Core.Model.Enumerations.QuickAppType)this.ItemType;
            if(this.QuickApp != null)
            {
                searchResult.QuickApp = new DalsaTix.Core.Model.QuickApps.QuickAppSummary();
                searchResult.QuickApp = this.QuickApp.ConvertToCoreModel();
            }
            // Only the Id of the capture solution summary is converted; the core summary's other
            // members keep their defaults.
            if(this.CaptureSolution != null)
            {
                searchResult.CaptureSolution = new DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionSummary();
                searchResult.CaptureSolution.Id = new DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionIdentity();
                searchResult.CaptureSolution.Id = this.CaptureSolution.Id.ConvertToCoreModel();
            }
            return searchResult;
        }

        /// <summary>
        /// Each present core summary replaces the current SDK summary with a freshly converted one.
        /// A null core summary leaves the current value in place.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppSearchItemResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.ItemType = (short)coreModelObject.ItemType;
            if (coreModelObject.QuickApp != null)
            {
                this.QuickApp = new QuickAppSummary();
                this.QuickApp.ConvertFromCoreModel(coreModelObject.QuickApp);
            }
            if (coreModelObject.CaptureSolution != null)
            {
                this.CaptureSolution = new CaptureSolutionSummary();
                this.CaptureSolution.ConvertFromCoreModel(coreModelObject.CaptureSolution);
            }
        }

    }

    /// <summary>
    /// Serialized as a list element named QuickAppSearchItemResultCollection. BaseCollection's
    /// second type argument pairs each item type with the core QuickAppSearchItemResult.
    /// </summary>
    [CollectionDataContract(
    Namespace = "http://www.galtarix.com/agility/services/sdk",
    Name = "QuickAppSearchItemResultCollection")]
    public class QuickAppSearchItemResultCollection : BaseCollection<QuickAppSearchItemResult, DalsaTix.Core.Model.QuickApps.QuickAppSearchItemResult>
    {
    }
}
