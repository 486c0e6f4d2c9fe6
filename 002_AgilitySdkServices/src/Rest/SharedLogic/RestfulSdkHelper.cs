using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Services.Rest.SharedLogic
{
    /// <summary>
    /// Defines the methods to help in overlaying systemt's resourceid with CMs resourceid
    /// </summary>
    public static class RestfulSdkHelper
	{
        /// <summary>
        /// Returns resource identity details
        /// </summary>
        /// <param name="resourceId">resource id</param>
        /// <param name="resourceName">resource user name</param>
        /// <returns>Resource identity</returns>
        public static ResourceIdentity GetResourceIdentityDetails(string resourceId, string resourceName)
        {
            ResourceIdentity resourceIdentity = new ResourceIdentity
            {
                Id = resourceId,
                Name = resourceName
            };

            return resourceIdentity;
        }

	}
}
