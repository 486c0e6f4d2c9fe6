/*
 * Describes one meta field by its name, numeric type code and position as a data contract, with no
 * logic or validation.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Detais of meta filed in session
    /// </summary>
    [DataContract]
    public class MetaFieldDetails
    {
        #region Public Properties

        [DataMember]
         public string FieldName { get; set; }

        [DataMember]
        public short FieldType { get; set; }

        [DataMember]
        public short FieldPosition { get; set; }
        #endregion
    }
}
