using System;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Capture.Extensions
{
    /// <summary>
    /// AclTypeExtensions is Extension Methods of Capture based ACL Types.
    /// </summary>
    public static class AclTypeExtensions
    {
        #region Instance fields

        /// <summary>
        /// List of capture based ACL Types.
        /// </summary>
        private static readonly AclTypeCollection AclTypeCollection;

        #endregion Instance fields

        #region Public Static properties

        /// <summary>
        /// Create a new collection of the CaptureAcl collection.  
        /// </summary>
        /// <returns>new 'AclTypeCollection' collection is protected. inheriting from this class 
        /// we create a copy of the collection to protect the object constructing from this collection.</returns>
        public static AclTypeCollection CaptureAclCollection
        {
            // Each read returns a new copy, so changes made by a caller never reach the shared set
            // used by IsCapture.
            get
            {
                var clone = new AclTypeCollection();
                // The copy is shallow and holds the same AclType values in the same order.
                AclTypeCollection.ForEach(item => clone.Add(item));

                return clone;
            }
        }
        #endregion public static properties

        #region Public Methods
        /// <summary>
        /// Use to determine if this ACL type is specific to capture.
        /// </summary>
        /// <param name="aclType">The acl type.</param>
        /// <returns>true if this is a capture ACL type.</returns>
        public static bool IsCapture(this AclType aclType)
        {
            // This checks against the fixed set built in the static constructor, which is never
            // changed after that.
            return AclTypeCollection.Contains(aclType);
        }
        #endregion Public Static methods

        #region Constructor

        /// <summary>
        /// This is only called once by whatever references this class and only initializes the static 
        /// members once rather than each time the class is instantiated, thereby saving time,
        /// resources and minimizing the need for locking.
        /// </summary>
        static AclTypeExtensions()
        {
            // The static constructor runs once per AppDomain before first use, so later reads need
            // no locking.
            AclTypeCollection = new AclTypeCollection
                {
                    AclType.CaptureAliasManagement,
                    AclType.CaptureReportConfig,
                    AclType.CaptureViewReport,
                    AclType.CaptureImportBatches,
                    AclType.CaptureViewBatches,
                    AclType.CaptureViewExport,
                    AclType.CaptureFixRejected,
                    AclType.CaptureUndoCheckout,
                    AclType.CaptureDelete,
                    AclType.CaptureForceCompleteExtraction,
                    AclType.CaptureForceComplete,
                    AclType.CaptureChangeOrder,
                    AclType.CaptureManageDependencies,
                    AclType.CaptureRequeue,
                    AclType.CaptureAdjustMemory,
                    AclType.CaptureManualPull,
                    AclType.CaptureViewDocumentTypeContents,
                    AclType.CaptureAnnotate,
                    AclType.CaptureClearAnnotation,
                    AclType.CaptureScriptAdmin
                };
        }

        #endregion
    }
}
