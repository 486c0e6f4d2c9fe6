/*
 * Collection of capture project settings that always stores fresh copies, never the caller's
 * objects. A setting's key is configurable item, item type, property and index together;
 * AddOrUpdate keeps one entry per key, while AddUniqueData appends without checking the key.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;


using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Represents a collection of capture project settings.
	/// </summary>
	[CollectionDataContract]
	public class CaptureProjectSettingCollection : BaseCollection<CaptureProjectSetting>
	{
        /// <summary>
        /// Adds a copy of the setting to the collection
        /// </summary>
        public void AddUniqueData(CaptureProjectSetting captureProjectSetting)
        {
            // A null setting is skipped silently here, whereas AddOrUpdate validates its argument.
            if (captureProjectSetting != null)
            {
                CaptureProjectSetting setting = new CaptureProjectSetting();
                setting.ConfigurableItem = captureProjectSetting.ConfigurableItem;
                setting.ItemType = captureProjectSetting.ItemType;
                setting.Property = captureProjectSetting.Property;
                setting.Value = captureProjectSetting.Value;
                setting.Index = captureProjectSetting.Index;
                
                Add(setting);
            }
        }

        /// <summary>
        /// Adds or updates the setting by provided item details
        /// </summary>
        /// <param name="setting">CaptureProjectSetting object</param>
        public void AddOrUpdate(CaptureProjectSetting setting)
        {
			ArgumentValidator.ValidateForNotNull("setting", setting);

			// Only the first matching entry is updated, and only its Value; duplicates added
			// through AddUniqueData after it keep their old values.
			var projectSetting = this.FirstOrDefault(x => x.ConfigurableItem == setting.ConfigurableItem &&
                x.ItemType == setting.ItemType && x.Property == setting.Property && x.Index == setting.Index);
            if (projectSetting != null)
            {
                projectSetting.Value = setting.Value;
                return;
            }

            projectSetting = new CaptureProjectSetting
            {
                ConfigurableItem = setting.ConfigurableItem,
                ItemType = setting.ItemType,
                Property = setting.Property,
                Value = setting.Value,
                Index = setting.Index
            };

            Add(projectSetting);
        }
    }
}
