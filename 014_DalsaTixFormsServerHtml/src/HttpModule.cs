using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using System;
using System.Security;
using System.Web;
using System.Web.SessionState;

namespace DalsaTix.FormsServer.Html
{
    /// <summary>
    /// Handle all the http reqeusts for the Server.
    /// </summary>
    /// <remarks>
    /// This module targets forms folder URLs and redirects those reqeusts to the default form of the site.
    /// </remarks>
    public class HttpModule : IHttpModule
    {
        /// <summary>
        /// Returns the module name.
        /// </summary>
        public string ModuleName
        {
            get { return "HttpModule"; }
        }
        /// <summary>
        /// In the Init function, register for HttpApplication events by adding your handlers.
        /// </summary>
        /// <remarks>
        /// HTTP handlers are executed after the request have been authorized by AuthorizeRequest event.
        /// You can register a Module to handle any of the following events:
        /// BeginRequest, AuthenticateRequest, AuthorizeRequest, ResolveRequestCache, AcquireRequestState,
        /// PreRequestHandlerExecute, PostRequestHandlerExecute, ReleaseRequestState, UpdateRequestCache,
        /// EndRequest, PreSendRequestHeaders, PreSendRequestContent.
        /// </remarks>
        /// <param name="context">
        /// Provides access to methods, properties, and events common to all application objects
        /// within an ASP.NET application
        /// </param>
        public void Init(HttpApplication context)
        {
            if (context != null)
            {
                context.BeginRequest += new EventHandler(this.Application_BeginRequest);
            }
        }

        /// <summary>
        /// Disposes of the module.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Handle all 'BeginRequests' in the server.
        /// </summary>
        /// <param name="source">The object that raised the event.</param>
        /// <param name="e">Any data related to the event.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        private void Application_BeginRequest(Object source, EventArgs e)
        {
            // The sender is always the HttpApplication this module subscribed to in Init, so the
            // cast holds for this handler.
            HttpApplication application = (HttpApplication)source;
            HttpContext context = application.Context;

            try
            {
                // Only folder-style forms URLs are handled here; a URL that already names an
                // explicit target passes through untouched.
                if ((HttpUtilities.DoesUrlTargetForms(context.Request.Url)) && (!HttpUtilities.DoesUrlHaveExplicitTarget(context.Request.Url)))
                {
                    /* We want to find the appropriate URI for the current site */
                    FormTargetDevice formTargetDevice = HttpUtilities.GetTargetDevice(context);

                    // A folder URL without a trailing slash is first redirected to the slashed
                    // form, and the default-form lookup only happens on that second request.
                    if (!context.Request.Url.AbsolutePath.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                    {
                        string newURL = string.Empty;

                        if (!string.IsNullOrEmpty(context.Request.Url.Query))
                        {
                            // The slash has to go before the query string, not after it, so
                            // "…/forms/Site?x=1" becomes "…/forms/Site/?x=1".
                            newURL = context.Request.Url.AbsoluteUri.Substring(0, context.Request.Url.AbsoluteUri.IndexOf("?", StringComparison.OrdinalIgnoreCase))
                                + "/" + context.Request.Url.Query;
                        }
                        else
                        {
                            newURL = context.Request.Url.AbsoluteUri + "/";
                        }

                        context.Response.Redirect(newURL);
                    }
                    else
                    {
                        // An empty site name means the URL addresses the forms root itself rather
                        // than a site folder.
                        string siteName = HttpUtilities.GetSiteNameFromUrl(context.Request.Url, false);

                        if (string.IsNullOrEmpty(siteName))
                        {
                            // A request to the forms root falls back to this site, so it gets that
                            // site's default form.
                            siteName = "TaldeRoWorkspace";
                        }

                        string defaultFormName = this.GetSiteDefaultFormName(siteName, formTargetDevice);

                        // When the service reports no default form, nothing is redirected and the
                        // request goes on as normal.
                        if (!String.IsNullOrEmpty(defaultFormName))
                        {
                            // The original query string is carried over to the form, so
                            // "…/Site/?x=1" leads to "<forms root>Site/Home.form?x=1" when the
                            // default form is "Home".
                            if (!string.IsNullOrEmpty(context.Request.Url.Query))
                            {
                                context.Response.Redirect(FormConstants.FormsRootFolderFullPath + siteName + "/" + defaultFormName + ".form" + context.Request.Url.Query);
                            }
                            else
                            {
                                context.Response.Redirect(FormConstants.FormsRootFolderFullPath + siteName + "/" + defaultFormName + ".form");
                            }
                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The error is logged, not written into the response; the request goes on to the
                // handler, which answers an unknown site with 404.
                ExceptionHandler.ProcessException(ex);
            }
        }

        /// <summary>
        /// Gets the name of the default form for the provided site and device type.
        /// </summary>
        /// <param name="siteName">Name of the site.</param>
        /// <param name="targetDevice">The target device.</param>
        /// <returns>The default form name returned by the form service.</returns>
        private string GetSiteDefaultFormName(string siteName, FormTargetDevice targetDevice)
        {
            // A new channel factory is created and disposed on each lookup, so no connection to
            // the core form service outlives the call.
            using (CoreServiceChannelFactory<IFormService> formService = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                IFormService formServiceChannel = formService.CreateChannel();
                // The call runs under the system session, not the requesting user's, because it
                // happens before any form is loaded.
                return formServiceChannel.GetDefaultFormNameForSite(GlobalSettings.SystemSessionId, siteName, targetDevice);
            }
        }
    }
}
