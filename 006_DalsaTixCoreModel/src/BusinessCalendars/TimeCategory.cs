/*
 * Serializable time category record with six data-member properties, built either empty or as a
 * copy of another instance through the copy constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.BusinessCalendars
{
    [DataContract]
    public class TimeCategory
    {
        #region Constructors

        public TimeCategory()
        {
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        public TimeCategory(TimeCategory timeCategory)
        {
            // The source is validated before any of its properties is read.
            ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);

            // Each of the six data members is copied one by one, so any property added later must
            // also be copied here or copies will silently drop it.
            Category = timeCategory.Category;
            DebitOrCredit = timeCategory.DebitOrCredit;
            Id = timeCategory.Id;
            Name = timeCategory.Name;
            LastModifiedDate = timeCategory.LastModifiedDate;
            LastModifiedUser = timeCategory.LastModifiedUser;
        }

        #endregion Constructors

        #region Properties
        [DataMember]
        public Int16 Category { get; set; }

        [DataMember]
        public Int16 DebitOrCredit { get; set; }

        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public String LastModifiedUser { get; set; }

        [DataMember]
        public String Name { get; set; }

        #endregion Properties
    }
}
