/*
 * Holds a batch identifier and its base folder identifier as strings.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    public class BatchData
    {
        public String BatchId { get; set; }
        public String BaseFolderId { get; set; }
    }
}
