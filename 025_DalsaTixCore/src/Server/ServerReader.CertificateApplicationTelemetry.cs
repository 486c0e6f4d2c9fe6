/*
 * Validates and summarizes password-protected certificates supplied as base64 text, and builds
 * telemetry metric collections for AI and word cloud usage and generative AI classification. The
 * certificate methods decode the data, load it, and either check its validity window or copy
 * issuer, subject, fingerprints and dates into a summary; load failures become a
 * CertificateExpired user error. The telemetry builders query audit entries of one type within a
 * date range, parse each entry's description text by splitting on separators, and add one metric
 * per entry tagged with the tenant code.
 */
#pragma warning disable CA1506 // Avoid excessive class coupling
#pragma warning disable CA1307 // Specify StringComparison for clarity
#pragma warning disable CA2234

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.AIProxy;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Security;
using DalsaTix.Core.SelfService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml.XPath;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.X509Certificates;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Telemetry;
using System.Globalization;

namespace DalsaTix.Core.Server
{
    public partial class ServerReader
    {
        #region TenantCertificate

        /// <summary>
        /// Validates the provided certificate.
        /// </summary>
        /// <param name="base64Cert">The certificate to validate.</param>
        /// <param name="certPassword">The certificate password.</param>
        public void ValidateCertificate(string base64Cert, string certPassword)
        {
            try
            {
                // Decoding and loading happen in one step; a wrong password or unreadable
                // certificate data raises CryptographicException, caught below, while invalid
                // base64 raises FormatException, which is not caught here.
                using (X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(base64Cert), certPassword, X509KeyStorageFlags.Exportable))
                {
                    // NotBefore and NotAfter are local times, matching DateTime.Now; a certificate
                    // that is not yet valid gets the same CertificateExpired code as one past its
                    // end date.
                    if (DateTime.Now > cert.NotAfter ||
                        DateTime.Now < cert.NotBefore)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CertificateExpired, null);
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (System.Security.Cryptography.CryptographicException e)
            {
                // Load failures are reported with the CertificateExpired code as well, passing the
                // caught exception along, so callers see one code for unreadable and out-of-date
                // certificates.
                throw ExceptionHandler.CreateUserException(ErrorCode.CertificateExpired, e);
            }
        }

