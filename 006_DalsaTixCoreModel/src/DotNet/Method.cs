using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	/// <summary>
	/// Defines meta-data for a .NET method call.
	/// </summary>
	[DataContract]
	public class Method
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <requirements>
		/// 3.3.7 
		/// </requirements>
		public Method() { }

		/// <summary>
		/// Gets or sets the name of this method.
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the name of the class this method can be found in.
		/// </summary>
		[DataMember(Name = "class", IsRequired = true)]
		public string ClassName { get; set; }

		/// <summary>
		/// Gets or sets the name of the assembly to look for the method call in.
		/// </summary>
		[DataMember(Name = "assemblyname", IsRequired = true)]
		public string AssemblyName { get; set; }

		/// <summary>
		/// Gets or sets the assembly load type for this assembly identity.
		/// </summary>
		[DataMember(Name = "assemblyloadtype", IsRequired = true)]
		public string AssemblyLoadType { get; set; }

		/// <summary>
		/// Gets or sets the collection of parameter entities.
		/// </summary>
		[DataMember(Name = "Parameters", IsRequired = true)]
		public ParameterCollection Parameters { get; set; }

		/// <summary>
		/// Gets or sets the folder path of the assembly to look for the method call in.
		/// </summary>
		[DataMember(Name = "assemblyfilepath", IsRequired = true)]
		public string AssemblyFilePath { get; set; }

		/// <summary>
		/// Gets or sets the duplicate method no value.
		/// </summary>
		[DataMember(Name = "dupmethodno", IsRequired = true)]
		public short DupMethodNo { get; set; }

		/// <summary>
		/// Gets or sets a value determining whether the duplicate method no needs to be serialized or not.  The idea being that we do not want to
		/// accidentally create another duplicate method, so this value should only be set to true when we deal with methods that have the
		/// same name and the possibility for confusion when the method is dynamically invoked.
		/// </summary>
		[DataMember(Name = "dupmethodnoSpecified", IsRequired = false)]
		public bool DupMethodNoSpecified { get; set; }

		/// <summary>
		/// Gets or sets the .NET version of the currently associated assembly.
		/// </summary>
		[DataMember(Name = "assemblydotnetversion", IsRequired = false)]
		public decimal? AssemblyDotNetVersion { get; set; }
	}
}
