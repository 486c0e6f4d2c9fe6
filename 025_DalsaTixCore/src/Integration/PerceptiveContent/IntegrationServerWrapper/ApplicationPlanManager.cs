/*
 * Fetches one application plan by id through the shared IntegrationServerCaller, which adds the
 * headers, sends the GET and deserializes the JSON reply into ApplicationPlan.
 */
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration.PerceptiveContent.API;
using System.Globalization;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
  public class ApplicationPlanManager
  {
    // IntegrationServer Api caller
    private IntegrationServerCaller caller;

    #region CONSTRUCTORS
    public ApplicationPlanManager(IntegrationServerCaller caller)
    {
      this.caller = caller;
    }
    #endregion

    #region METHODS
    public ApplicationPlan GetApplicationPlan(string applicationPlanId)
    {
      // The id is placed into the path without escaping; a null id formats as an empty segment,
      // giving "v2/applicationPlan/".
      string url = string.Format(CultureInfo.InvariantCulture, "v2/applicationPlan/{0}", applicationPlanId);
      return this.caller.MakeRequest<ApplicationPlan>(MethodType.Get, url, null, null).Response;
    }

        #endregion

  }
}
