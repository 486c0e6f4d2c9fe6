namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Server = DalsaTix;

    /// <summary>
    /// Defines subordinate resource search criteria
    /// </summary>
    [DataContract(Name = "SubordinateFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SubordinateFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.SubordinateFilter>
    {
        /// <summary>
        /// Gets or sets a value indicating whether [include user].
        /// </summary>
        /// <value><c>true</c> if [include user]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IncludeUser", Order = 1, IsRequired = false)]
        public bool IncludeUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use manual work allocation exclusion].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use manual work allocation exclusion]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseManualWorkAllocationExclusion", Order = 2, IsRequired = false)]
        public bool UseManualWorkAllocationExclusion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use group subordinates].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use group subordinates]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "UseGroupSubordinates", Order = 3, IsRequired = false)]
        public bool UseGroupSubordinates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [get indirect subordinates].
        /// </summary>
        /// <value>
        /// <c>true</c> if [get indirect subordinates]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "GetIndirectSubordinates", Order = 4, IsRequired = false)]
        public bool GetIndirectSubordinates { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<SubordinateFilter> Members

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>SubordinateFilter.</returns>
        public DalsaTix.Core.Model.Resources.SubordinateFilter ConvertToCoreModel()
        {
            // No constructor sets these flags, so each is false both from new and when its element
            // is absent from a message. A default filter therefore turns every option off. A new
            // flag has to be added to both conversion methods and given its own Order before it
            // travels.
            DalsaTix.Core.Model.Resources.SubordinateFilter filter = new DalsaTix.Core.Model.Resources.SubordinateFilter();
            filter.IncludeUser = this.IncludeUser;
            filter.GetIndirectSubordinates = this.GetIndirectSubordinates;
            filter.UseGroupSubordinates = this.UseGroupSubordinates;
            filter.UseManualWorkAllocationExclusion = this.UseManualWorkAllocationExclusion;
			return filter;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.SubordinateFilter coreModelObject)
        {
            // The source must not be null. The order in which the four flags are assigned has no
            // effect.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.IncludeUser = coreModelObject.IncludeUser;
            this.GetIndirectSubordinates = coreModelObject.GetIndirectSubordinates;
            this.UseGroupSubordinates = coreModelObject.UseGroupSubordinates;
            this.UseManualWorkAllocationExclusion = coreModelObject.UseManualWorkAllocationExclusion;
        }

        #endregion
    }
}
