/*
 * Pairs a runtime field identity with a collection of field system properties for both
 * DataContractSerializer and protobuf-net, where ProtoMember numbers 1 and 2 tag the two members.
 * Only the parameterless constructor and the deserializing callback run Initialize. The other two
 * constructors store what they are given, so PropertyCollection is null when no collection is
 * passed.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    [ProtoContract]
    public class FieldProperties
    {
        #region Constructor
        public FieldProperties()
        {
            Initialize();
        }

        public FieldProperties(RuntimeFieldIdentity fieldIdentity, FieldSystemPropertyCollection properties)
        {
            Identity = fieldIdentity;
            PropertyCollection = properties;
        }

        /// <summary>
        /// Builds a new identity from the field id and table position. For example,
        /// FieldProperties("F") gives TableRow -1, TableColumn -1 and a null PropertyCollection. It
        /// does not set Identity.Name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "As required.")]
        public FieldProperties(string fieldId, int row = -1, int col = -1, FieldSystemPropertyCollection properties = null)
        {
            Identity = new RuntimeFieldIdentity();
            Identity.Id = fieldId;
            Identity.TableRow = row;
            Identity.TableColumn = col;
            PropertyCollection = properties;
        }
        #endregion

        #region Data Members

        [DataMember]
        [ProtoMember(1)]
        public RuntimeFieldIdentity Identity { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public FieldSystemPropertyCollection PropertyCollection { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Reads straight from Identity, so it throws when the two-argument constructor was given a
        /// null identity.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "As Required")]
        public string GetId()
        {
            return Identity.Id;
        }

        public override string ToString()
        {
            return string.Empty;
        }
        #endregion
        #region Private Functions
        /// <summary>
        ///     Initializes class to meet the initial default state.
        /// </summary>
        private void Initialize()
        {
            Identity = new RuntimeFieldIdentity();
            Identity.Id = string.Empty;
            Identity.Name = string.Empty;
            PropertyCollection = new FieldSystemPropertyCollection();
        }
        #endregion

        #region On Desrializing
        /// <summary>
        ///     Handle operations about to be excuted during the deserializing.
        /// </summary>
        /// <param name="context">The <seealso cref="StreamingContext" /> details to be used.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
