/*
 * Serializable model of a form control that shows one entity instance. It holds the entity
 * definition reference and name, mapped session and instance ids, font and border, and flags for
 * read-only state, visibility and add, delete and update permissions. All three creation paths
 * leave EntityDefinitionID and SessionId non-null; EntityInstanceId starts null.
 */
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class EntityInstanceControl : FormControl
    {
        #region constructors
        public EntityInstanceControl()
        {
            Initialize();
        }

        public EntityInstanceControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.EntityInstance)
        {
            // These two allocations repeat what Initialize does, because this constructor does not
            // call it.
            this.EntityDefinitionID = new EntityRef();
            this.SessionId = new MappedItem();
        }
        #endregion

        #region public properties

        [DataMember()]
        public MappedItem SessionId { get; set; }

        [DataMember()]
        public EntityRef EntityDefinitionID { get; set; }

        [DataMember()]
        public string EntityDefinitionName { get; set; }

        [DataMember()]
        public MappedItem EntityInstanceId { get; set; }

        [DataMember()]
        public FontFamily FontFamily { get; set; }

        [DataMember()]
        public float FontSize { get; set; }

        [DataMember()]
        public BorderStyle Border { get; set; }

        [DataMember()]
        public bool ReadOnlyInstance { get; set; }

        [DataMember()]
        public bool ReadOnlyFields { get; set; }

        [DataMember()]
        public bool Visible { get; set; }

        [DataMember()]
        public bool AllowAdd { get; set; }

        [DataMember()]
        public bool AllowDelete { get; set; }

        [DataMember()]
        public bool AllowUpdate { get; set; }

        #endregion

        #region methods
        #region deserialization
        /// <summary>
        /// Deserialization also reaches this method, through OnDeserializing before member values
        /// are assigned. Members present in the stream replace these objects, and absent ones keep
        /// them.
        /// </summary>
        private void Initialize()
        {
            this.EntityDefinitionID = new EntityRef();
            this.SessionId = new MappedItem();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
        #endregion
    }
}
