namespace DalsaTix.Core.Model.Variables
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// This is the data model class which represents variable object.
    /// Fields defined in this class can be used to uniquely define any variable
    /// that exists in our system.
    /// </summary>
    [DataContract]
    public class VariableIdentity : IEquatable<VariableIdentity>
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public VariableIdentity()
        {
            // Strings start empty instead of null, so Equals and ToString work on a new instance
            // before any values are set.
            this.Id          = string.Empty;
            this.OwnerId     = string.Empty;
            this.DisplayName = string.Empty;
            this.Name        = string.Empty;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Id of the given variable which uniquely identifies the variable
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Version of the variable defnition
        /// </summary>
        [DataMember]
        public double Version { get; set; }

        /// <summary>
        /// Id of the owner of the variable
        /// Owner can be task, taskstepdefinition, taskroute, etc
        /// </summary>
        [DataMember]
        public string OwnerId { get; set; }

        /// <summary>
        /// Display name of the variable
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// Name of the variable. This name is used while executing expression during runtime
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        #endregion

        /// <summary>
        /// Returns the string representation of this object
        /// </summary>
        /// <returns>String format of VariableIdentity</returns>
        public override string ToString()
        {
            // Uses the invariant culture so that Version is formatted with a period as the decimal
            // separator, for example "Version:1.5", whatever the server's locale.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, Version:{2}, OwnerId:{3}, DisplayName:{4}",
                this.Id, this.Name, this.Version, this.OwnerId, this.DisplayName);
        }

        #region IEquatable<VariableIdentity> Members

        /// <summary>
        /// Checks whether the given VariableIdentity 'other' is equal to 'this'(current) or not
        /// </summary>
        /// <param name="other">Given VariableIdentity to check for equality with this object</param>
        /// <returns>Returns false if 'other' is not same as 'this',
        /// else returns true</returns>
        public bool Equals(VariableIdentity other)
        {
            // A null argument is rejected by the validator rather than answered with false, unlike
            // the usual Equals contract.
            ArgumentValidator.ValidateForNotNull("other", other);

            // skipping version check as not available always and not sure how it will be used
            if (other.Id == this.Id && other.OwnerId == this.OwnerId)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
