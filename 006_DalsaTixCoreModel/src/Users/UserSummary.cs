/*
 * Carries a user's identity, credentials and account state as a data contract for serialization.
 * The default constructor and the pre-deserialization hook both call Initialize, so any setup
 * placed there applies to new and deserialized instances alike. The copy constructor takes its
 * values from an existing summary.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Resources;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Users
{
  /// <summary>
  /// User type.
  /// </summary>
  [DataContract]
  public class UserSummary
  {
    private ResourceIdentity resourceIdentity;
    private UserIdentityWithPassword userIdentityWithPassword;

    public UserSummary()
    {
      this.Initialize();
    }

    /// <summary>
    /// Only the two identity properties are taken from the source; the flags, counters and dates
    /// keep their default values.
    /// </summary>
    public UserSummary(UserSummary userSummary)
    {
      // The null check comes first because the following lines read members of the source.
      ArgumentValidator.ValidateForNotNull("userSummary", userSummary);
      this.ResourceIdentity = userSummary.ResourceIdentity;
      this.UserIdentityWithPassword = userSummary.UserIdentityWithPassword;
    }

    /// <summary>
    /// Gets or sets the resource identity.
    /// </summary>
    /// <value>The resource identity.</value>
    [DataMember] public ResourceIdentity ResourceIdentity
    {
      get { return this.resourceIdentity; }
      set { this.resourceIdentity = value; }
    }

    [DataMember] public UserIdentityWithPassword UserIdentityWithPassword
    {
      get { return this.userIdentityWithPassword; }
      set { this.userIdentityWithPassword = value; }
    }

    [DataMember]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Logon", Justification = "ok")]
    public bool ChangePasswordOnNextLogon { get; set; }

    [DataMember] public bool IsLockedOut { get; set; }

    [DataMember]
    public bool IsActive { get; set; }  // User is active when IsActive = true

    [DataMember]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OutDate", Justification = "Name is ok")]
    public DateTime? LockedOutDateTime { get; set; }

    [DataMember]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Logon", Justification = "Name is ok")]
    public Int16 FailedLogonAttempts { get; set; }

    [DataMember]
    public DateTime? PasscodeVerifiedDateTime { get; set; }
    private void Initialize()
    {
    }

    /// <summary>
    /// DataContractSerializer does not run constructors, so this hook calls Initialize before the
    /// data members are filled.
    /// </summary>
    [OnDeserializing]
    private void OnDeserializing(StreamingContext context)
    {
      this.Initialize();
    }
  }
}
