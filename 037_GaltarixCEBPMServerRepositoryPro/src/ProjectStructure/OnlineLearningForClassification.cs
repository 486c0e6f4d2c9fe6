/*
 * Reads and writes the classification online learning settings of a project XML document. The
 * constructor requires the project element and creates a clsolsettings element right after
 * clssettings if none exists. It also requires skbsettings. Enabled combines the
 * per-classification switch on clsolsettings with the general enabled flag on skbsettings. The
 * sample limit lives on clsolsettings and is stored only when it differs from the default.
 */
using System.Xml.Linq;
using DalsaTix.Common.ErrorHandling;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager.ProjectStructure
{
   public class OnlineLearningForClassification
   {
      private static readonly Logger Log = Logger.GetTransConfLogger();
      public const bool EnabledDefault = true;
      public const short MaxSampleCountDefault = 2000;

      private readonly XElement _generalOnlineLearningSettingsElement;
      private readonly XElement _classificationOnlineLearningSettingsElement;

      public OnlineLearningForClassification(XElement projectElement)
      {
          if (projectElement == null || projectElement.Name != "project")
          {
              Log.LogWarning("OnlineLearningForClassification: The <project> node must exist in a valid KTT project xml.");
              throw new InvalidProjectXmlException("The <project> node must exist in a valid KTT project xml.");
          }

          // Creating the element when it is absent lets the later setters write to it directly.
          // Note that this insert modifies the caller's document.
          _classificationOnlineLearningSettingsElement = projectElement.Element("clsolsettings");
          if (_classificationOnlineLearningSettingsElement == null)
          {
            var setting = new XElement("clsolsettings");            
            var element = projectElement.Element("clssettings");
            element.AddAfterSelf(setting);
            _classificationOnlineLearningSettingsElement = setting;
          }

          _generalOnlineLearningSettingsElement = projectElement.Element("skbsettings");
         if (_generalOnlineLearningSettingsElement == null)
         {
            throw new InvalidProjectXmlException("The <skbsettings> node must exist in a valid KTT project xml.");
         }
      }

      public bool Enabled
      {
         get
         {
            if (_classificationOnlineLearningSettingsElement == null)
               return false;

            var onClassificationAttribute = _classificationOnlineLearningSettingsElement.Attribute("on-classification");
            // A missing on-classification attribute counts as on, so only an explicit "0" turns
            // classification learning off. The general flag, by contrast, must be exactly "1".
            var onClassification = onClassificationAttribute == null || onClassificationAttribute.Value != "0";

            var enabledAttribute = _generalOnlineLearningSettingsElement.Attribute("enabled");
            var enabled = enabledAttribute != null && enabledAttribute.Value == "1";

            return onClassification && enabled;
         }

         internal set
         {
            // Removing the attribute resets the per-classification switch to its default of on.
            // After this setter, Enabled therefore follows only the general flag.
            _classificationOnlineLearningSettingsElement.SetAttributeValue("on-classification", null);
            _generalOnlineLearningSettingsElement.SetAttributeValue("enabled", value ? "1" : "0");
         }
      }

      public short MaximumSampleCount
      {
         get
         {
            if (_classificationOnlineLearningSettingsElement == null)
               return MaxSampleCountDefault;

            var attribute = _classificationOnlineLearningSettingsElement.Attribute("clsmaxcount");
            if (attribute != null && short.TryParse(attribute.Value, out var result))
               return result;

            return MaxSampleCountDefault;
         }

         set
         {
            // The default is stored by removing the attribute, which the getter reads back as
            // 2000. A stored value that does not parse as a short also reads back as 2000.
            if (value == MaxSampleCountDefault)
               _classificationOnlineLearningSettingsElement.SetAttributeValue("clsmaxcount", null);
            else
               _classificationOnlineLearningSettingsElement.SetAttributeValue("clsmaxcount", value);
         }
      }

      public void DisableClassificationOnlineLearning()
      {
         _classificationOnlineLearningSettingsElement.SetAttributeValue("on-classification", "0");
      }

      public void EnableClassificationOnlineLearning()
      {
         _classificationOnlineLearningSettingsElement.SetAttributeValue("on-classification", null);
      }
   }
}
