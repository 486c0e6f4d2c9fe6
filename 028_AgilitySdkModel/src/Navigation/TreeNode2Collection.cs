using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Navigation
{
	//Class to represent a collection of TreeNode.
	[System.Runtime.Serialization.CollectionDataContractAttribute(Name="TreeNode2Collection", Namespace="http://www.vendor.example/agility/services/sdk")]
	public class TreeNode2Collection : Agility.Sdk.Model.BaseCollection<Agility.Sdk.Model.Navigation.TreeNode2, DalsaTix.Core.Model.Navigation.treenode>
	{
	}
}
