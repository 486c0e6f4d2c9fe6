/*
 * Holds the settings of a capture form control, which are serialized through data contracts, and
 * keeps its toolbar settings filled in. Defaults come from two places. Initialize runs both in the
 * constructor and before deserialization. GetDefaultToolBarSettings lists each value of three
 * toolbar enumerations that the virtual IsToolBarCommandApplicable overloads accept. Any toolbar
 * settings that are assigned, including those read during deserialization, are merged by
 * MergeToolbarSettings onto the current or default list, so only commands already in that list
 * survive.
 */
namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;

    [DataContract]
    public class CaptureFormControl : FormControl
    {
        /// <summary>
        /// Backing field for ToolBarSettings, null until the property is first read or assigned,
        /// and null again after null is assigned, because the merge returns null for null input.
        /// </summary>
        private ToolBarSettings toolBarSettings;

        public CaptureFormControl()
        {
            this.Initialize();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the Initialize defaults are in place before
        /// the identity and control type are set.
        /// </summary>
        public CaptureFormControl(FormIdentity formIdentity, FormControlType formControlType)
            : this()
        {
            this.FormIdentity = formIdentity;
            this.ControlType = formControlType;
        }

        [DataMember]
        public bool ShowCompleteActivity { get; set; }

        [DataMember]
        public bool TakeNextActivity { get; set; }

        [DataMember]
        public AutoCompleteBehaviourType AutoCompleteBehaviour { get; set; }

        [DataMember(IsRequired = false)]
        public MappedItem DocumentVariant { get; set; }

        [DataMember(IsRequired = false)]
        public MappedItem ActivityVariant { get; set; }

        [DataMember(IsRequired = false)]
        public ToolBarSettings ToolBarSettings
        {
            // Changing this so that we always return default value. Coupling this with deserialization change  we ensure the
            // addition of a new default value
            get
            {
                // Builds the default list once and caches it, so a derived class's applicability
                // overrides decide what a fresh instance exposes.
                return this.toolBarSettings ?? (this.toolBarSettings = this.GetDefaultToolBarSettings());
            }

            // When the field is still null, the incoming flags are merged onto a fresh default
            // list, so commands missing from the stored data still appear; assigning null stores
            // null and the next read rebuilds defaults.
            set
            {
                // reset values and mark as disabled if anything was not set and does not belong to default set.
                this.toolBarSettings = MergeToolbarSettings(value, this.toolBarSettings ?? GetDefaultToolBarSettings());
            }
        }

        [DataMember(IsRequired = false)]
        public CaptureControlLayoutIdentity CaptureControlLayout { get; set; }

        [DataMember(IsRequired = false)]
        public bool LockedLayout { get; set; }

        [DataMember(IsRequired = false)]
        public bool DisableHotKeys { get; set; }

        [DataMember(IsRequired = false)]
        public CaptureViewerZoomPreference ViewerZoomPreference { get; set; }

        /// <summary>
        /// Creates one ToolBarCommand per accepted enum value, storing the value as its short
        /// command number; only the lasso snipping tool entry is created with Disabled set.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "I want this to be a method")]
        protected ToolBarSettings GetDefaultToolBarSettings()
        {
            var result = new ToolBarSettings();

            // add all applicable commands.
            foreach (var mainToolBarCommand in Enum.GetValues(typeof(CaptureMainToolBarCommand)).Cast<CaptureMainToolBarCommand>())
            {
                if (this.IsToolBarCommandApplicable(mainToolBarCommand))
                {
                    result.MainToolBarCommands.Add(new ToolBarCommand { Command = (short)mainToolBarCommand });
                }
            }

            foreach (var imageViewerToolBarCommand in Enum.GetValues(typeof(CaptureImageViewerToolBarCommand)).Cast<CaptureImageViewerToolBarCommand>())
            {
                if (this.IsToolBarCommandApplicable(imageViewerToolBarCommand))
                {
                    if (imageViewerToolBarCommand == CaptureImageViewerToolBarCommand.LassoSnippingTool)
                    {
                        result.ImageViewerToolBarCommands.Add(new ToolBarCommand { Command = (short)imageViewerToolBarCommand, Disabled = true });
                    }

                    else
                    {
                        result.ImageViewerToolBarCommands.Add(new ToolBarCommand { Command = (short)imageViewerToolBarCommand });
                    }
                }
            }

            foreach (var undockedImageViewerToolBarCommand in Enum.GetValues(typeof(CaptureUndockedImageViewerToolBarCommand)).Cast<CaptureUndockedImageViewerToolBarCommand>())
            {
                if (this.IsToolBarCommandApplicable(undockedImageViewerToolBarCommand))
                {
                    result.UndockedImageViewerToolBarCommands.Add(new ToolBarCommand { Command = (short)undockedImageViewerToolBarCommand });
                }
            }

            return result;
        }

        /// <summary>
        /// Every overload here accepts all commands; a derived control that returns false drops a
        /// command from the defaults and, through the merge, from any settings later assigned.
        /// </summary>
        protected virtual bool IsToolBarCommandApplicable(CaptureMainToolBarCommand command)
        {
            return true;
        }

        protected virtual bool IsToolBarCommandApplicable(CaptureImageViewerToolBarCommand command)
        {
            return true;
        }

        protected virtual bool IsToolBarCommandApplicable(CaptureUndockedImageViewerToolBarCommand command)
        {
            return true;
        }

        // this sets all non serialized properties with their default values.
        private void Initialize()
        {
            // These are also the values a deserialized object keeps for members absent from the
            // stream, since OnDeserializing calls this method before members are read.
            this.ShowCompleteActivity = true;
            this.DisableHotKeys = false;
            this.ViewerZoomPreference = CaptureViewerZoomPreference.LastUsedZoomValue;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this hook supplies the Initialize
        /// defaults; toolBarSettings is still null here, which makes the setter merge onto fresh
        /// defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// Matches commands by number and copies each Disabled flag from newSettings onto the
        /// command with the same number in currentSettings. It changes currentSettings in place and
        /// returns that same object. Commands that appear only in newSettings are ignored. Of the
        /// commands missing from newSettings, main commands 36, 37 and 38 and image viewer command
        /// 21 are disabled, and the others keep their flag. Returns null when newSettings is null.
        /// </summary>
        internal static ToolBarSettings MergeToolbarSettings(ToolBarSettings newSettings, ToolBarSettings currentSettings)
        {
            ToolBarSettings currentLiveSettings = null;
            if (newSettings != null)
            {
                currentLiveSettings = currentSettings;
                // ToDictionary throws if the new list repeats a command number. Example: new main
                // list {36 enabled} with current list {36, 37} leaves 36 enabled and disables 37.
                var newSettingsMainToolBarCommands = newSettings.MainToolBarCommands.ToDictionary(s => s.Command);
                foreach (var currentSetting in currentLiveSettings.MainToolBarCommands)
                {
                    ToolBarCommand newCommandSetting;
                    if (newSettingsMainToolBarCommands.TryGetValue(currentSetting.Command, out newCommandSetting))
                    {
                        currentSetting.Disabled = newCommandSetting.Disabled;
                    }
                    else
                    {
                        // 38 - UndockImageViewButton , 37 - Dock layout , 36 - Print button
                        if (currentSetting.Command == 36 || currentSetting.Command == 38 || currentSetting.Command == 37)
                        {
                            currentSetting.Disabled = true;
                        }
                    }
                }

                // Same matching for the docked image viewer list, where only command 21 is forced
                // off when absent.
                var newSettingsImageViewerToolBarCommands = newSettings.ImageViewerToolBarCommands.ToDictionary(s => s.Command);
                foreach (var currentSetting in currentLiveSettings.ImageViewerToolBarCommands)
                {
                    ToolBarCommand newCommandSetting;
                    if (newSettingsImageViewerToolBarCommands.TryGetValue(currentSetting.Command, out newCommandSetting))
                    {
                        currentSetting.Disabled = newCommandSetting.Disabled;
                    }
                    else
                    {
                        if (currentSetting.Command == 21) // 21 - Lasso snipping tool button
                        {
                            currentSetting.Disabled = true;
                        }
                    }
                }
                // Null undocked commands in the new settings leave this list unchanged.
                currentLiveSettings.UndockedImageViewerToolBarCommands = UndockedImageToolbarSettings(
                   newSettings.UndockedImageViewerToolBarCommands, currentLiveSettings.UndockedImageViewerToolBarCommands);
            }

            return currentLiveSettings;


        }

        /// <summary>
        /// Same matching as the other lists, except that every current command missing from the new
        /// list is disabled, not just chosen numbers; the current collection is updated in place
        /// and returned.
        /// </summary>
        private static ToolBarCommandCollection UndockedImageToolbarSettings(ToolBarCommandCollection newUndockedImageViewerSettings
                        , ToolBarCommandCollection currentUndockedImageViewerSettings)
        {
            ToolBarCommandCollection currentUndockedImageSettings = currentUndockedImageViewerSettings;
            // A null new list returns the current list as it is.
            if (newUndockedImageViewerSettings != null)
            {
                // A repeated command number in the new list makes ToDictionary throw here.
                var newSettingsUndockedImageViewerToolBarCommands =
                       newUndockedImageViewerSettings.ToDictionary(s => s.Command);
                foreach (var currentSetting in currentUndockedImageSettings)
                {
                    ToolBarCommand newCommandSetting;
                    if (newSettingsUndockedImageViewerToolBarCommands.TryGetValue(
                             currentSetting.Command, out newCommandSetting))
                    {
                        currentSetting.Disabled = newCommandSetting.Disabled;
                    }
                    else
                    {
                        currentSetting.Disabled = true;
                    }
                }
            }
            return currentUndockedImageSettings;
        }
    }
}
