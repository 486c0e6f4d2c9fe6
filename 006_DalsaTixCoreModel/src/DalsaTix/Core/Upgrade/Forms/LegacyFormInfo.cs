using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Upgrades.Forms;

namespace DalsaTix.Core.Upgrade.Forms
{
    /// <summary>
    /// Adds solution, folder, language and menu data to the form information used when upgrading
    /// legacy forms.
    /// </summary>
    [DataContract]
    public class LegacyFormInfo : FormInfo
    {
        /// <summary>
        /// Gets/Sets the Solution Name under which the Form belongs
        /// </summary>
        [DataMember]
        public string SolutionName { get; set; }
        /// <summary>
        /// Gets/Sets the Folder Collection of the Form
        /// </summary>
        [DataMember]
        public FolderCollection FolderCollection { get; set; }

        /// <summary>
        /// Gets/Sets HasLanguages to check whether the Form is language supported or not
        /// </summary>
        [DataMember]
        public bool HasLanguages { get; set; }

        /// <summary>
        /// Gets/Sets the Solution Language Collection of the Form
        /// </summary>
        [DataMember]
        public SolutionLanguageCollection SolutionLanguages { get; set; }

        /// <summary>
        /// Gets/Sets the position of the form when it is displayed in Forms Runtime Form Menu 
        /// </summary>
        [DataMember]
        public short MenuPosition { get; set; }

        /// <summary>
        /// Gets/Sets the Form display text when it is displayed in Forms Runtime Form Menu 
        /// </summary>
        [DataMember]
        public string MenuText { get; set; }

        /// <summary>
        /// Gets/Sets the FormWithFolder collection, this a new addition to support Forum Folders
        /// </summary>
        [DataMember]
        public FormWithFolderCollection FormWithFolderCollection { get; set; } 
    }
}
