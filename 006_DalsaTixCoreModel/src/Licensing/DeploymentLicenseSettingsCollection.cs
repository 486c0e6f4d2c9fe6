/*
 * A serializable list of deployment license settings, written out as a collection data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Licensing
{
    [CollectionDataContract]
    public class DeploymentLicenseSettingsCollection : List<DeploymentLicenseSettings>
    { 
    }
}
