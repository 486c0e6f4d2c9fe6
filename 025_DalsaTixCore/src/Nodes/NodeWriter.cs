/*
 * Opens a transaction from TransactionFactory and completes it straight away with no work inside
 * it; the using block then disposes it.
 */
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Common.Constants;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Security;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Common.Database;
using System.Transactions;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Linq.Expressions;
using DalsaTix.Core.Capture;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.Nodes
{
    public class NodeWriter
    {

        /// <summary>
        /// Each call creates and ends its own transaction; nothing is read, written or returned.
        /// </summary>
        public void DoWork()
        {
            using (var t = TransactionFactory.CreateTransaction())
            {
                t.Complete();
            }
        }
    }
}
