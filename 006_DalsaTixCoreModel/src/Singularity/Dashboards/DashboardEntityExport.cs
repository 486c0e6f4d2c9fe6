using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using SPPBusinessProcess;
using DalsaTix.Core.Model.Dashboards;

namespace Singularity.Dashboards
{
	/// <summary>
	/// The dashboard entity export.
	/// </summary>
    [DataContract]
    [Serializable]
    public class DashboardEntityExport
    {
		/// <summary>
		/// Gets or sets the Entity.
		/// </summary>
		[DataMember]
		[CLSCompliant(false)]
        public DashboardEntity DEntity { get; set; }

		/// <summary>
		/// Gets or sets the controls of the entity.
		/// </summary>
		[DataMember]
		[CLSCompliant(false)]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
		public DashboardControlEntity[] Controls { get; set; }

		/// <summary>
		/// Gets or sets the views of the entity.
		/// </summary>
		[DataMember]
		[CLSCompliant(false)]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
		public DashboardViewEntity[] Views { get; set; }

		/// <summary>
		/// Gets or sets the entity categories.
		/// </summary>
		[DataMember]
		[CLSCompliant(false)]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "XML is a technology platform")]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
		public CategoryEntity[] entityCategories { get; set; }

		/// <summary>
		/// Gets or sets the group resources of the entity.
		/// </summary>
		[DataMember]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "XML is a technology platform")]
		public GroupResourceEntity[] entityGroupResources { get; set; }

		/// <summary>
		/// Gets or sets the worker resources of the entity.
		/// </summary>
		[DataMember]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "XML is a technology platform")]
        public WorkerResourceEntity[] entityWorkerResources { get; set; }
    }
}