        /// <summary>
        /// Gets a summary of a certificates relevant information.
        /// </summary>
        /// <param name="base64Cert">The certificate data.</param>
        /// <param name="certPassword">The certificate password.</param>
        /// <returns>A summary of a certificates relevant information.</returns>
        public CertificateSummary GetCertificateSummary(string base64Cert, string certPassword)
        {
            try
            {
                // No key storage flags are given because the summary reads only public data from
                // the certificate.
                using (X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String(base64Cert), certPassword))
                {
                    CertificateSummary info = new CertificateSummary();
                    info.IssuedBy.IntitializeFromString(cert.Issuer);
                    info.IssuedTo.IntitializeFromString(cert.Subject);
                    // The certificate fingerprint covers the whole encoded certificate, while the
                    // public key fingerprint covers only the key, so it stays the same for a
                    // renewed certificate that reuses its key pair.
                    info.CertificateSHA256Fingerprint = CryptoHelper.GenerateSHA256Fingerprint(cert.RawData);
                    info.PublicKeySHA256Fingerprint = CryptoHelper.GenerateSHA256Fingerprint(cert.GetPublicKey());
                    info.IssuedOn = cert.NotBefore;
                    info.ExpiresOn = cert.NotAfter;

                    return info;
                }
            }
            catch (System.Security.Cryptography.CryptographicException cryptoEx)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CertificateExpired, cryptoEx);
            }
        }

        #endregion

        #region ApplicationTelemetry  

        /// <summary>
        /// Produces one metric per AIChatCompletion audit entry in the date range, without summing;
        /// the per-entry values come from parsing the entry description.
        /// </summary>
        private MetricCollection BuildAIChatControlTelemetryData(DateTime fromDate, DateTime toDate, string tenantCode)
        {
            var metrics = new MetricCollection();

            var auditReader = new AuditReader();
            auditReader.GetAuditEntries(new AuditEntriesFilter()
            {
                AuditTypes = new AuditTypeCollection()
                {
                    new AuditType() { AuditEntryType = DalsaTix.Common.Audit.AuditEntryType.AIChatCompletion }
                },
                FromDateTime = fromDate,
                ToDateTime = toDate,
            }).ForEach(entry =>
            {
                // Parsing throws if the description lacks the expected colon-separated layout,
                // which stops the whole ForEach and the collection.
                var (ProviderType, UsedTokens) = GetProviderTypeAndUsedTokens(entry.AuditEntryDescription);

                metrics.Add(BuildMetric("AI chat control",
                    tenantCode,
                    new MetricFieldCollection()
                    {
                        new MetricField() { Name = "Provider type", Value = ProviderType },
                        new MetricField() { Name = "Tokens consumed", Value = UsedTokens }
                    }));
            });
            return metrics;
        }

        /// <summary>
        /// Takes the text before the first period of the second colon part as the provider, and the
        /// leading number of the fourth part as the token count, e.g. "a: Prov. x: y: 120 tokens"
        /// gives parts[1] " Prov. x", provider "Prov", parts[3] " 120 tokens", used 120; fewer than
        /// four parts throws IndexOutOfRangeException.
        /// </summary>
        private (string ProviderType, int UsedTokens) GetProviderTypeAndUsedTokens(string text)
        {
            var parts = text.Split(":".ToCharArray());

            string providerType = parts[1].Split(".".ToCharArray())[0]?.Trim();

            int used;

            string usedPartOfText = parts[3].Trim();

            // A count followed by a word is cut at the first space; a bare number is converted as
            // it is, and non-numeric text throws FormatException.
            if (usedPartOfText.Contains(" "))
            {
                used = Convert.ToInt32(usedPartOfText.Split(" ".ToCharArray())[0]?.Trim(), CultureInfo.InvariantCulture);
            }
            else
            {
                used = Convert.ToInt32(usedPartOfText.Trim(), CultureInfo.InvariantCulture);
            }

            return (providerType, used);
        }

        private MetricCollection BuildWordCloudControlTelemetryData(DateTime fromDate, DateTime toDate, string tenantCode)
        {
            var metrics = new MetricCollection();

            var auditReader = new AuditReader();
            auditReader.GetAuditEntries(new AuditEntriesFilter()
            {
                AuditTypes = new AuditTypeCollection()
                {
                    new AuditType() { AuditEntryType = DalsaTix.Common.Audit.AuditEntryType.WordCloudControlAnalysis }
                },
                FromDateTime = fromDate,
                ToDateTime = toDate,
            }).ForEach(entry =>
            {
                // Only the parsed count is placed into the metric; the type is read but not
                // recorded.
                var (type, used) = GetWordCloudControlType(entry.AuditEntryDescription);

                metrics.Add(BuildMetric("Word cloud key word analysis",
                    tenantCode,
                    new MetricFieldCollection()
                    {
                        new MetricField() { Name = "Number executed", Value = used }
                    }));
            });

            return metrics;
        }

        /// <summary>
        /// Takes the text before the first comma of the second colon part as the type and the whole
        /// third part as the count, e.g. "x: Kind, y: 5" gives type "Kind" and count 5; fewer than
        /// three parts throws.
        /// </summary>
        private (string Type, int CallCounts) GetWordCloudControlType(string text)
        {
            var parts = text.Split(":".ToCharArray());

            string providerType = parts[1].Split(",".ToCharArray())[0]?.Trim();

            int used = Convert.ToInt32(parts[2].Trim(), CultureInfo.InvariantCulture);

            return (providerType, used);
        }

        private int GetPageCountFromAddKB(string text)
        {
            var parts = text.Split(":".ToCharArray());
            // Descriptions with three or fewer colon-separated parts count as zero pages rather
            // than failing.
            if (parts.Length <= 3)
            {
                return 0;
            }

            // The page count is the text before the first comma of the second part, e.g. "p: 12,
            // q: r: s" yields 12.
            int used = Convert.ToInt32(parts[1].Split(",".ToCharArray())[0].Trim(), CultureInfo.InvariantCulture);
            return used;
        }

        private MetricCollection BuildGenerativeAIClassificationTelemetryData(string tenantCode)
        {
            var captureProject = new CaptureProjectReader();
            var metrics = new MetricCollection();
            // Unlike the audit-based builders, this takes no date range: it records a single
            // metric holding the current number of projects with generative AI classification
            // enabled.
            var numberOfGenAIProjects = captureProject.GetProjectsWithGenerativeAiClassificationEnabled();

            metrics.Add(BuildMetric("Capture Generative AI Classification",
                    tenantCode,
                    new MetricFieldCollection()
                    {
                        new MetricField() { Name = "Number of projects/classification groups", Value = numberOfGenAIProjects }
                    }));

            return metrics;

        }
        #endregion
    }
}
