/*
 * Forwards capture design calls for basic document groups to a remote service over WCF. Each
 * public method asserts unrestricted code access permissions, builds a fresh channel factory from
 * the stored binding, makes one call on a new channel, disposes the factory and reverts the
 * assertion in a finally block. The binding chosen at construction is the only state the methods
 * share.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.CaptureDesign;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;

namespace TaldeRo.Sdk;

public class CaptureDesignService
{
    /// <summary>
    /// Binding handed to the channel factory on every call; the parameterless constructor leaves it
    /// null, and that null is passed on unchanged.
    /// </summary>
    private readonly Binding binding;

    /// <summary>
    /// Both constructors call SetSecurityProtocol, so it has run before any method here creates a
    /// channel.
    /// </summary>
    public CaptureDesignService()
    {
        WcfUtilities.SetSecurityProtocol();
    }

    public CaptureDesignService(Binding binding)
    {
        WcfUtilities.SetSecurityProtocol();
        this.binding = binding;
    }

    /// <summary>
    /// The four methods share one shape. The result is declared before the try so it can be
    /// returned after the finally block has reverted the assertion.
    /// </summary>
    [SecuritySafeCritical]
    public StringCollection GetBasicDocumentGroupNames(string sessionId)
    {
        StringCollection result;
        try
        {
            // Asserting an unrestricted set stops code access security stack walks at this frame,
            // so demands made while the factory and channel are built do not depend on callers
            // further up the stack.
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDesignServiceChannelFactory(binding))
            {
                result = channelFactory.CreateChannel().GetBasicDocumentGroupNames(sessionId);
            }
        }
        finally
        {
            // Runs whether the remote call succeeds or throws, so the assertion ends as soon as
            // the call is over.
            PermissionSet.RevertAssert();
        }

        return result;
    }

    [SecuritySafeCritical]
    public BasicDocumentGroup GetBasicDocumentGroupForEditing(string sessionId, string name)
    {
        BasicDocumentGroup result;
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDesignServiceChannelFactory(binding))
            {
                result = channelFactory.CreateChannel().GetBasicDocumentGroupForEditing(sessionId, name);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }

        return result;
    }

    [SecuritySafeCritical]
    public void CancelEditing(string sessionId, BasicDocumentGroup basicDocumentGroup)
    {
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDesignServiceChannelFactory(binding))
            {
                channelFactory.CreateChannel().CancelEditing(sessionId, basicDocumentGroup);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }
    }

    [SecuritySafeCritical]
    public void SaveBasicDocumentGroup(string sessionId, BasicDocumentGroup basicDocumentGroup)
    {
        try
        {
            var permissions = new PermissionSet(PermissionState.Unrestricted);
            permissions.Assert();

            using (var channelFactory = SdkServicesCommunicator.CreateSdkCaptureDesignServiceChannelFactory(binding))
            {
                channelFactory.CreateChannel().SaveBasicDocumentGroup(sessionId, basicDocumentGroup);
            }
        }
        finally
        {
            PermissionSet.RevertAssert();
        }
    }
}
