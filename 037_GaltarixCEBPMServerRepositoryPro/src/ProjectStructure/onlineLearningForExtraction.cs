/*
 * Reads and changes the extraction online-learning settings held as attributes of the
 * <skbsettings> child of a <project> element. Online learning counts as enabled only when the
 * enabled flag is "1" and the on-spe attribute does not switch it off. The enabled property and
 * the Disable/Enable methods therefore work on two separate attributes. The maximum new-sample
 * count is clamped on write, and its default is written the first time it is read without a usable
 * value.
 */
using System.Xml.Linq;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
    public class OnlineLearningForExtraction
    {
        /// <summary>
        /// Written by the getter when maxcount is missing, and lies inside the clamp range set by
        /// the two limits below.
        /// </summary>
        internal const short DefaultMaxNewSamples = 2000;
        private const short MinimumMaxNewSamples = 100;
        private const short MaximumMaxNewSamples = 20000;

        private static readonly Logger Log = Logger.GetTransConfLogger();

        private readonly XElement _extractionOnlineLearningSettingsElement;

        public OnlineLearningForExtraction(XElement projectElement)
        {
            // Both a missing or wrongly named project element and a project without <skbsettings>
            // are rejected, but only the first case is logged.
            if (projectElement == null || projectElement.Name != "project")
            {
                Log.LogWarning("OnlineLearningForExtraction: The <project> node must exist in a valid KTT project xml.");
                throw new InvalidProjectXmlException("The <project> node must exist in a valid KTT project xml.");
            }

            _extractionOnlineLearningSettingsElement = projectElement.Element("skbsettings");

            if (_extractionOnlineLearningSettingsElement == null)
            {
                throw new InvalidProjectXmlException("The <skbsettings> node must exist in a valid KTT project xml.");
            }
        }

        public bool IsOnlineLearningEnabled
        {
            get
            {
                XAttribute attrEnabled = _extractionOnlineLearningSettingsElement.Attribute("enabled");
                var enabled = attrEnabled != null && attrEnabled.Value == "1";
                XAttribute attrOnSpe = _extractionOnlineLearningSettingsElement.Attribute("on-spe");
                // A missing on-spe counts as on, and only on-spe="0" vetoes. Example: enabled="1"
                // with on-spe="0" reads false.
                var onSpe = attrOnSpe == null || attrOnSpe.Value != "0";
                return enabled && onSpe;
            }
            set
            {
                Log.LogInfo("OnlineLearningForExtraction::IsOnlineLearningEnabled: Online learning is set to " + (value ? "enabled" : "disabled") + ".");

                _extractionOnlineLearningSettingsElement.SetAttributeValue("enabled", value ? "1" : "0");
                // Removing on-spe means that setting true also clears an earlier
                // DisableExtractionOnlineLearning, so the property then reports exactly the value
                // written.
                _extractionOnlineLearningSettingsElement.SetAttributeValue("on-spe", null);
            }
        }

        public bool IsAutomaticOnlineLearningEnabled
        {
            get
            {
                XAttribute attrAutomatic = _extractionOnlineLearningSettingsElement.Attribute("auto");
                // Only "1" counts as enabled; a missing attribute reads false.
                return (attrAutomatic != null) && (attrAutomatic.Value == "1");
            }
            set
            {
                Log.LogInfo("OnlineLearningForExtraction::IsAutomaticOnlineLearningEnabled: Automatic online learning is set to " + (value ? "enabled" : "disabled") + ".");

                _extractionOnlineLearningSettingsElement.SetAttributeValue("auto", value ? "1" : "0");
            }
        }

        public short MaxNewSampleCount
        {
            get
            {
                XAttribute attrMaxCount = _extractionOnlineLearningSettingsElement.Attribute("maxcount");
                short result;
                // Text that is not a short, such as "abc" or "40000" (beyond the range of short),
                // fails parsing and triggers the default write below. A parsed value is returned
                // without clamping, so a stored "50" reads as 50.
                if ((attrMaxCount != null) && short.TryParse(attrMaxCount.Value, out result))
                {
                    return result;
                }

                // Set the attribute if not set yet (OCRE-7339)
                MaxNewSampleCount = DefaultMaxNewSamples;
                return DefaultMaxNewSamples;
            }
            set
            {
                short newValue = value;
                // Values are clamped to 100..20000: 50 is stored as 100, 25000 as 20000, and 1500
                // is kept unchanged.
                if (newValue > MaximumMaxNewSamples)
                {
                    newValue = MaximumMaxNewSamples;
                }
                else if (newValue < MinimumMaxNewSamples)
                {
                    newValue = MinimumMaxNewSamples;
                }
                Log.LogInfo(string.Format("OnlineLearningForExtraction::MaxNewSampleCount: Maximum samples are set to {0}.", newValue));
                _extractionOnlineLearningSettingsElement.SetAttributeValue("maxcount", newValue);
            }
        }

        public void DisableExtractionOnlineLearning()
        {
            // Only on-spe changes and enabled keeps its value, so EnableExtractionOnlineLearning
            // restores the earlier state.
            _extractionOnlineLearningSettingsElement.SetAttributeValue("on-spe", "0");
        }

        public void EnableExtractionOnlineLearning()
        {
            _extractionOnlineLearningSettingsElement.SetAttributeValue("on-spe", null);
        }
    }
}
