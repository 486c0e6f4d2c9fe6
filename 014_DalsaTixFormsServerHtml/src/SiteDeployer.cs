using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.FormsServer.Html
{
    /// <summary>
    /// Class to deploy the form zip file.
    /// </summary>
    public class SiteDeployer
    {
        /// <summary>
        /// Stores the site summary.
        /// </summary>
        private SiteSummary site;

        /// <summary>
        /// Stores the forms location.
        /// </summary>
        private string formsLocation;

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteDeployer" /> class.
        /// </summary>
        /// <param name="site">Site object.</param>
        /// <param name="deployedFormsLocation">The forms location.</param>
        public SiteDeployer(SiteSummary site, string deployedFormsLocation)
        {
            ArgumentValidator.ValidateForNotNull("site", site);
            this.site = site;
            this.formsLocation = deployedFormsLocation;
        }

        /// <summary>
        /// Performs site deployment.
        /// </summary>
        /// <param name="isCustomWorkspaceForm">
        /// Indicates whether it is a custom workspace form.
        /// </param>
        /// <param name="isDefaultSite">Indicates whether the form is the default form.</param>
        /// <param name="deleteFolder">if set to <c>true</c> [delete folder].</param>
        /// <param name="isSiteModified">if set to <c>true</c> if site displayname/description/source has been changed</param>
        /// <returns>
        /// Deployed form directory path
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "This is required here")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is required here")]
        public string Deploy(bool isCustomWorkspaceForm, bool isDefaultSite, bool deleteFolder, ref bool isSiteModified)
        {
            string siteDirectory;
            // The marker name always carries the timestamp, even for custom workspace forms whose
            // folder does not; a reused custom folder therefore holds one marker per published
            // version, and a new LastModifiedDate always triggers republishing. Example: name
            // "Orders" modified 2024-01-01 12:00:00 gives "Orders_20240101T120000".
            string siteFileName = site.SiteIdentity.Name + "_" + site.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);

            if (!isCustomWorkspaceForm)
            {
                // We need to include the "lastModifed" timestamp in the deployment file name if the file belongs to a web/mobile form.
                siteDirectory = site.SiteIdentity.Name + "_" + site.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }
            else
            {
                // We don't want to include the "lastModifed" timestamp if the file belongs to a custom workspace form.
                // Custom workspace forms are always used by one activity instance on one client and hence we don't want to keep multiple copies of these
                // deployment files.
                siteDirectory = site.SiteIdentity.Name;
            }

            string fullDeployedZipFileName = Path.Combine(this.formsLocation, siteDirectory);
            // Stale copies are removed only when the current folder is missing, so this runs once
            // per new version rather than on every request.
            if (!Directory.Exists(fullDeployedZipFileName))
            {
                // Old version of the directory
                DeleteDirectory(this.formsLocation, siteDirectory);
                this.CreateFolder(fullDeployedZipFileName);
            }

            bool hasOldSiteDeployed = true;
            // False when no marker exists for this version, or when it exists but its content does
            // not match isDefaultSite; either way the folder contents are treated as needing
            // publication.
            hasOldSiteDeployed = this.HasSiteDeployed(siteFileName, fullDeployedZipFileName, isDefaultSite);

            if (!hasOldSiteDeployed)
            {
                DirectoryInfo directoryInformation = new DirectoryInfo(fullDeployedZipFileName);
                // Clearing runs before the marker is written so the new marker is not deleted
                // along with old content. Files and folders that are locked are left in place and
                // the deploy continues.
                if (deleteFolder)
                {
                    foreach (FileInfo fi in directoryInformation.GetFiles())
                    {
                        // Ignore errors.
                        try
                        {
                            fi.Delete();
                        }
                        catch
                        {
                        }
                    }

                    foreach (DirectoryInfo di in directoryInformation.GetDirectories())
                    {
                        // Ignore errors.
                        try
                        {
                            di.Delete(true);
                        }
                        catch
                        {
                        }
                    }
                }

                try
                {
                    // Create the metadata file.
                    using (StreamWriter sw = new StreamWriter(fullDeployedZipFileName + @"\" + siteFileName + ".site"))
                    {
                        if (isDefaultSite)
                        {
                            // Writes "True"; any non-empty text is read back as the default
                            // marker.
                            sw.Write(isDefaultSite.ToString());
                        }
                        else
                        {
                            sw.Write(string.Empty);
                        }
                    }
                }
                catch (IOException ex)
                {
                    // Since another thread may be calling the same site writing activity, Retry.
                    this.RetryOnDeploySiteException(siteFileName, fullDeployedZipFileName, isDefaultSite, ex);
                }
            }

            // The caller is told to publish only when no matching marker was found before this
            // call.
            isSiteModified = !hasOldSiteDeployed;

            return siteDirectory;
        }

        /// <summary>
        /// Gets the name of the site.
        /// </summary>
        /// <param name="isCustomWorkspaceForm">
        /// Indicates whether it is a custom workspace form.
        /// </param>
        /// <returns>
        /// Name of the Site
        /// </returns>
        public string GetSiteName(bool isCustomWorkspaceForm)
        {
            string siteDirectory;
            // Must produce the same name as Deploy and CreateAndGetFullPath, or callers will look
            // in a folder other than the one prepared.
            if (!isCustomWorkspaceForm)
            {
                /*We need to include the "lastModifed" timestamp in the deployment file name if the file belongs to a web/mobile form.*/
                siteDirectory = site.SiteIdentity.Name + "_" + site.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }
            else
            {
                /*We don't want to include the "lastModifed" timestamp if the file belongs to a custom workspace form.
                Custom workspace forms are always used by one activity instance on one client and hence we don't want to keep multiple copies of these
                deployment files. */
                siteDirectory = site.SiteIdentity.Name;
            }

            return siteDirectory;
        }

        /// <summary>
        /// Creates and gets the full path.
        /// </summary>
        /// <param name="isCustomWorkspaceForm">
        /// Indicates whether it is a custom workspace form.
        /// </param>
        /// <returns>Full path.</returns>
        public string CreateAndGetFullPath(bool isCustomWorkspaceForm)
        {
            string siteDirectory;
            if (!isCustomWorkspaceForm)
            {
                /*We need to include the "lastModifed" timestamp in the deployment file name if the file belongs to a web/mobile form.*/
                siteDirectory = site.SiteIdentity.Name + "_" + site.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }
            else
            {
                /*We don't want to include the "lastModifed" timestamp if the file belongs to a custom workspace form.
                Custom workspace forms are always used by one activity instance on one client and hence we don't want to keep multiple copies of these
                deployment files. */
                siteDirectory = site.SiteIdentity.Name;
            }

            string fullDeployedZipFileName = Path.Combine(this.formsLocation, siteDirectory);
            // Same preparation as Deploy but without writing a marker, so a later Deploy call
            // still reports the site as modified.
            if (!Directory.Exists(fullDeployedZipFileName))
            {
                // Old version of the directory
                DeleteDirectory(this.formsLocation, siteDirectory);
                this.CreateFolder(fullDeployedZipFileName);
            }

            return siteDirectory;
        }

        /// <summary>
        /// Checks whether the site has been deployed or not.
        /// </summary>
        /// <param name="siteName">Name of the site</param>
        /// <param name="location">Location of the site.</param>
        /// <param name="isDefaultSite">True is it is the default site.</param>
        /// <returns>True if the site has been deployed, false otherwise.</returns>
        private bool HasSiteDeployed(string siteName, string location, bool isDefaultSite)
        {
            // Built with a literal backslash, so the path form assumes a Windows server.
            string siteFile = location + @"\" + siteName + ".site";
            bool hasSiteDeployed = File.Exists(siteFile);

            if (hasSiteDeployed)
            {
                try
                {
                    hasSiteDeployed = this.ReadDeployedSiteDetails(siteFile, isDefaultSite);
                }
                catch (IOException ex)
                {
                    // Since some other thread is writing the site, it is in use because of the writing operation.
                    // Retry after sleeping for 100ms.
                    hasSiteDeployed = this.RetryOnHasSiteDeployedException(siteFile, isDefaultSite, ex);
                }
            }

            return hasSiteDeployed;
        }

        /// <summary>
        /// Retries for Has Site Deployed operation
        /// </summary>
        /// <param name="siteFile">Site file name</param>
        /// <param name="isDefaultSite">Indicates whether the site is the default site.</param>
        /// <param name="ex">Exception Object</param>
        /// <returns>True if the site has been deployed, false otherwise.</returns>
        private bool RetryOnHasSiteDeployedException(string siteFile, bool isDefaultSite, IOException ex)
        {
            // Up to three further reads are made, each 100 ms after the last; if the fourth pass
            // is reached, the original exception is rethrown, not the latest one.
            bool hasSiteDeployed = true;
            for (int counter = 0; counter <= 3; counter++)
            {
                if (counter == 3)
                {
                    throw ex;
                }

                try
                {
                    // The first read happens only after the sleep, giving the writing request time
                    // to close the file.
                    Thread.Sleep(100);
                    hasSiteDeployed = this.ReadDeployedSiteDetails(siteFile, isDefaultSite);
                }
                catch (IOException)
                {
                    continue;
                }
                
                break;
            }

            return hasSiteDeployed;
        }

        /// <summary>
        /// Helper method to read the deployed site
        /// </summary>
        /// <param name="siteFile">Deployed site file</param>
        /// <param name="isDefaultSite">Indicates whether it is default site.</param>
        /// <returns>True if the site has been deployed, false otherwise.</returns>
        private bool ReadDeployedSiteDetails(string siteFile, bool isDefaultSite)
        {
            // Starts as true because this method is called only after the marker file was found to
            // exist.
            bool hasSiteDeployed = true;
            using (StreamReader sr = new StreamReader(siteFile))
            {
                String line = sr.ReadToEnd();
                // The marker's content must match the requested mode: a default site expects
                // non-empty text, any other site expects an empty file. A mismatch counts as not
                // deployed, so switching a site to or from default forces a republish.
                if (isDefaultSite && string.IsNullOrEmpty(line))
                {
                    hasSiteDeployed = false;
                }
                else if (!isDefaultSite && !string.IsNullOrEmpty(line))
                {
                    hasSiteDeployed = false;
                }
            }

            return hasSiteDeployed;
        }

        /// <summary>
        /// Deletes directory entries.
        /// </summary>
        /// <param name="sourceDirectory">
        /// The source directory.
        /// </param>
        /// <param name="directoryNameToDelete">
        /// The directory name to delete.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        private void DeleteDirectory(string sourceDirectory, string directoryNameToDelete)
        {
            // Matches "<siteDirectory>_*", so for a custom workspace name it removes every
            // timestamped folder left from when the site was published as a web or mobile form.
            // For a timestamped name such as "Orders_20240101T120000" it matches only names
            // extended past that suffix.
            string excpetionalFolderName = directoryNameToDelete + "_" + "*";
            try
            {
                DirectoryInfo directoryInformation = new DirectoryInfo(sourceDirectory);
                var all = directoryInformation.GetDirectories(excpetionalFolderName).AsParallel();
                // Every failure is swallowed, including a partial delete, so a stale folder that
                // is in use is left behind and the caller goes on to create the new folder
                // regardless.
                all.ToList().ForEach(d => d.Delete(true));
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (SecurityException)
            {
            }
            catch (IOException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates folder if it does not exist.
        /// </summary>
        /// <param name="directoryPath">
        /// Directory path to create.
        /// </param>
        private void CreateFolder(string directoryPath)
        {
            Directory.CreateDirectory(directoryPath);
        }

        /// <summary>
        /// Retries the on deploy site exception.
        /// </summary>
        /// <param name="siteFileName">
        /// The site file name.
        /// </param>
        /// <param name="siteDirectory">
        /// The site directory.
        /// </param>
        /// <param name="isDefaultSite">
        /// If it is the default site.
        /// </param>
        /// <param name="ex">The exception to retry for.</param>
        /// <returns>
        /// Boolen to check the site has to be deployed or not.
        /// </returns>
        private bool RetryOnDeploySiteException(string siteFileName, string siteDirectory, bool isDefaultSite, IOException ex)
        {
            // Retries by re-checking the marker rather than rewriting it, because the IOException
            // is taken to mean another request is writing the same file. It stops as soon as that
            // request's marker reads back as deployed; after three failed waits of 100 ms the
            // original exception is rethrown.
            bool hasOldSiteDeployed = false;
            for (int counter = 0; counter <= 3; counter++)
            {
                if (counter == 3)
                {
                    throw ex;
                }

                try
                {
                    Thread.Sleep(100);
                    hasOldSiteDeployed = this.HasSiteDeployed(siteFileName, siteDirectory, isDefaultSite);
                    if (hasOldSiteDeployed)
                    {
                        break;
                    }
                }
                catch (IOException)
                {
                }
            }

            return hasOldSiteDeployed;
        }        
    }
}
