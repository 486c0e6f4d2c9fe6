/*
 * Adds CORS response headers to the current ASP.NET request from the configured allowed-origin
 * setting, and ends preflight OPTIONS requests early. ProcessRequest first asks CheckOrigin
 * whether the Origin header matches an entry in the comma-separated setting. On a match it echoes
 * that origin and allows credentials. Otherwise AllowsAnyOrigin adds a wildcard when the setting
 * is "*". Both helpers treat missing configuration as "not allowed" and rethrow any other
 * configuration error.
 */
namespace DalsaTix.Common.CrossOrigin;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Web;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;

/// <summary>
/// Cross Origin Resource Sharing.
/// </summary>
public static class CrossOriginResourceSharing
{
    /// <summary>
    /// Processes the request.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "ok")]
    public static void ProcessRequest()
    {
        if (HttpContext.Current.Request.Headers["Origin"] != null)
        {
            if (CheckOrigin(HttpContext.Current.Request.Headers["Origin"]))
            {
                // The exact origin is echoed rather than "*" because browsers refuse credentialed
                // responses that carry a wildcard origin.
                HttpContext.Current.Response.AddHeader("Access-Control-Allow-Origin", HttpContext.Current.Request.Headers["Origin"]);
                HttpContext.Current.Response.AddHeader("Access-Control-Allow-Credentials", "true");
            }
            else if (AllowsAnyOrigin())
            {
                HttpContext.Current.Response.AddHeader("Access-Control-Allow-Origin", "*");
            }
        }

        // The preflight branch runs whether or not an origin matched.
        if (HttpContext.Current.Request.HttpMethod == "OPTIONS")
        {
            HttpContext.Current.Response.AddHeader("Access-Control-Allow-Methods", "POST, OPTIONS");
            var headers = HttpContext.Current.Request.Headers["Access-Control-Request-Headers"];
            // Whatever headers the browser asked for are appended after the fixed list.
            HttpContext.Current.Response.AddHeader("Access-Control-Allow-Headers", "X-Requested-With, Culture, Content-Type, " + headers);
            // Ending the response here stops the preflight from reaching the normal request
            // handler.
            HttpContext.Current.Response.End();
        }
    }

    /// <summary>
    /// Checks the origin.
    /// </summary>
    /// <param name="origin">The origin.</param>
    /// <returns>Boolean.</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "ok")]
    private static bool CheckOrigin(string origin)
    {
        try
        {
            var originList = ApplicationSettings.CorsAllowedOrigins;
            if (!string.IsNullOrWhiteSpace(originList))
            {
                if (originList.Trim() == "*")
                {
                    // Returning false for "*" sends ProcessRequest to the wildcard branch, which
                    // grants no credentials.
                    return false;
                }

                var origs = originList.Split(',');
                // Both sides are trimmed and upper-cased, so a setting of " Foo , bar" matches the
                // origins "FOO" and "bar".
                var originCheck = origin.Trim().ToUpperInvariant();
                for (int i = 0; i < origs.Length; i++)
                {
                    // Empty entries, such as those from "a,,b", are skipped.
                    if ((!string.IsNullOrWhiteSpace(origs[i])) &&
                        origs[i].Trim().ToUpperInvariant() == originCheck)
                    {
                        return true;
                    }
                }
            }
        }
        catch (ErrorHandling.SystemException ex)
        {
            // Missing configuration yields false, and any other error propagates.
            if (ex.ErrorCode != ErrorCode.ApplicationConfigurationNotFound)
            {
                throw;
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether every origin is allowed.
    /// </summary>
    /// <returns>Boolean.</returns>
    private static bool AllowsAnyOrigin()
    {
        try
        {
            var originList = ApplicationSettings.CorsAllowedOrigins;
            return !string.IsNullOrWhiteSpace(originList) && originList.Trim() == "*";
        }
        catch (ErrorHandling.SystemException ex)
        {
            if (ex.ErrorCode != ErrorCode.ApplicationConfigurationNotFound)
            {
                throw;
            }
        }

        return false;
    }
}
