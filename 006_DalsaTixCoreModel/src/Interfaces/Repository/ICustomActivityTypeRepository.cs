using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tags;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Exposes all methods necessary for performing CustomService operations
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required for port")]
    public interface ICustomActivityTypeRepository
    {
        /// <summary>
        /// Adds Custom Service Group to the system
        /// </summary>
        /// <param name="customServiceGroup">Cloned Custom Service Group object</param>
        /// <param name="resource">ResourceIdentity paramvalue</param>
        /// <param name="isImport">This is used to determine whether the call is made from import.</param> 
        /// <param name="validationData">Collection containing result of importing</param>
        /// <returns>Returns Custom Service Group with new id</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required as agreed with Arch team")]
        CustomServiceGroup AddCustomServiceGroup(CustomServiceGroup customServiceGroup, ResourceIdentity resource, bool isImport = false, ProcessImportItemValidationData validationData = null);

        /// <summary>
        /// Gets the list of CustomServiceGroups based on parameters
        /// </summary>
        /// <param name="customServiceGroupFilter">CustomServiceGroupFilter paramvalue</param>
        /// <param name="resourceIdentity">The resource making the request.  This will be used to check if permission was granted.</param>        
        /// <returns>Collection of CustomServiceGroup objects</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be method")]
        CustomServiceGroupCollection GetCustomServiceGroups(CustomServiceGroupFilter customServiceGroupFilter, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Updates an existing Custom Service Group
        /// </summary>
        /// <param name="customServiceGroup">Custom Service Group to be updated</param>
        /// <param name="resource">ResourceIdentity paramvalue</param>
        void UpdateCustomServiceGroup(CustomServiceGroup customServiceGroup, ResourceIdentity resource);

        /// <summary>
        /// Deletes the specified Custom Service Group in the system
        /// </summary>
        /// <param name="customServiceGroupIdentity">Custom Service Group Identity paramvalue</param>
        void DeleteCustomServiceGroup(CustomServiceGroupIdentity customServiceGroupIdentity);

        /// <summary>
        /// Gets the list of CustomServices based on parameters
        /// </summary>
        /// <param name="customServiceFilter">CustomServiceFilter paramvalue</param>
        /// <returns>Collection of CustomService objects</returns>
        CustomServiceSummaryCollection GetCustomServices(CustomServiceFilter customServiceFilter);

        /// <summary>
        /// Deletes the specified Custom Service in the system
        /// </summary>
        /// <param name="customServiceIdentity">Custom Service Identity paramvalue</param>
        /// <param name="resourceIdentity">The resource making the request.  This will be used to check if permission was granted.</param>
        /// <param name="isSolutionRollback">true if the call is made as part of a solution rollback</param>  
        /// <param name="tags">The list of tags to be deleted from the artifact</param>      
        /// <returns>true if the Custom Service is successfully deleted in the system</returns>
        bool DeleteCustomService(CustomServiceIdentity customServiceIdentity, ResourceIdentity resourceIdentity, bool isSolutionRollback = false, TagIdentityCollection tags = null);

        /// <summary>
        /// Gets the list of CustomService Versions based on parameters
        /// </summary>
        /// <param name="customServiceIdentity">CustomService Identity paramvalue</param>
        /// <returns>collection of CustomServiceIdentity</returns>
        CustomServiceIdentityCollection GetCustomServiceVersions(CustomServiceIdentity customServiceIdentity);

        /// <summary>
        /// Adds CustomService to system
        /// <para>Service specific data will be saved in the specific tables.</para>
        /// </summary>
        /// <param name="customService">Custom Service summary</param>
        /// <param name="customServiceData">Data related to Custom Service</param>
        void AddCustomService(CustomServiceSummary customService, string customServiceData);

        /// <summary>
        /// Gets the specified CustomService object in system
        /// </summary>
        /// <param name="customServiceIdentity">CustomService Identity paramvalue</param>
        /// <returns>CustomService Object</returns>
        CustomService GetCustomService(CustomServiceIdentity customServiceIdentity);

        /// <summary>
        /// Gets the list of CustomService objects based on the specified identities.
        /// </summary>
        /// <param name="collection">List of CustomService identities which needs to be populated.</param>
        /// <returns></returns>
        CustomServiceCollection GetCustomServicesByIdentities(StringCollection collection);

        /// <summary>
        /// Gets the list of CustomServiceGroup objects based on the specified identities.
        /// </summary>
        /// <param name="collection">List of CustomServiceGroup identities which needs to be populated.</param>
        /// <returns>Collection of CustomServiceGroup objects</returns>
        CustomServiceGroupCollection GetCustomServiceGroupsByIdentities(StringCollection collection);

        /// <summary>
        /// Gets the list of CustomService objects used in the specified process
        /// </summary>
        /// <param name="processId">Identity of the process</param>
        /// <returns>Collection of CustomService objects</returns>
        CustomServiceCollection GetCustomServicesUsedInProcess(ProcessIdentity processId);

        /// <summary>
        /// Retrieves the list of CustomService Identities which are used in a given form
        /// </summary>
        /// <param name="formIdentity">Identity of Form</param>
        /// <param name="formTargetDevice">Target Device of Form</param>
        /// <returns>Collection of CustomService Identities</returns>
        CustomServiceIdentityCollection GetCustomServicesUsedInforms(FormIdentity formIdentity, DalsaTix.Common.FormTargetDevice formTargetDevice);

        /// <summary>
        /// Imports a custom service group to spa.
        /// </summary>
        /// <param name="customServiceGroup">Custom Service Group to be imported</param>
        /// <param name="resource">resource identity</param>
        /// <param name="customServiceGroups">Custom Service Group objects dictionary which are imported already</param>
        /// <param name="overwrite">Overwrite the existing artifact</param>
        /// <returns>Result of importing</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "2#", Justification = "This is required as agreed with Arch team")]
        ProcessImportItemValidationData ImportCustomServiceGroup(CustomServiceGroup customServiceGroup, ResourceIdentity resource, ref Dictionary<CustomServiceGroup, CustomServiceGroup> customServiceGroups, bool overwrite = false);

        /// <summary>
        /// Imports/Stubs a custom service along with add on data into system
        /// </summary>
        /// <param name="customService">Custom Service data</param>
        /// <param name="resource">ResourceIdentity paramvalue</param>
        /// <param name="isImport">This is used to determine whether the call is made from import.</param>
        /// <returns>Validation data of importing CustomService</returns>
        ProcessImportItemValidationData AddCustomService(CustomService customService, ResourceIdentity resource, bool isImport);

        /// <summary>
        /// Gets the name of Custom Service Group according to the service group design time type
        /// </summary>
        /// <param name="designTimeType">Numeric value service group type</param>
        /// <returns>Custom Service Group or "Others"</returns>
        string GetCustomServiceGroupName(int designTimeType);

        /// <summary>
        /// Gets the list of CustomServiceGroups based on identity
        /// </summary>
        /// <param name="customServiceGroupIdentity">CustomServiceGroupFilter paramvalue</param>
        /// <returns>Collection of CustomServiceGroup objects</returns>
        CustomServiceGroup GetCustomServiceGroup(CustomServiceGroupIdentity customServiceGroupIdentity);

        /// <summary>
        /// Gets the custom service identities for the specified service group
        /// </summary>
        /// <returns>Custom service identities</returns>
        CustomServiceIdentityCollection GetCustomServicesGroupAssociations(CustomServiceGroup customServiceGroup);

        /// <summary>
        /// Gets the custom service identities in the specified service groups
        /// </summary>
        /// <returns>Custom service identities</returns>
        CustomServiceIdentityCollection GetCustomServicesInGroups(StringCollection groupIds);
    }
}
