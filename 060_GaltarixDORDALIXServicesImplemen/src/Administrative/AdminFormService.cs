/*
 * Exposes the administrative list of forms. GetAll passes null to TaldeRoServiceHelper.GetAllForms
 * and maps each returned form to an AdminForm, taking its identity name and parsing its identity
 * Id as a Guid.
 */
namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    using System;
    using System.Linq;
    using System.ServiceModel.Activation;

    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.Services.Contracts.Administrative;
    using Galtarix.TaldeRo.DORDALIX.Common;

    /// <summary>
    /// Service that lists the forms returned by TaldeRoServiceHelper for administrative use.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class AdminFormService : IAdminFormService
    {
        public AdminObjectListResponse<AdminForm> GetAll()
        {
            // new Guid(string) throws FormatException when an Id is not Guid text, so one
            // malformed form makes the whole call fail rather than being skipped.
            return new AdminObjectListResponse<AdminForm>
                       {
                           AdminObjects = TaldeRoServiceHelper.GetAllForms(null).Select(
                               a => new AdminForm
                                        {
                                            ID = new Guid(a.FormIdentity.Id), 
                                            Name = a.FormIdentity.Name
                                        }).ToList()
                       };
        }
    }
}
