using System;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api.Implementation;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    /// <summary>
    /// Context that the caller hands to document services: reporting settings and the activity
    /// on whose behalf the services run.
    /// </summary>
    public class ContextData
    {
        public ReportingContextData ReportingContext { get; set; }

        public ActivityContextData Activity { get; set; }
    }

    public class ReportingContextData
    {
        public bool SystemChangeMode { get; set; }

        public bool ReportingEnabled { get; set; }
    }

    public class ActivityContextData
    {
        public string JobId { get; set; }

        public short NodeId { get; set; }

        public short EmbeddedProcessCount { get; set; }

        public ActivityType ActivityType { get; set; }

        public Guid ActivityInstanceId { get; set; }

        public ClassificationGroupData ClassificationGroup { get; set; }
    }

    public class ClassificationGroupData
    {
        public string Id { get; set; }

        public double Version { get; set; }

        public string Name { get; set; }

        public string CategoryId { get; set; }

        public string CategoryName { get; set; }
    }

    /// <summary>
    /// Lets a caller begin and end the second level cache scope of a document service.
    /// </summary>
    public interface ICacheLifeScopeControl
    {
        void BeginSecondLevelCacheScope();

        void EndSecondLevelCacheScope();
    }

    /// <summary>
    /// Replaces the context of a document service until disposed, then puts the previous one back.
    /// </summary>
    public sealed class TemporaryContextScope : IDisposable
    {
        private readonly DocumentServicesBase service;
        private readonly ContextData previousContext;
        private bool disposed;

        internal TemporaryContextScope(DocumentServicesBase service, ContextData contextData)
        {
            this.service = service;
            if (service != null)
            {
                this.previousContext = service.Context;
                service.Context = contextData;
            }
        }

        public void Dispose()
        {
            if (!this.disposed && this.service != null)
            {
                this.service.Context = this.previousContext;
            }

            this.disposed = true;
        }
    }

    /// <summary>
    /// Context and cache scope access for the document service interfaces.
    /// </summary>
    public static class DocumentServicesContextExtensions
    {
        public static TemporaryContextScope OverrideContext(this IDocumentServicesBase services, ContextData contextData)
        {
            return new TemporaryContextScope(services as DocumentServicesBase, contextData);
        }

        public static TemporaryContextScope OverrideContext(this IThinClientService services, ContextData contextData)
        {
            return new TemporaryContextScope(services as DocumentServicesBase, contextData);
        }

        /// <summary>
        /// Gets the second level cache scope control of the service's data accessor, or null when
        /// the accessor has no such cache.
        /// </summary>
        public static ICacheLifeScopeControl GetSecondLevelCacheScope(this IDocumentServicesBase services)
        {
            DocumentServicesBase implementation = services as DocumentServicesBase;
            return implementation == null ? null : implementation.DataAccessor as ICacheLifeScopeControl;
        }

        internal static T WithContext<T>(T services, ContextData contextData)
        {
            DocumentServicesBase implementation = services as DocumentServicesBase;
            if (implementation != null)
            {
                implementation.Context = contextData;
            }

            return services;
        }
    }
}
