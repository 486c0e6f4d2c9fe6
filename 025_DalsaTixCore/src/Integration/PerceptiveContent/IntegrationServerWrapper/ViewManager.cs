using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Integration.PerceptiveContent.Utilities;
using DalsaTix.Core.Model.Integration.PerceptiveContent.API;

namespace DalsaTix.Core.Integration.PerceptiveContent.IntegrationServerWrapper
{
    /// <summary>
    /// Lists, describes and runs repository views.
    /// </summary>
    public class ViewManager
    {
        private IntegrationServerCaller caller;

        public ViewManager(IntegrationServerCaller caller)
        {
            this.caller = caller;
        }

        /// <summary>
        /// Returns all views of type view for the user
        /// </summary>
        /// <param name="category">The view category</param>
        /// <param name="classifier">The view classifier</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Need as part of integration")]
        public List<View> GetAllViews(ViewCategory? category = null, ViewClassifier? classifier = null)
        {
            // Each filter is sent only when it is given. With neither, the call returns every view
            // the user can see.
            var dict = new Dictionary<string, string>();

            if (category != null)
            {
                // The enum member name itself is the query value, so renaming an enum member
                // changes what is sent.
                dict.Add("category", category.GetValueName());
            }

            if (classifier != null)
            {
                dict.Add("classifier", classifier.GetValueName());
            }

            var views = this.caller.MakeRequest<Views>(MethodType.Get, "v1/view", customUrlParams: dict, data: null);

            return views.Response.ViewCollection;
        }

        /// <summary>
        /// Get details for a specific view
        /// </summary>
        /// <param name="viewId">The view id</param>
        /// <param name="category">The category id</param>
        /// <returns>A view</returns>
        public View GetViewDetails(string viewId, ViewCategory category)
        {
            var dict = new Dictionary<string, string>();
            // The category is always sent here, because a view id is looked up within its
            // category.
            dict.Add("category", category.GetValueName());
            var integrationServerResponse = this.caller.MakeRequest<View>(MethodType.Get, "/v1/view/" + viewId, customUrlParams: dict, data: null);
            return integrationServerResponse.Response;
        }

        /// <summary>
        /// Runs a view and returns the results
        /// </summary>
        /// <param name="category">The view category</param>
        /// <param name="viewId">The view id</param>
        /// <param name="parameters">The parameters to run the view with</param>
        /// <returns>The results of the view</returns>
        public ViewResults RunView(ViewCategory category, string viewId, ViewParameters parameters)
        {
            var dict = new Dictionary<string, string>();
            dict.Add("category", category.GetValueName());
            // Running a view is a POST, since the parameters travel in the body. The v2 path is
            // used for results.
            var integrationServerResponse = this.caller.MakeRequest<ViewResults>(MethodType.Post, "v2/view/" + viewId + "/result", customUrlParams: dict, data: parameters);
            return integrationServerResponse.Response;
        }
    }
}
