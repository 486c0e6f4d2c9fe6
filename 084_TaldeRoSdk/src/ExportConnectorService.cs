/*
 * Forwards export connector operations to a remote WCF service, one remote call per method. Every
 * public method follows the same sequence: assert unrestricted code-access permission, build a
 * fresh channel factory from the stored binding through SdkServicesCommunicator, open a channel
 * and make one call, dispose the factory, then revert the assert in a finally block. The binding
 * chosen at construction is the only state the methods share, and both constructors run
 * WcfUtilities.SetSecurityProtocol before any call can be made. ExecuteExportConnector through
 * ExecuteExportConnector6 each pass the previous variant's arguments plus a few more, while
 * ExecuteExportConnector7 takes one input object instead.
 */
namespace TaldeRo.Sdk
{
using System;
using System.Security;
using System.Security.Permissions;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Model = Agility.Sdk.Model;
using DalsaTix.Common.Utilities;

public class ExportConnectorService
{
	/// <summary>
	/// Left null by the parameterless constructor and set once by the other one. It is handed
	/// unchanged to CreateSdkExportConnectorServiceChannelFactory on every call and is never
	/// checked here.
	/// </summary>
	private Binding binding;

	public ExportConnectorService()
	{
		// Runs during construction, so every channel this instance later opens is created after
		// the security protocol setting has been applied.
		WcfUtilities.SetSecurityProtocol();
	}

	public ExportConnectorService(Binding binding)
	{
		// Same setup as the parameterless constructor. It runs before the binding is stored, and
		// both constructors must keep it.
		WcfUtilities.SetSecurityProtocol();
		this.binding = binding;
	}

	/// <summary>
	/// SecuritySafeCritical lets transparent callers invoke this method even though it performs the
	/// critical permission Assert below.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorResult ExecuteExportConnector(string sessionId, string documentId, string folderId, Model::Processes.ProcessIdentity processIdentity)
	{
		try
		{
			// Asserting an unrestricted set stops stack walks at this frame. Permission demands
			// raised while the factory and channel are built or used therefore do not reach
			// partially trusted callers. Only one assert can be active per frame, so it must be
			// reverted before this frame asserts again.
			new PermissionSet(PermissionState.Unrestricted).Assert();
			// A new factory is created and disposed for each call, so no channel or factory
			// outlives the method. Repeated calls pay the setup cost each time.
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				// On return the value is captured first, then the using block disposes the
				// factory, then the finally reverts the assert. A remote fault follows the same
				// unwinding before it propagates.
				return channelFactory.CreateChannel().ExecuteExportConnector(sessionId, documentId, folderId, processIdentity);
			}
		}
		finally
		{
			// Runs on both success and exception, so the unrestricted assert never stays active
			// beyond the remote call.
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Same as ExecuteExportConnector, with a job activity identity added as the last argument.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorResult ExecuteExportConnector2(string sessionId, string documentId, string folderId, Model::Processes.ProcessIdentity processIdentity, Model::Activities.JobActivityIdentity jobActivityIdentity)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().ExecuteExportConnector2(sessionId, documentId, folderId, processIdentity, jobActivityIdentity);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Adds a flag and an Int16 page rendition number to the ExecuteExportConnector2 arguments.
	/// Both are forwarded without range checks.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorResult ExecuteExportConnector3(string sessionId, string documentId, string folderId, Model::Processes.ProcessIdentity processIdentity, Model::Activities.JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, Int16 pageRenditionNumber)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().ExecuteExportConnector3(sessionId, documentId, folderId, processIdentity, jobActivityIdentity, takePageImageFromRendition, pageRenditionNumber);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Extends ExecuteExportConnector3 with an Int16 export order and two booleans for exporting
	/// the source document and the page image.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorResult ExecuteExportConnector4(string sessionId, string documentId, string folderId, Model::Processes.ProcessIdentity processIdentity, Model::Activities.JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, Int16 pageRenditionNumber, Int16 exportOrder, bool exportSourceDocument, bool exportPageImage)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().ExecuteExportConnector4(sessionId, documentId, folderId, processIdentity, jobActivityIdentity, takePageImageFromRendition, pageRenditionNumber, exportOrder, exportSourceDocument, exportPageImage);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Identical to ExecuteExportConnector4 except for the trailing markCompleted flag, which is
	/// forwarded as given.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorResult ExecuteExportConnector5(string sessionId, string documentId, string folderId, Model::Processes.ProcessIdentity processIdentity, Model::Activities.JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, Int16 pageRenditionNumber, Int16 exportOrder, bool exportSourceDocument, bool exportPageImage, bool markCompleted)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().ExecuteExportConnector5(sessionId, documentId, folderId, processIdentity, jobActivityIdentity, takePageImageFromRendition, pageRenditionNumber, exportOrder, exportSourceDocument, exportPageImage, markCompleted);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Adds includeAnnotations, which is an Int16 rather than a bool, so callers can pass values
	/// other than on and off. The service interprets the value.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorResult ExecuteExportConnector6(string sessionId, string documentId, string folderId, Model::Processes.ProcessIdentity processIdentity, Model::Activities.JobActivityIdentity jobActivityIdentity, bool takePageImageFromRendition, Int16 pageRenditionNumber, Int16 exportOrder, bool exportSourceDocument, bool exportPageImage, bool markCompleted, Int16 includeAnnotations)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().ExecuteExportConnector6(sessionId, documentId, folderId, processIdentity, jobActivityIdentity, takePageImageFromRendition, pageRenditionNumber, exportOrder, exportSourceDocument, exportPageImage, markCompleted, includeAnnotations);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Replaces the positional argument list of the earlier variants with a single
	/// ExportConnectorInput object. A null input is forwarded as is.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorResult ExecuteExportConnector7(string sessionId, Model::Capture.Export.ExportConnectorInput exportConnectorInput)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().ExecuteExportConnector7(sessionId, exportConnectorInput);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}
	
	/// <summary>
	/// Takes only the session id and returns whatever summary collection the service sends back,
	/// without filtering or caching.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorSummaryCollection GetExportConnectors(string sessionId)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().GetExportConnectors(sessionId);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Looks up one connector by identity. This class adds no handling for an identity the service
	/// does not know.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnector GetExportConnector(string sessionId, Model::Capture.Export.ExportConnectorIdentity exportConnectorIdentity)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().GetExportConnector(sessionId, exportConnectorIdentity);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}
	
	/// <summary>
	/// Returns nothing, so normal completion only means the remote call returned without throwing.
	/// </summary>
	[SecuritySafeCritical]
	public void AddExportConnector(string sessionId, Model::Capture.Export.ExportConnector exportConnector)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				channelFactory.CreateChannel().AddExportConnector(sessionId, exportConnector);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Same shape as AddExportConnector. The whole connector object is sent, and no local copy is
	/// kept.
	/// </summary>
	[SecuritySafeCritical]
	public void UpdateExportConnector(string sessionId, Model::Capture.Export.ExportConnector exportConnector)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				channelFactory.CreateChannel().UpdateExportConnector(sessionId, exportConnector);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}
	
