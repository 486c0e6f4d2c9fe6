/*
 * Plain data holder for a swim lane's name, index, pool id and height; SwimLane and Attachment
 * both use it for XML and data-contract serialization.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SwimLanes
{
    /// <summary>
    /// Defines the Swimlane Identity
    /// </summary>
    [DataContract()]
    public class SwimLaneIdentity
    {
        #region Private members
        string name;
        int index;
        string poolId;
        double height;
        #endregion

        #region Constructors
        public SwimLaneIdentity()
        {
            Initialize();
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Name
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        [DataMember]
        public string PoolId
        {
            get { return poolId; }
            set { poolId = value; }
        }

        [DataMember]
        public double Height
        {
            get { return height; }
            set { height = value; }
        }
        #endregion
        #region Public methods

        public override string ToString()
        {
            // Invariant culture fixes the number format: index 2, name Sales, pool P1 and height
            // 40.5 give "Index:2, Name:Sales, PoolId:P1, Height:40.5", and null strings format as
            // empty.
            return string.Format(CultureInfo.InvariantCulture, "Index:{0}, Name:{1}, PoolId:{2}, Height:{3}", Index, Name, PoolId, Height);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Strings start empty rather than null, so Name and PoolId are non-null until a caller
        /// assigns null; the deserialization hook reruns this because the serializer skips
        /// constructors.
        /// </summary>
        private void Initialize()
        {
            name = string.Empty;
            index = 0;
            poolId = string.Empty;
            height = 0;
        }
        #endregion

        #region Serialization/Deserialization methods
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
