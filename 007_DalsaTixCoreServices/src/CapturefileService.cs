using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.Interfaces;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Capture.Persistance;

namespace DalsaTix.Core.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class CapturefileService : DefaultServiceBehavior, ICapturefileService
    {
    }
}
