/*
 * Holds which database a request targets as one connection-type value, exposed both as that value
 * and as a Boolean live/archive switch.
 */
#region Header

#endregion

#region Using directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model
{
    [DataContract]
    public class DBFilter
    {
        /// <summary>
        /// Defaults to Live, so a newly constructed filter reports UseLiveDB as true.
        /// </summary>
        private Enumerations.DatabaseConnectionType databaseConnectionType = Enumerations.DatabaseConnectionType.Live;

        /// <summary>
        /// backward compatibility
        /// </summary>
        [DataMember]
        public bool UseLiveDB
        {
            get
            {
                // Tests for the Live flag rather than equality, so any combination that includes
                // Live still reads as true.
                return databaseConnectionType.HasFlag(Enumerations.DatabaseConnectionType.Live);
            }
            set
            {
                // Setting replaces the whole value, so false gives Archive alone, true gives Live
                // alone, and any other flags are dropped. Both properties write the same field, so
                // whichever is assigned last wins.
                if (value)
                {
                    databaseConnectionType = Enumerations.DatabaseConnectionType.Live;
                }
                else
                {
                    databaseConnectionType = Enumerations.DatabaseConnectionType.Archive;
                }
            }
        }

        [DataMember]
        public Enumerations.DatabaseConnectionType DatabaseConnectionType
        {
            get
            {
                return databaseConnectionType;
            }
            set
            {
                databaseConnectionType = value;
            }
        }
    }
}
