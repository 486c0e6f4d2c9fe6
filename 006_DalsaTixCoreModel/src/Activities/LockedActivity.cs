using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Agility.Common;

using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;

using DalsaTix.Integration.Common;
using DalsaTix.Common;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    ///   For holding activity information
    /// </summary>
    [DataContractAttribute(IsReference = true, Namespace=Constants.TaldeRoNamespace)]
    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    public class LockedActivity : IComparable<LockedActivity>
    {
        /// <summary>
        /// Defaults come from Initialize, not only from these declarations, because deserialization
        /// skips field initializers.
        /// </summary>
        private JobActivityIdentity jobActivityIdentity;
        private ActivityType activityType = ActivityType.None;
        private bool automatic;
        private short poolId;
        private short priority;
        private DateTime? dueDate;
        /// <summary>
        /// Left at the enum default unless set; CompareTo reads this instance's value only, so a
        /// sort is consistent only when every item carries the same OrderBy.
        /// </summary>
        private LockActivitiesOrder orderBy;

        /// <summary>
        /// Constructor
        /// </summary>
        public LockedActivity()
        {
            Initialize();
        }

        /// <summary>
        ///   Gets or sets the activity identity.
        /// </summary>
        /// <value>The activity identity.</value>
        [DataMember]
        public JobActivityIdentity JobActivityIdentity
        {
            get
            {
                return jobActivityIdentity;
            }

            set
            {
                jobActivityIdentity = value;
            }
        }

        /// <summary>
        /// The activity type
        /// </summary>
        [DataMember]
        public ActivityType ActivityType 
        {
            get
            {
                return activityType;
            }
            set
            {
                activityType = value;
            }
        }

        /// <summary>
        ///    Is the activity automatic.
        /// </summary>
        [DataMember]
        public bool Automatic
        {
            get
            {
                return this.automatic;
            }
            set
            {
                this.automatic = value;
            }
        }

        /// <summary>
        /// Gets or sets the PoolID to which the activity belongs
        /// </summary>
        /// <value>The PoolId.</value>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public short PoolId
        {
            get
            {
                return poolId;
            }
            set
            {
                poolId = value;
            }
        }

        /// <summary>
        ///   Gets or sets  the priority.
        /// </summary>
        /// <value>The priority.</value>
        [DataMember]
        public short Priority
        {
            get
            {
                return priority;
            }
            set
            {
                priority = value;
            }
        }

        /// <summary>
        /// Stores the order by of the activity
        /// </summary>
        [DataMember]
        public LockActivitiesOrder OrderBy
        {
            get { return orderBy; }
            set { orderBy = value; }
        }

        /// <summary>
        ///   Gets or sets  the duedate.
        /// </summary>
        /// <value>The duedate.</value>
        [DataMember]
        public DateTime? DueDate
        {
            get
            {
                return dueDate;
            }
            set
            {
                dueDate = value;
            }
        }

        /// <summary>
        /// Gets or sets  the locked date time of the activity
        /// </summary>
        [DataMember]
        public DateTime? LockedDateTime { get; set; }

        /// <summary>
        /// Gets or sets  the Pending date time of the activity
        /// </summary>
        [DataMember]
        public DateTime? PendingDateTime { get; set; }
        #region IComparable<LockedActivity> Members

        /// <summary>
        /// Implementation of <see cref="IComparable{T}"/> so that collections can be sorted according to the
        /// <see cref="OrderBy"/> clause specified for the collection.
        /// </summary>
        /// <param name="other">Object being compared to this.</param>
        /// <returns>A value less than 0 - this is less than the other, 0 - this equals the other, or greater than 0 - this is greater than the other.</returns>
        public int CompareTo(LockedActivity other)
        {
            // Throws on null rather than sorting null items first.
            ArgumentValidator.ValidateForNotNull("other", other);

            int thisIsParent = 0;

            // Any OrderBy value not listed leaves the result 0, so every item compares equal and
            // the sort keeps no defined order.
            switch (orderBy)
            {
                case LockActivitiesOrder.ByPriority:
                // The EmbProcDes variants sort exactly like their base order here.
                case LockActivitiesOrder.ByPriorityEmbProcDes:
                    // Lower priority numbers sort first, for example 1 before 5.
                    thisIsParent = this.Priority.CompareTo(other.Priority);
                    break;
                case LockActivitiesOrder.ByDueDate:
                case LockActivitiesOrder.ByDueDateEmbProcDes:
                    // An item without a due date sorts before every item that has one, so the
                    // order stays total when nulls are present.
                    thisIsParent = Nullable.Compare(this.DueDate, other.DueDate);

                    break;
                case LockActivitiesOrder.ByPriorityThenDueDate:
                case LockActivitiesOrder.ByPriorityThenDueDateEmbProcDes:
                    // Priority decides first, and due date only breaks ties.
                    thisIsParent = this.Priority.CompareTo(other.Priority);
                    
                    // Equal priorities fall through to due date, for example two items with
                    // priority 3 due on the 2nd and the 5th sort in date order.
                    if (thisIsParent == 0)
                    {
                        thisIsParent = Nullable.Compare(this.DueDate, other.DueDate);
                    }
                    break;
                case LockActivitiesOrder.ByDueDateThenPriority:
                case LockActivitiesOrder.ByDueDateThenPriorityEmbProcDes:
                    // An item without a due date sorts before every item that has one.
                    thisIsParent = Nullable.Compare(this.DueDate, other.DueDate);

                    // Reached for equal due dates, or when both dates are missing.
                    if ( thisIsParent == 0 )
                    {
                        thisIsParent = Priority.CompareTo( other.Priority );
                    }
                    break;
            }
            return thisIsParent;
        }
        #endregion

        /// <summary>
        /// PoolId stays 0 unless set, and OrderBy, Priority and DueDate keep their type defaults.
        /// </summary>
        private void Initialize()
        {
            jobActivityIdentity = new JobActivityIdentity();
            activityType = ActivityType.None;
            automatic = false;
            poolId = 0;
        }

        /// <summary>
        /// Restores the Initialize defaults before members are read, since the constructor is not
        /// called on deserialization.
        /// </summary>
        [OnDeserializing] 
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
