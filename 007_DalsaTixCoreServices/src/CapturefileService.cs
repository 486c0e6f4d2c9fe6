using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Interfaces.Services;

namespace DalsaTix.Core.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class CapturefileService : DefaultServiceBehavior, ICapturefileService
    {
    }
}
