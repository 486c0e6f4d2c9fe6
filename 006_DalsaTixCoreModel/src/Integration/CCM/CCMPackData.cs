/*
 * Bundles the data passed for a CCM document pack: a package configuration, a runtime document and
 * process initialization data, each serialized by data contract.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Integration.CCM
{
	[DataContract]
	public class CCMPackData
	{
		public CCMPackData()
		{
			Initialize();
		}

		[DataMember]
		public CCMDocumentPackageConfiguration PackageData { get; set; }

		[DataMember]
		public RuntimeDocument DocumentData { get; set; }

		[DataMember]
		public ProcessInitialization ProcessData { get; set; }

		/// <summary>
		/// Creates all three parts, so after construction or deserialization none is null unless a
		/// caller or the stream sets it so.
		/// </summary>
		private void Initialize()
		{
			PackageData = new CCMDocumentPackageConfiguration();
			DocumentData = new RuntimeDocument();
			ProcessData = new ProcessInitialization();
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
