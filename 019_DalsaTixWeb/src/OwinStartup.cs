using DalsaTix.Core.Authentication;
using System;
using Microsoft.Owin;
using Microsoft.Owin.Security.OAuth;
using Owin;

namespace DalsaTix.Web
{
	/// <summary>
	/// Initialize OWIN middleware
	/// </summary>
	public class OwinStartup
	{
		/// <summary>
		/// Configuration for OWIN middleware
		/// </summary>
		/// <param name="app">The app.</param>
		public void Configuration(IAppBuilder app)
		{
			ConfigureOAuth(app);
		}

		/// <summary>
		/// Configures the o authentication.
		/// </summary>
		/// <param name="app">The app.</param>
		private void ConfigureOAuth(IAppBuilder app)
		{
			OAuthAuthorizationServerOptions oAuthServerOptions = new OAuthAuthorizationServerOptions()
			{
				TokenEndpointPath = new PathString("/oauth/token"),
				Provider = new CustomAuthorizationServerProvider(),
				AccessTokenExpireTimeSpan = TimeSpan.FromMinutes(60), // For now, We will fix it to 1 hr.
				AllowInsecureHttp = true
			};

			// Token Generation
			app.UseOAuthAuthorizationServer(oAuthServerOptions);
		}
	}
}
