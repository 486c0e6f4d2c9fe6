using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

using DalsaTix.Common.Utilities;

namespace Agility.Sdk.Model.Factories
{
  /// <summary>
  /// Factory class for creating service channels and disposing their underlying channel factories.
  /// </summary>
  /// <typeparam name="TChannel">The type of the service channel to be created.</typeparam>
  public class SdkServiceChannelFactory<TChannel> : IDisposable where TChannel : class
  {
    #region Fields
    /// <summary>
    /// Stays null when no remote address is given; CreateChannel then falls back to the dependency
    /// injector.
    /// </summary>
    private ChannelFactory<TChannel> channelFactory;
    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="SdkServiceChannelFactory`1" /> class.
    /// </summary>
    /// <param name="endpointConfigurationName">The endpoint configuration file name.</param>
    /// <param name="remoteAddress">The endpoint address.</param>
    public SdkServiceChannelFactory(string endpointConfigurationName, EndpointAddress remoteAddress)
      : this(endpointConfigurationName, remoteAddress, (Binding)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SdkServiceChannelFactory`1" /> class.
    /// </summary>
    /// <param name="endpointConfigurationName">The endpoint configuration file name.</param>
    /// <param name="remoteAddress">The endpoint address.</param>
    /// <param name="binding">The service endpoint binding.</param>
    public SdkServiceChannelFactory(string endpointConfigurationName, EndpointAddress remoteAddress, Binding binding)
      : this(endpointConfigurationName, remoteAddress, binding, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SdkServiceChannelFactory`1" /> class.
    /// </summary>
    /// <param name="endpointConfigurationName">The endpoint configuration file name.</param>
    /// <param name="remoteAddress">The endpoint address.</param>
    /// <param name="binding">The service endpoint binding.</param>
    /// <param name="endpointBehavior">The endpoint behavior instance.</param>
    public SdkServiceChannelFactory(string endpointConfigurationName, EndpointAddress remoteAddress, Binding binding, IEndpointBehavior endpointBehavior)
    {

      // create channel factory
      if (remoteAddress != null)
      {
        // An explicit binding wins; otherwise the binding comes from the named endpoint
        // configuration entry.
        if (binding != null)
          this.channelFactory = new ChannelFactory<TChannel>(binding, remoteAddress);
        else
          this.channelFactory = new ChannelFactory<TChannel>(endpointConfigurationName, remoteAddress);

        // add endpoint behavior
        if (endpointBehavior != null)
          this.channelFactory.Endpoint.Behaviors.Add(endpointBehavior);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SdkServiceChannelFactory`1" /> class.
    /// </summary>
    /// <param name="basicHttpBinding">The basic http binding to be use for the service channel created by the channel factory.</param>
    /// <param name="remoteAddress">The endpoint address.</param>
    public SdkServiceChannelFactory(BasicHttpBinding basicHttpBinding, EndpointAddress remoteAddress)
      : this(string.Empty, remoteAddress, basicHttpBinding)
    {
    }
    #endregion

    #region Methods
    /// <summary>
    /// Creates a service channel of the specified type.
    /// </summary>
    /// <returns>An instance of the specified channel type.</returns>
    public TChannel CreateChannel()
    {
      // For a class constraint this is null, which the check below turns into an exception when
      // nothing resolves.
      TChannel sdkServiceChannel = default(TChannel);

      // create service interface wrapper
      if (this.channelFactory != null)
      {
        // check whether client credentials have been provided
        if (this.ClientCredentials != null)
        {
          // remove existing credentials from endpoint behaviors
          ClientCredentials clientCredentialsBehavior = this.channelFactory.Endpoint.Behaviors.Find<ClientCredentials>();
          // An endpoint holds at most one ClientCredentials behavior, so the existing one must go
          // before the assigned credentials are added; this runs on every call, so later
          // credential changes take effect for later channels.
          if (clientCredentialsBehavior != null)
            this.channelFactory.Endpoint.Behaviors.Remove(clientCredentialsBehavior);

          // update endpoint behavior with specified credentials
          this.channelFactory.Endpoint.Behaviors.Add(this.ClientCredentials);
        }

        // Credentials must be in the behaviors before this call, since the factory opens using the
        // behaviors present at that point.
        sdkServiceChannel = this.channelFactory.CreateChannel();

      }
      else
        sdkServiceChannel = (TChannel)DependencyInjector.ResolveType(typeof(TChannel));

      // A null channel from either path is reported as an InvalidCastException rather than
      // returned.
      if (sdkServiceChannel == null)
        throw new InvalidCastException();

      return sdkServiceChannel;
    }

    /// <summary>
    /// Releases the resources held by this instance of the <see cref="SdkServiceChannelFactory`1" /> class.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
    public void Dispose()
    {
      this.Dispose(true);

      // No finalizer is shown; suppressing keeps the standard dispose pattern valid for derived
      // types that add one.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases the managed resources held by this instance of the <see cref="SdkServiceChannelFactory`1" /> class.
    /// </summary>
    /// <param name="disposing">
    /// True to release managed resources as well as unmanaged resources, False to the Dispose method. 
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Close can throw if the factory is faulted; the field is never cleared, so a second
        // Dispose calls Close again.
        if (this.channelFactory != null)
          this.channelFactory.Close();
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the client credentails for the factory.
    /// </summary>
    public ClientCredentials ClientCredentials
    {
      // Null means the endpoint keeps whatever credentials its configuration or behavior supplied.
      get;
      set;
    }
    #endregion
  }
}
