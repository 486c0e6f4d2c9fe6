/*
 * Reads one action's XML settings into a KTT execution config. It then uses the tenant's services
 * to resolve the classification group, that group's transformation project and the project's
 * online learning data. Nothing is written to kttCfg before a group id is found, and the
 * separation flag is set before the group is fetched.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Agility.Sdk.Model.Capture;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces;
using Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ActivityExecution
{
    /// <summary>
    /// Separation and classification of a capture action.
    /// </summary>
    public class SeparationAndClassificationExecution
    {
        /// <summary>
        /// Fills the KTT configuration from the action's settings: the classification group the
        /// action names (ClassificationGroupId, ClassificationGroupVersion) with its name and
        /// category, whether KTT separates (IsKttSeparationEnabled), the group's transformation
        /// project and that project's online learning knowledge base.
        /// </summary>
        public static void LoadSeparationClassificationSettings(BaseTransformationActivityExecution activity,
            ICaptureConfigurationServiceForTenant captureConfigurationService, KTTExecutionConfig kttCfg, string xml)
        {
            if (activity == null) throw new ArgumentNullException("activity");
            if (captureConfigurationService == null) throw new ArgumentNullException("captureConfigurationService");
            if (kttCfg == null) throw new ArgumentNullException("kttCfg");

            // xml is not checked above; XElement.Parse throws on null or malformed input before
            // any setting is read.
            XElement action = XElement.Parse(xml);
            // A missing version element reads as 0. The invariant culture parses 2.5, but a text
            // such as 2,5 throws FormatException.
            var identity = new ClassificationGroupIdentity
            {
                Id = ReadText(action, "ClassificationGroupId"),
                Version = double.Parse(ReadText(action, "ClassificationGroupVersion") ?? "0", NumberStyles.Float, CultureInfo.InvariantCulture)
            };
            // An empty or missing group id stops the load here, before kttCfg is changed.
            if (string.IsNullOrEmpty(identity.Id))
            {
                throw new CPUServerException("The separation and classification settings name no classification group");
            }

            bool kttSeparation;
            // Only a text that bool.TryParse reads as true, such as True or true, enables
            // separation. A missing element or any other text leaves it off.
            kttCfg.IsKttSeparationEnabled = bool.TryParse(ReadText(action, "IsKttSeparationEnabled"), out kttSeparation) && kttSeparation;

            // The fetched group supplies only the name and category; the id and version copied
            // below are the ones read from the XML.
            ClassificationGroup group = captureConfigurationService.GetClassificationGroup(activity.Tenant, identity);
            kttCfg.ClassificationGroupId = identity.Id;
            kttCfg.ClassificationGroupVersion = identity.Version;
            kttCfg.ClassificationGroupName = group.Name;
            // Without a category, the two category fields keep whatever kttCfg already held.
            if (group.Category != null)
            {
                kttCfg.ClassificationGroupCategoryId = group.Category.Id;
                kttCfg.ClassificationGroupCategoryName = group.Category.Name;
            }

            // The classification group's id and version are used as the project id and version.
            kttCfg.TransformationProject = activity.CaptureProjectServiceManager.GetTransformationProject(identity.Id, identity.Version, activity.Tenant);
            kttCfg.DSKB = activity.GetDSKBOrEmptyFolderFromProject(activity.Repository, kttCfg.TransformationProject);
        }

        private static string ReadText(XElement action, string name)
        {
            // Matches the name without a namespace against the action element and all its
            // descendants, and takes the first in document order. The text is trimmed, so " 3 "
            // gives "3".
            XElement element = action.DescendantsAndSelf(name).FirstOrDefault();
            return element == null ? null : element.Value.Trim();
        }
    }
}
