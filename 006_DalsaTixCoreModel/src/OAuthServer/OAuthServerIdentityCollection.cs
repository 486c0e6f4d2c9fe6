namespace DalsaTix.Core.Model.OAuthServer
{
  using System.Runtime.Serialization;
  using Agility.Common.Validation;

  /// <summary>
  /// Represents a collection of OAuth server identities.
  /// </summary>
  [CollectionDataContract]
  public class OAuthServerIdentityCollection : BaseCollection<OAuthServerIdentity>
  {
    /// <summary>
    /// Adds the unique OAuth server.
    /// </summary>
    /// <param name="oAuthServer">The OAuth server.</param>
    public void AddUnique(OAuthServerIdentity oAuthServer)
    {
      // Throws if oAuthServer is null, since its Id is read without validation; entries with equal
      // ids, including two null ids, count as duplicates.
      if (this.Find(x => x.Id == oAuthServer.Id) == null)
      {
        this.Add( oAuthServer );
      }
    }

    /// <summary>
    /// Adds the unique range.
    /// </summary>
    /// <param name="oAuthServers">The OAuth servers.</param>
    public void AddUniqueRange( OAuthServerCollection oAuthServers )
    {
      ArgumentValidator.ValidateForNotNull( "oAuthServers", oAuthServers );
      // Adds the server's identity object itself, not a copy, so later changes to the server's
      // identity show here too.
      foreach ( OAuthServer oAuthserver in oAuthServers )
      {
        if ( this.Find( x => x.Id == oAuthserver.Identity.Id ) == null )
        {
          this.Add( oAuthserver.Identity );
        }
      }
    }

    /// <summary>
    /// Adds the unique range.
    /// </summary>
    /// <param name="oAuthServers">The OAuth servers.</param>
    public void AddUniqueRange( OAuthServerIdentityCollection oAuthServers )
    {
      ArgumentValidator.ValidateForNotNull( "oAuthServers", oAuthServers );
      // Duplicates within the incoming list are also dropped, because each add is visible to the
      // next lookup.
      foreach ( OAuthServerIdentity oAuthserver in oAuthServers )
      {
        if ( this.Find( x => x.Id == oAuthserver.Id ) == null )
        {
          this.Add( oAuthserver );
        }
      }
    }
  }
}
