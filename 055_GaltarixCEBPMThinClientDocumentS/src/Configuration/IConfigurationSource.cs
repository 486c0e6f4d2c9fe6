/*
 * Supplies tenant id, deployment type, configuration XML, session timeout and database connection
 * string.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Configuration {
    internal interface IConfigurationSource {

        string GetTenantId();

        string GetDeploymentType();

        string GetConfigurationXml();

        TimeSpan GetSessionTimeout();

        string GetDbConnectionString();
    }
}
