/*
 * Defines the data-contract shape of a navigation menu tree. Each treenode holds one menu entry's
 * display and target settings, a useraccess list, parameter mappings and a nodes collection of
 * children, so the menu is a tree of treenodes. NavigationMenu walks this tree recursively to
 * collect translatable names and to find global variable mappings. useraccess pairs a group list
 * with a defaultallowall flag.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Navigation
{
    /// <summary>
    /// A node of a navigation menu: what it shows and opens, who may see it and its child nodes.
    /// The lower-case member names form the stored XML.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "treenode is a proper name for us.")]
    [DataContract]
    public class treenode
    {
        /// <summary>
        /// NavigationMenu.PopulateStringMappings uses the node id as the string id and control id
        /// for the node's name. A node with an empty id or name is left out of the translatable
        /// strings.
        /// </summary>
        [DataMember]
        public string id { get; set; }

        [DataMember]
        public string name { get; set; }

        [DataMember]
        public WindowType target { get; set; }

        [DataMember]
        public LoadType loadtype { get; set; }

        [DataMember]
        public bool ismodal { get; set; }

        [DataMember]
        public bool refreshcontent { get; set; }

        [DataMember]
        public string redirect { get; set; }

        [DataMember]
        public bool sectionbreak { get; set; }

        [DataMember]
        public string image { get; set; }

        [DataMember]
        public bool LoadImageFromStore { get; set; }

        [DataMember]
        public string formid { get; set; }

        [DataMember]
        public string solutionform { get; set; }

        [DataMember]
        public string externalform { get; set; }

        [DataMember]
        public string accesskey { get; set; }

        [DataMember]
        public int width { get; set; }

        [DataMember]
        public int height { get; set; }

        [DataMember]
        public useraccess accesslist { get; set; }

        [DataMember]
        public NavigationMenuIdentity parent { get; set; }

        /// <summary>
        /// NavigationMenu.IsGlobalVariableInUse searches these mappings for a global variable name,
        /// and skips a null collection.
        /// </summary>
        [DataMember]
        public ParamMappingCollection mappings { get; set; }

        [DataMember]
        public InsightIdentity InsightIdentity { get; set; }

        /// <summary>
        /// Child nodes, which NavigationMenu visits after their parent. A null value ends the
        /// recursion for that branch.
        /// </summary>
        [DataMember]
        public treenodecollection nodes { get; set; }
    }

    /// <summary>
    /// The resources (users and groups) a navigation node is shown to.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "useraccess is a proper name for us.")]
    [DataContract]
    public class useraccess
    {
        [DataMember]
        public ResourceIdentityCollection group { get; set; }

        [DataMember]
        public bool defaultallowall { get; set; }
    }
}
