/*
 * Serializable collection of TimeCategory items; its list behaviour comes from BaseCollection, and
 * the constructor adds nothing.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;

namespace DalsaTix.Core.Model.BusinessCalendars
{
    [CollectionDataContract]
    public class TimeCategoryCollection : BaseCollection<TimeCategory>
    {
        #region Constructors

        public TimeCategoryCollection()
        {
        }

        #endregion Constructors
    }
}
