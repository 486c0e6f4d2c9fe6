/*
 * The root of a stored navigation menu: the top-level node collection, the string mappings and the
 * menu properties. Its constructor and its deserialization hook both create all three, so none of
 * them starts out null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.Model.Navigation
{
    /// <summary>
    /// The stored content of a navigation menu: its top nodes and the strings mapped for
    /// translation.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "treenodeentity is a proper name for us.")]
    [DataContract]
    public class treenodeentity
    {
        public treenodeentity()
        {
            this.Initialize();
        }

        [DataMember]
        public treenodecollection treenode { get; set; }

        [DataMember]
        public StringMappingEntityCollection StringMappings { get; set; }

        [DataMember]
        public menuproperties properties { get; set; }

        /// <summary>
        /// Creating the top-level collection here lets NavigationMenu hand it to its tree walks
        /// without a null check at this level.
        /// </summary>
        private void Initialize()
        {
            this.treenode = new treenodecollection();
            this.StringMappings = new StringMappingEntityCollection();
            this.properties = new menuproperties();
        }

        /// <summary>
        /// Runs before data-contract deserialization, which skips the constructor, so members
        /// absent from the data still get empty defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
