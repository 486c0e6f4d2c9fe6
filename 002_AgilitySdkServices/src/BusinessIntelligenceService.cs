/*
 * Forwards business-intelligence requests to a core service over a channel and converts the
 * returned insight identities into SDK collections. Each method opens its own channel factory,
 * which is disposed when its using block ends, so calls share no channel state. Both methods
 * return an empty collection rather than null when the core returns nothing, and any failure is
 * thrown as the fault that ExceptionHandler builds.
 */
using System;
using System.ServiceModel.Activation;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents business intelligence service
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class BusinessIntelligenceService : DefaultSdkServiceBehavior, IBusinessIntelligenceService
    {
        /// <summary>
        /// Get Views.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The Insight InsightIdentity Collection.</returns>
        public InsightIdentityCollection GetViews(string sessionId)
        {
            // Created before the call so that callers get an empty collection, not null, when the
            // core returns null or no items.
            var sdkInsightIdentityCollection = new InsightIdentityCollection();

            try
            {
                // Creates the channel to BusinessIntelligenceService at the core 
                using (var coreBusiAssetFactory = CoreServicesCommunicator.CreateCoreBusinessIntelligenceServiceChannelFactory())
                {
                    // The channel comes from a factory that the using block disposes when it ends,
                    // so the proxy is only used inside this block.
                    var proxy = coreBusiAssetFactory.CreateChannel();
                    var coreInsightIdentityCollection = proxy.GetViews(sessionId);

                    // The Count check skips conversion for an empty core result; either way the
                    // same empty SDK collection is returned.
                    if (coreInsightIdentityCollection != null && coreInsightIdentityCollection.Count > 0)
                    {
                        sdkInsightIdentityCollection.ConvertFromCoreModel(coreInsightIdentityCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception, including channel errors, goes through ProcessExceptionAsFault,
                // and the value it returns is thrown in place of the original exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkInsightIdentityCollection;
        }

        /// <summary>
        /// Gets Charts.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>the Insight InsightIdentity Collection.</returns>
        public InsightIdentityCollection GetCharts(string sessionId)
        {
            var sdkInsightIdentityCollection = new InsightIdentityCollection();

            try
            {
                // Creates the channel to BusinessIntelligenceService at the core 
                using (var coreBusiAssetFactory = CoreServicesCommunicator.CreateCoreBusinessIntelligenceServiceChannelFactory())
                {
                    var proxy = coreBusiAssetFactory.CreateChannel();
                    // Same flow as GetViews, differing only in calling GetCharts on the core
                    // proxy.
                    var coreInsightIdentityCollection = proxy.GetCharts(sessionId);

                    if (coreInsightIdentityCollection != null && coreInsightIdentityCollection.Count > 0)
                    {
                        sdkInsightIdentityCollection.ConvertFromCoreModel(coreInsightIdentityCollection);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return sdkInsightIdentityCollection;
        }

    }
}
