/*
 * Serializable data contract holding only an integer Id; the parameterless constructor adds no
 * logic, so Id starts at zero until assigned.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;

namespace DalsaTix.Core.Model.BusinessCalendars
{
    [DataContract]
    public class TimeCategoryEntity
    {
        #region Constructors

        public TimeCategoryEntity()
        {
        }
        #endregion Constructors

        #region Properties

        [DataMember]
        public int Id { get; set; }

        #endregion Properties
    }
}
