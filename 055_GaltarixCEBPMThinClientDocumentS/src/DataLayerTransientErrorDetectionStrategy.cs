/*
 * Tells the Enterprise Library transient fault handling retry logic to treat only
 * ConcurrentUpdateException as transient, so no other exception type is retried.
 */
using System;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal class DataLayerTransientErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        public bool IsTransient(Exception ex)
        {
            return ex is ConcurrentUpdateException;
        }
    }
}
