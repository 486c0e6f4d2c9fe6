/*
 * Stores a four-part version number and orders two versions by comparing them one component at a
 * time.
 */
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model
{
	[DataContract]
	public class ProductVersionInfo
	{
		public ProductVersionInfo()
		{ }

		/// <summary>
		/// The build and revision default to 0, so new ProductVersionInfo(1, 2) compares Equal to
		/// (1, 2, 0, 0).
		/// </summary>
		public ProductVersionInfo(int major, int minor)
			: this(major, minor, 0, 0)
		{ }

		public ProductVersionInfo(int major, int minor, int build)
			: this(major, minor, build, 0)
		{ }

		public ProductVersionInfo(int major, int minor, int build, int revision)
		{
			this.Major = major;
			this.Minor = minor;
			this.Build = build;
			this.Revision = revision;
		}

		[DataMember]
		public int Major { get; set; }

		[DataMember]
		public int Minor { get; set; }

		[DataMember]
		public int Build { get; set; }

		[DataMember]
		public int Revision { get; set; }

		public ProductVersionComparisonResult Compare(ProductVersionInfo targetProductVersionInfo)
		{
			ArgumentValidator.ValidateForNotNull("targetProductVersionInfo", targetProductVersionInfo);

			if (this.Major > targetProductVersionInfo.Major)
			{
				return ProductVersionComparisonResult.Greater;
			}

			if (this.Major < targetProductVersionInfo.Major)
			{
				return ProductVersionComparisonResult.Lesser;
			}

			if (this.Minor > targetProductVersionInfo.Minor)
			{
				return ProductVersionComparisonResult.Greater;
			}

			if (this.Minor < targetProductVersionInfo.Minor)
			{
				return ProductVersionComparisonResult.Lesser;
			}

			if (this.Build > targetProductVersionInfo.Build)
			{
				return ProductVersionComparisonResult.Greater;
			}

			if (this.Build < targetProductVersionInfo.Build)
			{
				return ProductVersionComparisonResult.Lesser;
			}

			if (this.Revision > targetProductVersionInfo.Revision)
			{
				return ProductVersionComparisonResult.Greater;
			}

			if (this.Revision < targetProductVersionInfo.Revision)
			{
				return ProductVersionComparisonResult.Lesser;
			}

			return ProductVersionComparisonResult.Equal;
		}
	}
}
