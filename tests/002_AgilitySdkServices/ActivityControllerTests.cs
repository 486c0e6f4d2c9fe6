using System.Net;
using System.Net.Http;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Queries;
using Tests.Common;
using Xunit;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// The SDK's REST activity routes (002's ActivityController) as their callers use them, handing on to the SDK's
    /// activity service at the listener.
    /// </summary>
    public class ActivityControllerTests
    {
        /// <summary>The work queue count of a named query is the count of the work queue query of that name.</summary>
        [Fact]
        public void TheWorkQueueCountOfANamedQueryIsThatOfItsWorkQueueQuery()
        {
            using (HttpClient client = SdkRestApiTests.StartApi())
            using (new CoreServiceListener("http://localhost:18484/sdk/").Host<IActivityService>("ActivityService")
                .On("GetWorkQueueCountWithQuery", a => ((QueryIdentity)a[1]).QueryType == (short)DalsaTix.Core.Model.Enumerations.QueryType.WorkQueue ? 7 : 0))
            {
                var request = new HttpRequestMessage(HttpMethod.Get, "services/sdk/v1/activities/workqueue/count?queryName=Mine");
                request.Headers.TryAddWithoutValidation("Authorization", "Bearer 7E1C9A0F5B");
                HttpResponseMessage answer = client.SendAsync(request).Result;

                Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
                Assert.Equal("{\"Count\":7}", answer.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
