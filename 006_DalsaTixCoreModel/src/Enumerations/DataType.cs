namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Types of data returned.
    /// </summary>
    /// <example>
    /// This sample shows how to use the <see cref="DataType" /> enum.
    /// <code language="C#">
    /// string queuesName = "queues" ;
    /// if ( responseData.type == DataType.Target )
    /// {
    ///     queuesName = "workqueues" ;
    /// }
    /// var tempobject = ( JavaScriptObject )responseData[ queuesName ];
    /// ArrayAttribute arr = ( ArrayAttribute )tempobject [ "0" ];
    /// foreach ( var item in arr.Values )
    /// {
    ///     ObjectAttribute qObj = ( ObjectAttribute )item ;
    ///     System.Console.WriteLine( qObj [ "Name" ] + "" ) ;
    /// }
    /// </code>
    /// </example>
    [System.Runtime.Serialization.DataContract]
    public enum DataType
    {
        /// <summary>
        /// Queries for activities and returns a list of activities.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Activity,

        /// <summary>
        /// Queries for cases and returns a list of cases.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Case,

        /// <summary>
        /// Queries for jobs and returns a list of jobs.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Job,

        /// <summary>
        /// Queries for targets and the queues for the targets.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Target,

        /// <summary>
        /// Queries for the queue meta data of a target.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        WorkQueue,

        /// <summary>
        /// Queries jobs and return a list of jobs.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        JobList,

        /// <summary>
        /// Queries cases and return a list of cases.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Summary,
        // Members the repositories (017, 037, 054) name.
        [System.Runtime.Serialization.EnumMember]
        Boolean,
        [System.Runtime.Serialization.EnumMember]
        Currency,
        [System.Runtime.Serialization.EnumMember]
        Date,
        [System.Runtime.Serialization.EnumMember]
        DateTime,
        [System.Runtime.Serialization.EnumMember]
        Decimal,
        [System.Runtime.Serialization.EnumMember]
        File,
        [System.Runtime.Serialization.EnumMember]
        Integer,
        [System.Runtime.Serialization.EnumMember]
        Keyword,
        [System.Runtime.Serialization.EnumMember]
        Locale,
        [System.Runtime.Serialization.EnumMember]
        LongInteger,
        [System.Runtime.Serialization.EnumMember]
        Table,
        [System.Runtime.Serialization.EnumMember]
        Text,
        [System.Runtime.Serialization.EnumMember]
        Xml,
        [System.Runtime.Serialization.EnumMember]
        AdvancedJobs,
        [System.Runtime.Serialization.EnumMember]
        JobActivities,
        [System.Runtime.Serialization.EnumMember]
        Jobs,
    }
}
