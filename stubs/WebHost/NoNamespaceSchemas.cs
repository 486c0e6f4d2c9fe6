// Part of the stand-in for the xsp4 web server (see WebHost.cs): the metadata page of Mono's WCF keys each schema it
// serves by its target namespace and fails ("Value cannot be null") on a schema without one. Mono's exporter writes
// such a schema for the top-level element of an IXmlSerializable type whose root has no namespace (System.Data.DataSet,
// 006's DeploymentConnectionStrings); no message of the WSDL refers to that element (.NET's exporter declares it in
// the type's namespace). This service behavior, added after serviceMetadata to the site's services in Web.config,
// leaves those schemas (and their imports) out of the metadata when it is first asked for, as the hosts of .NET serve
// the rest.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Xml.Schema;

namespace WebHost
{
    /// <summary>The configuration element of the behavior (system.serviceModel/extensions/behaviorExtensions).</summary>
    public class NoNamespaceSchemasElement : BehaviorExtensionElement
    {
        public override Type BehaviorType { get { return typeof(NoNamespaceSchemasBehavior); } }

        protected override object CreateBehavior() { return new NoNamespaceSchemasBehavior(); }
    }

    public class NoNamespaceSchemasBehavior : IServiceBehavior
    {
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }

        /// <summary>Watches the requests of the metadata page that the metadata behavior (applied before) added.</summary>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            var extension = serviceHostBase.Extensions.Find<ServiceMetadataExtension>();
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
            {
                foreach (EndpointDispatcher endpoint in dispatcher.Endpoints.Where(e => e.ContractName == "IHttpGetHelpPageAndMetadataContract"))
                {
                    endpoint.DispatchRuntime.MessageInspectors.Add(new MetadataInspector(extension));
                }
            }
        }

        /// <summary>Makes the metadata before the page first reads it, and takes the schemas without a namespace out.</summary>
        private class MetadataInspector : IDispatchMessageInspector
        {
            private readonly ServiceMetadataExtension extension;
            private bool done;

            public MetadataInspector(ServiceMetadataExtension extension)
            {
                this.extension = extension;
            }

            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                lock (this)
                {
                    if (!this.done)
                    {
                        RemoveNoNamespaceSchemas(this.extension.Metadata);
                        this.done = true;
                    }
                }

                return null;
            }

            public void BeforeSendReply(ref Message reply, object correlationState) { }

            private static void RemoveNoNamespaceSchemas(MetadataSet metadata)
            {
                var sections = metadata.MetadataSections;
                foreach (var section in sections.Where(s => s.Metadata is XmlSchema && ((XmlSchema)s.Metadata).TargetNamespace == null).ToList())
                {
                    sections.Remove(section);
                }

                foreach (var wsdl in sections.Select(s => s.Metadata).OfType<System.Web.Services.Description.ServiceDescription>())
                {
                    foreach (XmlSchema schema in wsdl.Types.Schemas)
                    {
                        foreach (var import in schema.Includes.OfType<XmlSchemaImport>().Where(i => i.Namespace == null).ToList())
                        {
                            schema.Includes.Remove(import);
                        }
                    }
                }
            }
        }
    }
}
