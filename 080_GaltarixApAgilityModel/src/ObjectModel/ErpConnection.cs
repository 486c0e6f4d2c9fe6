/*
 * Property bag describing a named ERP connection: input and output paths, a description, optional
 * XSLT text with a nullable flag for applying it, and a last-changed timestamp.
 */
using System;

namespace Galtarix.ApAgility.Model.ObjectModel
{
    public class ErpConnection
    {
        public int? ErpConnectionId { get; set; }
        public string ConnectionName { get; set; }
        public string InputPath { get; set; }
        public string OutputPath { get; set; }
        public string Description { get; set; }
        public bool? ApplyXslt { get; set; }
        public string XsltText { get; set; }
        public DateTime? LastChangedTs { get; set; }
    }
}
