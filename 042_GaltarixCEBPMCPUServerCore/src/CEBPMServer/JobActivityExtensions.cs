/*
 * Reads two options out of an activity's settings XML: whether partial completion is on, and the
 * separation profile, which is turned from its XML into the SDK model by way of a core model type.
 * Both parsers load the whole string into an XDocument. On any failure, including null or
 * malformed input, they log the full settings text and throw a CPUServerException that wraps the
 * original error, so callers see one exception type whatever went wrong.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Capture.Separation;
using DalsaTix.Common.Xml;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;
using SeparationProfile = Agility.Sdk.Model.Capture.Separation.SeparationProfile;

namespace Galtarix.CEBPM.CPUServer.Core.CEBPMServer
{
    public static class JobActivityExtensions
    {
        private static readonly Logger Logger = Logger.GetCurrentAssemblyLogger();

        /// <summary>
        /// Passes the task's separation-and-classification data as the settings string; the task
        /// name and job id are used only in the log line. The result is null when that data has no
        /// SeparationProfile element.
        /// </summary>
        public static SeparationProfile GetSeparationProfile(this ITask task)
        {
            return GetSeparationProfile(task.GetData(TaskType.SeparationAndClassification), task.Name, task.JobId);
        }

        /// <summary>
        /// Only a PartialCompletion element directly under the root counts, and deeper ones are
        /// ignored. Example: a root holding &lt;PartialCompletion&gt; True
        /// &lt;/PartialCompletion&gt; gives true, because bool.TryParse ignores case and
        /// surrounding whitespace, while "yes" or "1" gives false. A missing element also gives
        /// false.
        /// </summary>
        public static bool IsPartialCompletionEnabled(this JobActivity jobActivity)
        {
            bool isPartialCompletionEnabled = false;

            try
            {
                // A null SettingsXml fails in StringReader and an empty one fails in
                // XDocument.Load; both end in the catch below rather than in a false result.
                using (
                    XmlReader reader = XmlReader.Create(new StringReader(jobActivity.SettingsXml)))
                {
                    var xml = XDocument.Load(reader);
                    XElement root = xml.Elements().FirstOrDefault();

                    if (root != null)
                    {
                        var partialCompletionNode = root.Element("PartialCompletion");
                        if (partialCompletionNode != null
                            && !bool.TryParse(partialCompletionNode.Value, out isPartialCompletionEnabled))
                        {
                            isPartialCompletionEnabled = false;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogError("Failed to parse partial completion for the following SettingsXML: {0}",
                                jobActivity.SettingsXml);
                throw new CPUServerException("Failed to parse partial completion option from activity SettingsXML",
                                             exception);
            }

            return isPartialCompletionEnabled;
        }

        public static SeparationProfile GetSeparationProfile(this string settings, string activityName, string jobId)
        {
            SeparationProfile sepProfile = null;
            try
            {
                using (
                    XmlReader reader = XmlReader.Create(new StringReader(settings)))
                {
                    var xml = XDocument.Load(reader);
                    // The element may sit anywhere in the tree but only once: SingleOrDefault
                    // throws on two matches, and that is wrapped like any other parse error.
                    XElement separationProfileNode = xml.Descendants("SeparationProfile").SingleOrDefault();

                    if (separationProfileNode != null)
                    {
                        Logger.LogInfo("Separation profile for activity {0} in job {1} is: {2}", activityName,
                                       jobId,
                                       separationProfileNode.ToString());
                        // The profile is logged indented above but converted from its unformatted
                        // text.
                        string separationProfileXml =
                            separationProfileNode.ToString(SaveOptions.DisableFormatting);
                        var separationProfile = new SeparationProfile();
                        // Deserializes into the core model type first, then copies that into the
                        // SDK model through ConvertFromCoreModel.
                        separationProfile.ConvertFromCoreModel(
                            XmlConverter.ConvertFromXml(
                                separationProfileXml, typeof(DalsaTix.Core.Model.Capture.Separation.SeparationProfile)) as
                            DalsaTix.Core.Model.Capture.Separation.SeparationProfile);
                        sepProfile = separationProfile;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.LogError("Failed to parse separation profile for the following SettingsXML: {0}",
                                settings);
                throw new CPUServerException("Failed to parse separation profile from activity SettingsXML",
                                             exception);
            }

            return sepProfile;
        }
    }
}
