/*
 * Exposes business-intelligence lookups as a service. Each method validates the session with
 * AclType.None, then fetches views or charts from a newly created
 * BusinessIntelligenceServiceCommunicator, or reads the server URL from
 * BusinessIntelligenceHelper's configuration. Any exception is turned into a fault before it
 * reaches the client. No state is kept between calls.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.BusinessIntelligenceService;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services;
using Exception = System.Exception;

[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
public class BusinessIntelligenceService : DefaultServiceBehavior, IBusinessIntelligenceService
{
    public InsightIdentityCollection GetViews(string sessionId)
    {
        // This empty collection is never returned as it is: either the communicator result
        // replaces it or the catch throws.
        var views = new InsightIdentityCollection();

        try
        {
            SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.None);

            var communicator = new BusinessIntelligenceServiceCommunicator();
            views = communicator.GetViews();
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return views;
    }

    /// <summary>
    /// Same flow as GetViews, but asks the communicator for charts.
    /// </summary>
    public InsightIdentityCollection GetCharts(string sessionId)
    {
        var charts = new InsightIdentityCollection();

        try
        {
            SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.None);

            var communicator = new BusinessIntelligenceServiceCommunicator();
            charts = communicator.GetCharts();
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return charts;
    }

    /// <summary>
    /// Returns the configured InsightServerUrl as it is, with no further checks on its form.
    /// </summary>
    public string GetInsightServerUrl(string sessionId)
    {
        var insightServerUrl = string.Empty;

        try
        {
            SessionValidator.Validate(ref sessionId, false, Model.Enumerations.AclType.None);

            var insightServerConfiguration = BusinessIntelligenceHelper.GetInsightServerConfiguration(false);
            insightServerUrl = insightServerConfiguration.InsightServerUrl;
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return insightServerUrl;
    }
}
