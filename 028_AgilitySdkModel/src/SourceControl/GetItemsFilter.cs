using System.Runtime.Serialization;
using DalsaTix.Core.Model.SourceControl;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Filters the source control items to be retrieved.
    /// </summary>
    [DataContract(Name = "GetItemsFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class GetItemsFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.GetItemsFilter>
    {
        #region Properties
        /// <summary>
        /// Gets or sets name of the source control item being retrieved.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the path to the local working folder on the corresponding machine, to which the items are to be copied.
        /// </summary>
        [DataMember(Name = "WorkingFolder", Order = 2, IsRequired = false)]
        public string WorkingFolder { get; set; }
        #endregion    

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps members unknown to this contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        /// <summary>
        /// Name and WorkingFolder are copied as they are. Null and empty strings are passed through
        /// unchanged.
        /// </summary>
        public DalsaTix.Core.Model.SourceControl.GetItemsFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.SourceControl.GetItemsFilter getItemsFilter = new DalsaTix.Core.Model.SourceControl.GetItemsFilter();
            getItemsFilter.Name = Name;
            getItemsFilter.WorkingFolder = WorkingFolder;
            
            return getItemsFilter;
        }

        /// <summary>
        /// coreModelObject must not be null before Name and WorkingFolder are read.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.GetItemsFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Name = coreModelObject.Name;
            WorkingFolder = coreModelObject.WorkingFolder;            
        }
        #endregion
    }
}