	/// <summary>
	/// Deletion is identified only by the connector identity. Any failure surfaces as the exception
	/// thrown by the channel.
	/// </summary>
	[SecuritySafeCritical]
	public void DeleteExportConnector(string sessionId, Model::Capture.Export.ExportConnectorIdentity exportConnectorIdentity)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				channelFactory.CreateChannel().DeleteExportConnector(sessionId, exportConnectorIdentity);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Returns the document type identities the service reports for the given process.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.DocumentTypeIdentityCollection GetExportConnectorDocTypeMappings(string sessionId, Model::Processes.ProcessIdentity processIdentity)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().GetExportConnectorDocTypeMappings(sessionId, processIdentity);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Scoped by both document type and process. The arguments go to the service in the order
	/// sessionId, documentTypeIdentity, processIdentity.
	/// </summary>
	[SecuritySafeCritical]
	public Model::Capture.Export.ExportConnectorMappingCollection GetExportConnectorMappings(string sessionId, Model::Capture.DocumentTypeIdentity documentTypeIdentity, Model::Processes.ProcessIdentity processIdentity)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().GetExportConnectorMappings(sessionId, documentTypeIdentity, processIdentity);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// The mapping collection is sent as a whole together with the process identity. Nothing here
	/// merges it with existing mappings.
	/// </summary>
	[SecuritySafeCritical]
	public void SaveExportConnectorMappings(string sessionId, Model::Capture.Export.ExportConnectorDocTypeMappingCollection mappingCollection, Model::Processes.ProcessIdentity processIdentity)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				channelFactory.CreateChannel().SaveExportConnectorMappings(sessionId, mappingCollection, processIdentity);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// Returns the service's string result directly. It is the only method whose payload is a plain
	/// string rather than a model type.
	/// </summary>
	[SecuritySafeCritical]
	public string ExportConnectorConfiguration(string sessionId, Model::Capture.Export.ExportConnectorIdentity connector)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				return channelFactory.CreateChannel().ExportConnectorConfiguration(sessionId, connector);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}

	/// <summary>
	/// The nullable overwrite flag is passed through unchanged, including null, so the service
	/// decides how a missing value is treated. The xml string is not parsed or validated locally.
	/// </summary>
	[SecuritySafeCritical]
	public void ImportConnectorConfiguration(string sessionId, string xml, bool? overwrite)
	{
		try
		{
			new PermissionSet(PermissionState.Unrestricted).Assert();
			using (Model::Factories.SdkServiceChannelFactory<Model::Interfaces.Services.IExportConnectorService> channelFactory = Model::SdkServicesCommunicator.CreateSdkExportConnectorServiceChannelFactory(binding))
			{
				channelFactory.CreateChannel().ImportConnectorConfiguration(sessionId, xml, overwrite);
			}
		}
		finally
		{
			PermissionSet.RevertAssert();
		}
	}
}
}
