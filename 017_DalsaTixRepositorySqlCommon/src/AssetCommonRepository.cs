/*
 * Reads and writes rows of the CUSTOMER_ASSET table, opening a new DatabaseAccessor on the
 * inherited main connection string inside each method. Ids are strings in the model and binary in
 * the database, and BinaryConverter converts them in both directions. Under Azure configuration,
 * every read that returns a storage id reports the Azure storage id instead of the STORAGE_ID
 * column, and updates leave ASSET_DATA unchanged. Database failures surface as DB_ERROR system
 * exceptions, key or unique violations as DUPLICATE_RECORD user exceptions, and rows missing from
 * some lookups and updates as DATA_NOT_FOUND. Lookups and updates by id fall back to matching by
 * name and asset type when the id finds no row.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	///  Class provides access to the Asset table in Trusted Content Manager database 
	///  to perform various operations.
	/// </summary>
	public class AssetCommonRepository : BaseRepository, IAssetRepository
	{
		/// <summary>
		/// Gets all Assets according to the category
		/// </summary>
		/// <param name="category">Category to filter all the assets</param>
		/// <param name="assetType"> Asset Type </param>
		/// <returns>Returns all assets according to category</returns>
		public AssetCollection GetAssets(CategoryIdentity category, AssetType assetType)
		{
			ArgumentValidator.ValidateForNotNull("category", category);

			// An empty collection, not null, is returned when no asset has this category and type.
			AssetCollection assetCollection = new AssetCollection();

			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				// The query already fixes the category and the type, so CATEGORY_ID and ASSET_TYPE
				// are not selected; the loop copies both from the arguments instead.
				string sql = @"SELECT UNIQUE_ID, NAME, DESCRIPTION, ASSET_DATA, LAST_MODIFIED_DATE, STORAGE_ID FROM CUSTOMER_ASSET WHERE
                            CATEGORY_ID = @CategoryId AND ASSET_TYPE = @AssetType";

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				// Category ids are strings in the model but binary in the table, so the id is
				// converted before binding; every id parameter and id column in this class goes
				// through the same BinaryConverter pair.
				accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(category.Id));
				// The type is bound as a 16-bit value to match ASSET_TYPE, the same width the
				// reads use when they cast back with Convert.ToInt16.
				accessor.AddInParameter(command, "@AssetType", DbType.Int16, assetType);

				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					while (dbReader.Read())
					{
						Asset asset = new Asset();
						asset.Identity = new AssetIdentity();
						// Column 0 is the binary UNIQUE_ID; the direct cast to byte[] expects it
						// never to be null.
						asset.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						asset.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						asset.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						asset.Category = category;
						asset.Identity.AssetType = assetType;
						// ASSET_DATA can be null, for instance for rows that InternalAddAsset
						// stored with an external blob storage type, and AssetData then stays
						// null.
						if (!dbReader.IsDBNull(3))
						{
							asset.AssetData = (byte[])dbReader.GetColumnValue(3);
						}
						asset.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						
						// Under Azure the stored STORAGE_ID is ignored and every asset reports
						// Azure storage; otherwise the column value is used as read.
						if (ConfigSettings.IsAzure())
						{
							asset.Identity.StorageId = (short)BlobStorageType.AzureStorage;
						}
						else
						{
							asset.Identity.StorageId = Convert.ToInt16(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						}
						assetCollection.Add(asset);
					}
				}
			}
			catch (DbException ex)
			{
				// Only DbException is wrapped, as a DB_ERROR system exception; other failures,
				// such as a conversion error on an unexpected column value, pass through
				// unwrapped.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}
			
			return assetCollection;
		}

		/// <summary>
		/// Gets the asset according to ID
		/// </summary>
		/// <param name="assetIdentity">Asset identity</param>
		/// <returns>Returns the asset</returns>
		public Asset GetAsset(AssetIdentity assetIdentity)
		{
			ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);

			// This empty Asset is never returned unfilled: either the id lookup fills it, or
			// GetAssetWithNameAndType replaces it or throws DATA_NOT_FOUND.
			Asset asset = new Asset();

			try
			{

				// The flag is cleared on the caller's identity before any lookup;
				// GetAssetWithNameAndType clears it again for its own path.
				assetIdentity.AutomaticallyPopulate = false;

				// An identity without an id can only be resolved by name and asset type.
				if (string.IsNullOrEmpty(assetIdentity.Id))
				{
					asset = GetAssetWithNameAndType(assetIdentity);
				}
				else
				{
					DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

					string sql = string.Empty;
					DatabaseCommand command = null;

					sql = @"SELECT UNIQUE_ID, NAME, DESCRIPTION, ASSET_DATA, LAST_MODIFIED_DATE, CATEGORY_ID, ASSET_TYPE, STORAGE_ID FROM CUSTOMER_ASSET WHERE
                            UNIQUE_ID = @UniqueId";

					command = accessor.GetSqlStringCommand(sql);
					accessor.AddInParameter(command, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(assetIdentity.Id));
					bool assetFound = false;

					using (DatabaseReader dbReader = accessor.ExecuteReader(command))
					{
						// Only the first row is read.
						if (dbReader.Read())
						{
							assetFound = true;
							asset.Identity = new AssetIdentity();
							asset.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
							// The id read back is also written into the caller's identity, so the
							// argument is updated in place.
							assetIdentity.Id = asset.Identity.Id;
							asset.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
							asset.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
							asset.Category = new CategoryIdentity();
							asset.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
							// Unlike GetAssets, category and type come from the row here, because
							// the query filters only by id.
							asset.Identity.AssetType = (AssetType)Convert.ToInt16(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
							if (!dbReader.IsDBNull(3))
							{
								asset.AssetData = (byte[])dbReader.GetColumnValue(3);
							}
							asset.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
							
							if (ConfigSettings.IsAzure())
							{
								asset.Identity.StorageId = (short)BlobStorageType.AzureStorage;
							}
							else
							{
								asset.Identity.StorageId = Convert.ToInt16(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
							}
						}
					}

					// A stale or unknown id still resolves when an asset with the same name and
					// type exists. Example: id X has no row, but name "Lib" with this type has id
					// Y, so the asset for Y is returned and the caller's identity now carries Y.
					if (!assetFound)
					{
						asset = GetAssetWithNameAndType(assetIdentity);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}

			return asset;
		}

		/// <summary>
		/// Path Check: Does identical asset name exist
		/// </summary>
		public bool DoesAssetExists(AssetIdentity assetIdentity)
		{
			ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", assetIdentity.Id);
			// Both values are required: the name drives the match and the id excludes the asset's
			// own row.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", assetIdentity.Name);

			try
			{
				string sql = string.Empty;
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				// {fn UCASE(...)} is the ODBC scalar escape for upper case; with the upper-cased
				// parameter it makes the match case-insensitive, and UNIQUE_ID != @Id stops the
				// asset from matching itself. Example: checking "Report" with id A is true if a
				// row "REPORT" has id B, and false if A is the only such row.
				sql = @"SELECT NAME FROM CUSTOMER_ASSET WHERE {fn UCASE(NAME)} = @Name AND UNIQUE_ID != @Id";

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(assetIdentity.Id));
				// The invariant culture makes the upper-casing independent of the current thread
				// culture.
				accessor.AddInParameter(command, "@Name", DbType.String, assetIdentity.Name.ToUpper(CultureInfo.InvariantCulture));
				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					// Any single row is enough; the selected NAME value itself is never used.
					if (dbReader.Read())
					{
						return true;
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}
			catch (UserException)
			{
				throw;
			}
			// Reached only when no other row has the same name ignoring case.
			return false;
		}

		/// <summary>
		/// Gets the AssetId if exists or set the new asset id in identity
		/// </summary>
		public AssetIdentity GetAssetIdentity(AssetIdentity assetIdentity)
		{
			ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				// The name is compared exactly here, unlike the case-insensitive check in
				// DoesAssetExists.
				string sql = @"SELECT UNIQUE_ID, STORAGE_ID FROM CUSTOMER_ASSET WHERE NAME = @Name AND ASSET_TYPE = @AssetType";

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@Name", DbType.String, assetIdentity.Name);
				accessor.AddInParameter(command, "@AssetType", DbType.Int16, (short)assetIdentity.AssetType);
				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					// When a row matches, its id and storage id are written into the argument
					// itself; when none matches, the argument comes back unchanged and its Id
					// keeps whatever the caller set.
					if (dbReader.Read())
					{
						assetIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						if (ConfigSettings.IsAzure())
						{
							assetIdentity.StorageId = (short)BlobStorageType.AzureStorage;
						}
						else
						{
							assetIdentity.StorageId = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						}
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}
			// The returned object is the same instance that was passed in.
			return assetIdentity;
		}


		/// <summary>
		/// Gets the asset summaries filtered by category, resource, search text and asset type
		/// </summary>
		/// <param name="assetFilter">Asset filter with category info</param>
		/// <returns>Returns asset summaries</returns>
		public AssetSummaryCollection GetAssetSummaries(AssetFilter assetFilter)
		{
			ArgumentValidator.ValidateForNotNull("assetFilter", assetFilter);
			ArgumentValidator.ValidateForNotNull("category", assetFilter.Category);
			// Category and resource are both copied into the search filter and must be present.
			ArgumentValidator.ValidateForNotNull("resource", assetFilter.Resource);
			AssetSummaryCollection summaryCollection = new AssetSummaryCollection();

			try
			{
				// The LEFT OUTER JOIN keeps assets whose category row is missing; their category
				// name column is then null and becomes an empty string in the loop.
				string sql = @"SELECT CA.UNIQUE_ID, CA.NAME, CA.DESCRIPTION, CA.CATEGORY_ID, C1.NAME, CA.STORAGE_ID, CA.ASSEMBLY_DOTNET_VERSION FROM CUSTOMER_ASSET CA 
                                LEFT OUTER JOIN CATEGORY C1 ON C1.CATEGORY_ID = CA.CATEGORY_ID";
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);
				SearchTextFilter serchFilter = new SearchTextFilter();
				// The filter uses the aliased column names so the generated clause refers to
				// CA.CATEGORY_ID and CA.NAME of this query.
				serchFilter.CategoryColumn = "CA.CATEGORY_ID";
				serchFilter.Category = assetFilter.Category;
				serchFilter.Resource = assetFilter.Resource;
				serchFilter.SearchColumn = "CA.NAME";
				serchFilter.SearchText = assetFilter.SearchText;
				SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();
                DatabaseParameterCollection databaseParameters;
                // The generator returns the WHERE text and, through the out parameter, the
                // parameters that text refers to; the " AND ASSET_TYPE" appended next needs that
                // text to have opened a WHERE clause.
                sql += searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(serchFilter, out databaseParameters);
				sql = sql + " AND ASSET_TYPE = @AssetType ORDER BY CA.NAME";

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@AssetType", DbType.Int16, assetFilter.AssetType);
				// Generated parameters are attached only when there are some, while @AssetType is
				// always bound.
				if (databaseParameters != null && databaseParameters.Count > 0)
				{
					accessor.AddInParameters(command, databaseParameters);
				}

				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					while (dbReader.Read())
					{
						AssetSummary asset = new AssetSummary();
						asset.Identity = new AssetIdentity();
						asset.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						asset.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						asset.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						asset.Category = new CategoryIdentity();
						asset.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));
						// A null from the outer join becomes an empty string, and trailing spaces
						// are trimmed from a real category name.
						asset.Category.Name = dbReader.IsDBNull(4) ? string.Empty : Convert.ToString((dbReader.GetColumnValue(4)), CultureInfo.InvariantCulture).TrimEnd();
						// The type comes from the filter because the query already restricts rows
						// to it.
						asset.Identity.AssetType = assetFilter.AssetType;
						if (ConfigSettings.IsAzure())
						{
							asset.Identity.StorageId = (short)BlobStorageType.AzureStorage;
						}
						else
						{
							asset.Identity.StorageId = Convert.ToInt16(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						}

						// ASSEMBLY_DOTNET_VERSION may be null, and the property then keeps its
						// default.
						if (!dbReader.IsDBNull(6))
						{
							asset.AssemblyDotNetVersion = Convert.ToDecimal(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						}

						summaryCollection.Add(asset);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}

			return summaryCollection;
		}

		/// <summary>
		///  Gets the id of the asset with the given name and type
		/// </summary>
		/// <param name="asset">Asset identity</param>
		public string GetAssetId(AssetIdentity asset)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);
			try
			{
				// GetAssetIdentity fills the argument in place, so its return value is not needed;
				// asset.Id afterwards is the found id, or the caller's earlier value if nothing
				// matched.
				GetAssetIdentity(asset);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}
			return asset.Id;
		}

		/// <summary>
		/// Gets the last updated datetime
		/// </summary>
		/// <param name="asset">Asset identity</param>
		/// <returns>Datetime as last updated</returns>
		public DateTime GetAssetLastUpdatedTime(AssetIdentity asset)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);
			// DateTime.Now is the result when no asset has this name and type, so an absent asset
			// looks freshly modified instead of raising an error.
			DateTime lastModified = DateTime.Now;

			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				string sql = @"SELECT LAST_MODIFIED_DATE FROM CUSTOMER_ASSET WHERE NAME = @Name AND ASSET_TYPE = @AssetType";
				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@Name", DbType.String, asset.Name);
				accessor.AddInParameter(command, "@AssetType", DbType.Int16, (short)asset.AssetType);
				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					if (dbReader.Read())
					{
						lastModified = Convert.ToDateTime(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}
			return lastModified;
		}

		/// <summary>
		/// Get the Assets
		/// </summary>
		/// <param name="collection">Collection of unique id</param>
		/// <returns>Collection Asset</returns>
		public AssetCollection GetAssetsByIdentities(StringCollection collection)
		{
			ArgumentValidator.ValidateForNotNull("collection", collection);
			AssetCollection assetCollection = new AssetCollection();
			try
			{
				// The ids are joined into one comma-separated string and placed inside the IN
				// list; GetCommaSeparatedValues, called with true, decides how each value is
				// written.
				string assetIDs = collection.GetCommaSeparatedValues(true);

				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				string sql = string.Empty;
				DatabaseCommand command = null;

				sql = @"SELECT UNIQUE_ID, NAME, DESCRIPTION, ASSET_DATA, LAST_MODIFIED_DATE, CATEGORY_ID, ASSET_TYPE, STORAGE_ID FROM CUSTOMER_ASSET WHERE
                            UNIQUE_ID in ( " + assetIDs + ")";
				// No parameters are bound here; the id values are part of the SQL text itself.
				command = accessor.GetSqlStringCommand(sql);

				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					while (dbReader.Read())
					{
						// Rows arrive in database order, not input order, and ids without a row
						// are simply absent from the result.
						Asset asset = new Asset();
						asset.Identity = new AssetIdentity();
						asset.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						asset.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						asset.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						asset.Identity.AssetType = (AssetType)Convert.ToInt16(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						asset.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						asset.Category = new CategoryIdentity();
						asset.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
						if (!dbReader.IsDBNull(3))
						{
							asset.AssetData = (byte[])dbReader.GetColumnValue(3);
						}
						if (ConfigSettings.IsAzure())
						{
							asset.Identity.StorageId = (short)BlobStorageType.AzureStorage;
						}
						else
						{
							asset.Identity.StorageId = Convert.ToInt16(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
						}
						assetCollection.Add(asset);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}

			return assetCollection;
		}

		/// <summary>
		/// Get the Asset identities for a list of assets
		/// </summary>
		/// <param name="names">Name of assets</param>
		/// <param name="assetType">Asset type</param>
		/// <returns>Asset identity collection</returns>
		public AssetIdentityCollection GetAssetIdentitiesFromNameAndType(StringCollection names, AssetType assetType)
		{
			ArgumentValidator.ValidateForNotNull("names", names);
			AssetIdentityCollection identityCollection = new AssetIdentityCollection();
			// An empty name list returns an empty result without a database call, because the IN
			// list would have nothing in it.
			if (names.Count() == 0)
			{
				return identityCollection;
			}
			try
			{
				CommonSqlGenerator generator = new CommonSqlGenerator();
				DatabaseParameterCollection param = new DatabaseParameterCollection();
				string sql = @"SELECT UNIQUE_ID, NAME, ASSET_TYPE FROM CUSTOMER_ASSET WHERE ASSET_TYPE = @AssetType AND NAME ";
				// The generator returns the IN text that follows NAME and adds the parameters it
				// refers to into param; the final argument is passed as 0.
				sql = sql + generator.GenerateSqlForInOperator(names, DbType.String, param, 0);
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				// @AssetType goes into the same collection, so every parameter is attached by the
				// one AddInParameters call.
				param.Add(new DatabaseParameter("@AssetType", DbType.Int16, (Int16)assetType));
				accessor.AddInParameters(command, param);

				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					while (dbReader.Read())
					{
						AssetIdentity asset = new AssetIdentity();
						asset.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						asset.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						asset.AssetType = (AssetType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						identityCollection.Add(asset);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}

			return identityCollection;
		}

		/// <summary>
		/// Returns each asset whose id is in the id list or whose name is in the name list; a row
		/// that matches both is still one row. When isAssetDataRequired is false, AssetData stays
		/// null even if the column holds bytes, and the blob is not copied into the model.
		/// </summary>
		public AssetCollection GetAssetsByIdAndName(StringCollection assetIdCollection, StringCollection assetNameCollection, bool isAssetDataRequired)
		{
			ArgumentValidator.ValidateForNotNull("assetIdcollection", assetIdCollection);
			ArgumentValidator.ValidateForNotNull("assetNamecollection", assetNameCollection);

			AssetCollection assetCollection = new AssetCollection();
			try
			{
				// Ids are spliced into the SQL text as literals, while names are bound through the
				// generated parameters.
				string assetIDs = assetIdCollection.GetCommaSeparatedValues(true);
				CommonSqlGenerator generator = new CommonSqlGenerator();
				DatabaseParameterCollection param = new DatabaseParameterCollection();
				string assetNames = generator.GenerateSqlForInOperator(assetNameCollection, DbType.String, param, 0);

				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				string sql = string.Empty;
				DatabaseCommand command = null;

				sql = @"SELECT UNIQUE_ID, NAME, DESCRIPTION, ASSET_DATA, LAST_MODIFIED_DATE, CATEGORY_ID, ASSET_TYPE, STORAGE_ID FROM CUSTOMER_ASSET WHERE
                            UNIQUE_ID in ( " + assetIDs + ") OR NAME " + assetNames;
				command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameters(command, param);

				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					while (dbReader.Read())
					{
						Asset asset = new Asset();
						asset.Identity = new AssetIdentity();
						asset.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						asset.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						asset.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						asset.Identity.AssetType = (AssetType)Convert.ToInt16(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						asset.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						asset.Category = new CategoryIdentity();
						asset.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
						if (!dbReader.IsDBNull(3) && isAssetDataRequired)
						{
							asset.AssetData = (byte[])dbReader.GetColumnValue(3);
						}
						if (ConfigSettings.IsAzure())
						{
							asset.Identity.StorageId = (short)BlobStorageType.AzureStorage;
						}
						else
						{
							asset.Identity.StorageId = Convert.ToInt16(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
						}
						assetCollection.Add(asset);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}

			return assetCollection;
		}


		public AssetIdentityCollection GetAssetIdentitiesByCategories(PackageArtifactFilter packageArtifactFilter)
		{
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

			string categories = null;
			string sql = null;

			// A null or empty category list leaves categories null, which the branches below read
			// as no category restriction.
			if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
			{
				categories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
			}

			AssetIdentityCollection assetIdentityCollection = new AssetIdentityCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				if (packageArtifactFilter.UseCategoryFilter)
				{
					// With the category filter on but no categories given, the result is empty and
					// no query runs.
					if (categories == null)
					{
						return assetIdentityCollection;
					}

					sql = @"SELECT UNIQUE_ID, NAME, ASSET_TYPE FROM CUSTOMER_ASSET WHERE
                            CATEGORY_ID in ( " + categories + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories != null)
				{
					sql = @"SELECT UNIQUE_ID, NAME, ASSET_TYPE FROM CUSTOMER_ASSET WHERE
                            CATEGORY_ID in ( " + categories + ") and LAST_MODIFIED_DATE >= @StartLastModifiedDate";

					// The end date is optional; without it the range is open-ended upward from the
					// start date.
					if (packageArtifactFilter.EndLastModifiedDate != null)
					{
						sql += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories == null)
				{
					sql = @"SELECT UNIQUE_ID, NAME, ASSET_TYPE FROM CUSTOMER_ASSET WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";

					if (packageArtifactFilter.EndLastModifiedDate != null)
					{
						sql += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				// Date parameters are bound whenever the date flag is set; the end date is bound
				// only when present, mirroring the optional AND appended to the SQL.
				if (packageArtifactFilter.UseModifiedDateFilter)
				{
					accessor.AddInParameter(command, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);

					if (packageArtifactFilter.EndLastModifiedDate != null)
					{
						accessor.AddInParameter(command, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}
				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					while (dbReader.Read())
					{
						AssetIdentity asset = new AssetIdentity();
						asset.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						asset.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						asset.AssetType = (AssetType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// Rows are added through AddUniqueAssetIdentity rather than Add.
						assetIdentityCollection.AddUniqueAssetIdentity(asset);
					}
				}

			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}

			return assetIdentityCollection;
		}

		/// <summary>
		/// Loads the full asset that matches the identity's name and asset type and copies the
		/// found id back into the identity. Only the first matching row is read, and a
		/// DATA_NOT_FOUND user exception is thrown when no row matches.
		/// </summary>
		private Asset GetAssetWithNameAndType(AssetIdentity assetIdentity)
		{
			ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);
			Asset asset = new Asset();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				string sql = string.Empty;
				DatabaseCommand command = null;
				assetIdentity.AutomaticallyPopulate = false;
				sql = @"SELECT UNIQUE_ID, NAME, DESCRIPTION, ASSET_DATA, LAST_MODIFIED_DATE, CATEGORY_ID, ASSET_TYPE, STORAGE_ID FROM CUSTOMER_ASSET 
                            WHERE NAME = @Name AND ASSET_TYPE = @AssetType";

				command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@Name", DbType.String, assetIdentity.Name);
				accessor.AddInParameter(command, "@AssetType", DbType.Int16, (short)assetIdentity.AssetType);

				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					if (dbReader.Read())
					{
						asset.Identity = new AssetIdentity();
						asset.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						assetIdentity.Id = asset.Identity.Id;
						asset.Identity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						asset.Description = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						asset.Category = new CategoryIdentity();
						asset.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));
						asset.Identity.AssetType = (AssetType)Convert.ToInt16(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						if (!dbReader.IsDBNull(3))
						{
							asset.AssetData = (byte[])dbReader.GetColumnValue(3);
						}
						asset.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						
						if (ConfigSettings.IsAzure())
						{
							asset.Identity.StorageId = (short)BlobStorageType.AzureStorage;
						}
						else
						{
							asset.Identity.StorageId = Convert.ToInt16(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture);
						}
					}
					else
					{
						// This user exception is not a DbException, so the catch below leaves it
						// alone and it reaches GetAsset's caller unchanged.
						throw ExceptionHandler.CreateUserException(ErrorCode.DATA_NOT_FOUND, null);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}

			return asset;
		}

		/// <summary>
		/// Updates the Asset Data 
		/// </summary>
		/// <param name="asset">Asset to be updated</param>
		public void UpdateAsset(Asset asset, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);
			try
			{
				// ASSET_DATA is rewritten only when there are bytes to write, the setup is not
				// Azure and the asset's storage id is SqlServer. Example: non-Azure, StorageId
				// SqlServer and data present updates the column; the same asset with any other
				// storage id leaves the column as stored.
				bool assetDataExist = asset.AssetData != null;

				if (ConfigSettings.IsAzure() || asset.Identity.StorageId != (short)BlobStorageType.SqlServer)
				{
					assetDataExist = false;
				}

				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				StringBuilder sql = new StringBuilder();
				// The SET list is built piecewise so that the ASSET_DATA assignment and its
				// parameter are added together or not at all; one without the other would leave an
				// unbound or unused placeholder.
				sql.Append(@"UPDATE CUSTOMER_ASSET SET NAME = @Name, DESCRIPTION = @Description,");
				if (assetDataExist)
				{
					sql.Append(" ASSET_DATA = @AssetData,");
				}
				sql.Append("LAST_MODIFIED_DATE = @LastModifiedDate, CATEGORY_ID = @CategoryId WHERE UNIQUE_ID = @UniqueId");

				DatabaseCommand command = accessor.GetSqlStringCommand(sql.ToString());
				accessor.AddInParameter(command, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(asset.Identity.Id));
				accessor.AddInParameter(command, "@Name", DbType.String, asset.Identity.Name);
				accessor.AddInParameter(command, "@Description", DbType.String, asset.Description);
				if (assetDataExist)
				{
					accessor.AddInParameter(command, "@AssetData", DbType.Binary, asset.AssetData);
				}
				// For imports a supplied modification date is kept; an unset date, which is
				// DateTime.MinValue by default, and every non-import update use the current local
				// time.
				if (isImport)
				{
					if (asset.LastModifiedDate != DateTime.MinValue)
					{
						accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, asset.LastModifiedDate);
					}
					else
					{
						accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
					}
				}
				else
				{
					accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
				}
				accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(asset.Category.Id));

				// Zero affected rows means no row has this id; the update is then retried by name
				// and asset type, which also loads that row's id into the asset.
				if (accessor.ExecuteNonQuery(command) == 0)
				{
					UpdateAssetWithNameAndType(asset, isImport);
				}
			}
			catch (DbException ex)
			{
				// Primary key or unique violations become DUPLICATE_RECORD user exceptions that
				// carry the type and name for the message; every other database error becomes
				// DB_ERROR.
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Garvatro) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.Garvatro))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DUPLICATE_RECORD, ex, new object[] { asset.Identity.AssetType.ToString(), asset.Identity.Name });
				}
				else
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
				}
			}
		}

		/// <summary>
		/// Update only Asset Data 
		/// </summary>
		/// <param name="asset">Asset to be updated</param>
		public void UpdateAssetData(Asset asset)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);
			// This method always writes the bytes, so null data is rejected up front.
			ArgumentValidator.ValidateForNotNull("assetData", asset.AssetData);
			try
			{
				// Under Azure the call returns normally without writing anything and without
				// checking that the row exists.
				if (ConfigSettings.IsAzure() == false)
				{
					DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

					string sql = @"UPDATE CUSTOMER_ASSET SET  ASSET_DATA = @AssetData, LAST_MODIFIED_DATE = @LastModifiedDate WHERE UNIQUE_ID = @UniqueId";

					DatabaseCommand command = accessor.GetSqlStringCommand(sql);
					accessor.AddInParameter(command, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(asset.Identity.Id));
					accessor.AddInParameter(command, "@AssetData", DbType.Binary, asset.AssetData);
					accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);

					// Zero affected rows means no asset has this id, which is reported as
					// DATA_NOT_FOUND.
					if (accessor.ExecuteNonQuery(command) == 0)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.DATA_NOT_FOUND, null);
					}
				}
			}
			catch (DbException ex)
			{
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Garvatro) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.Garvatro))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DUPLICATE_RECORD, ex, new object[] { asset.Identity.AssetType.ToString(), asset.Identity.Name });
				}
				else
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
				}
			}
		}

		/// <summary>
		/// Update only Asset Storage type 
		/// </summary>
		/// <param name="assetIdentity">Asset Identity</param>
		/// <param name="storageId">Storage Id</param>
		public void UpdateAssetStorageId(AssetIdentity assetIdentity, short storageId)
		{
			ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);

			try
			{
				// As in UpdateAssetData, nothing is written under Azure; reads there report the
				// Azure storage id whatever the column holds.
				if (ConfigSettings.IsAzure() == false)
				{
					DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

					string sql = @"UPDATE CUSTOMER_ASSET SET  STORAGE_ID = @StorageId WHERE UNIQUE_ID = @UniqueId";

					DatabaseCommand command = accessor.GetSqlStringCommand(sql);
					accessor.AddInParameter(command, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(assetIdentity.Id));
					accessor.AddInParameter(command, "@StorageId", DbType.Int16, storageId);

					// An unknown id is reported as DATA_NOT_FOUND; that user exception passes the
					// DbException catch untouched.
					if (accessor.ExecuteNonQuery(command) == 0)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.DATA_NOT_FOUND, null);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}
		}

		/// <summary>
		/// Updates the Asset Data 
		/// </summary>
		/// <param name="asset">Asset to be updated</param>
		private void UpdateAssetWithNameAndType(Asset asset, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);
			try
			{
				bool assetDataExist = asset.AssetData != null;

				// Here only the Azure setting suppresses the data column; the storage id is not
				// consulted the way UpdateAsset consults it.
				if (ConfigSettings.IsAzure())
				{
					assetDataExist = false;
				}

				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				StringBuilder sql = new StringBuilder();
				sql.Append(@"UPDATE CUSTOMER_ASSET SET NAME = @Name, DESCRIPTION = @Description,");
				if (assetDataExist)
				{
					sql.Append(" ASSET_DATA = @AssetData,");
				}
				// The name is both the new value and the match key, so this path can change
				// description, data, date and category but never the name itself.
				sql.Append("LAST_MODIFIED_DATE = @LastModifiedDate, CATEGORY_ID = @CategoryId WHERE NAME = @NAME AND ASSET_TYPE = @AssetType");

				DatabaseCommand command = accessor.GetSqlStringCommand(sql.ToString());
				accessor.AddInParameter(command, "@Name", DbType.String, asset.Identity.Name);
				accessor.AddInParameter(command, "@Description", DbType.String, asset.Description);
				if (assetDataExist)
				{
					accessor.AddInParameter(command, "@AssetData", DbType.Binary, asset.AssetData);
				}
				if (isImport)
				{
					if (asset.LastModifiedDate != DateTime.MinValue)
					{
						accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, asset.LastModifiedDate);
					}
					else
					{
						accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
					}
				}
				else
				{
					accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
				}
				accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(asset.Category.Id));
				accessor.AddInParameter(command, "@AssetType", DbType.Int16, (short)asset.Identity.AssetType);

				// If no row matches by name and type either, the update ends with DATA_NOT_FOUND.
				if (accessor.ExecuteNonQuery(command) == 0)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DATA_NOT_FOUND, null);
				}

				// The id is reloaded by name and type so the caller's asset ends up with the id of
				// the row that was actually updated.
				asset.Identity.Id = this.GetAssetId(asset.Identity);
			}
			catch (DbException ex)
			{
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Garvatro) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.Garvatro))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DUPLICATE_RECORD, ex, new object[] { asset.Identity.AssetType.ToString(), asset.Identity.Name });
				}
				else
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
				}
			}
		}

		/// <summary>
		/// Adds the asset record to the database
		/// </summary>
		/// <param name="asset">Asset to be added</param>
		public void AddAsset(Asset asset, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);
			// Category and its id are required here because InternalAddAsset reads
			// asset.Category.Id without a check of its own.
			ArgumentValidator.ValidateForNotNull("Category", asset.Category);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", asset.Category.Id);

			this.InternalAddAsset(asset, isImport);
		}

		/// <summary>
		/// Adds possible duplicate assets
		/// </summary>
		/// <param name="asset">asset to be added</param>
		public Asset AddPossibleDuplicateAsset(Asset asset, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("Asset", asset);

			// Returns null when the insert succeeds and the asset itself when the insert hit a
			// duplicate; any other user exception is rethrown. Database errors arrive here already
			// converted by InternalAddAsset.
			Asset possibleDuplicateAsset = null;
			try
			{
				this.InternalAddAsset(asset, isImport);
			}
			catch (UserException ex)
			{
				//probable duplicate asset name, so skip this bad asset
				if (ex.ErrorCode == ErrorCode.DUPLICATE_RECORD)
				{
					possibleDuplicateAsset = asset;
				}
				else
				{
					throw;
				}
			}

			return possibleDuplicateAsset;
		}

		/// <summary>
		/// Adds possible duplicate assets 
		/// </summary>
		/// <param name="assets">asset collection</param>
		public AssetCollection AddAssets(AssetCollection assets, bool isImport)
		{
			ArgumentValidator.ValidateForNotNull("Asset", assets);

			// Collects the assets whose insert failed as a duplicate; each asset is inserted on
			// its own, so one duplicate does not stop the rest.
			AssetCollection possibleDuplicateAsset = new AssetCollection();
			foreach (Asset asset in assets)
			{
				try
				{
					this.InternalAddAsset(asset, isImport);
				}
				catch (UserException ex)
				{
					//probable duplicate asset name, so skip this bad asset
					if (ex.ErrorCode == ErrorCode.DUPLICATE_RECORD)
					{
						possibleDuplicateAsset.Add(asset);
					}
					else
					{
						throw;
					}
				}
			}

			// Removal runs in a second pass so the collection being enumerated is not changed
			// inside the insert loop. Afterwards the caller's collection holds only inserted
			// assets and the returned one holds the duplicates. If a non-duplicate error is
			// rethrown mid-loop, earlier inserts stay in the database and nothing is removed.
			foreach (Asset asset in possibleDuplicateAsset)
			{
				assets.Remove(asset);
			}

			return possibleDuplicateAsset;
		}

		/// <summary>
		/// Inserts one row with a parameter bound for every listed column, deciding where the bytes
		/// go and which category the row joins. Duplicate key errors are reported with a readable
		/// type name and the asset name; other database errors become DB_ERROR.
		/// </summary>
		private void InternalAddAsset(Asset asset, bool isImport)
		{
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				string sql = @"INSERT INTO CUSTOMER_ASSET(UNIQUE_ID, NAME, ASSET_TYPE, DESCRIPTION, ASSET_DATA, CATEGORY_ID, LAST_MODIFIED_DATE, STORAGE_ID, ASSEMBLY_DOTNET_VERSION)
                                                        VALUES(@Id, @Name, @AssetType, @Description, @AssetData, @CategoryId, @LastModifiedDate, @StorageId, @AssemblyDotNetVersion)";

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				command.CommandTimeout = 0; // Turn Off time out while adding the assets
				asset.Identity.AutomaticallyPopulate = false;
				accessor.AddInParameter(command, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(asset.Identity.Id));
				accessor.AddInParameter(command, "@Name", DbType.String, asset.Identity.Name);
				accessor.AddInParameter(command, "@AssetType", DbType.Int16, (short)asset.Identity.AssetType);
				accessor.AddInParameter(command, "@Description", DbType.String, asset.Description);

				// The storage id is settled in two steps. Example: non-Azure with blob storage
				// type None gives SqlServer and stores the bytes in ASSET_DATA; any other blob
				// storage type stores null there and keeps the caller's or the Azure storage id.
				// Because the None check runs second, Azure with type None also ends as SqlServer.
				if (ConfigSettings.IsAzure())
				{
					asset.Identity.StorageId = (short)BlobStorageType.AzureStorage;
				}

				if (GlobalSettings.GetBlobStorageType != BlobStorageType.None)
				{
					accessor.AddInParameter(command, "@AssetData", DbType.Binary, DBNull.Value);
				}
				else
				{
					asset.Identity.StorageId = (short)BlobStorageType.SqlServer;
					accessor.AddInParameter(command, "@AssetData", DbType.Binary, asset.AssetData);
				}

				// Bound only after both steps; the settled value also stays on the caller's asset.
				accessor.AddInParameter(command, "@StorageId", DbType.Int16, asset.Identity.StorageId);

				// Check if the category exists in the instance or not
				// Create a temporary category object to avoid throwing an error when there could be a mismatch between categories
				CategoryCommonRepository tempRepository = new CategoryCommonRepository();
				// An asset whose category id is not found is filed under the fixed fallback
				// category id below instead of its own.
				if (tempRepository.CheckCategoryIdExists(asset.Category.Id))
				{
					accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(asset.Category.Id));
				}
				else
				{
					accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"));
				}

				// The date rule matches the updates: an import keeps a set date, and everything
				// else gets the current local time.
				if (isImport)
				{
					if (asset.LastModifiedDate != DateTime.MinValue)
					{
						accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, asset.LastModifiedDate);
					}
					else
					{
						accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
					}
				}
				else
				{
					accessor.AddInParameter(command, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
				}
				// Bound as decimal, the same type GetAssetSummaries reads back from
				// ASSEMBLY_DOTNET_VERSION.
				accessor.AddInParameter(command, "@AssemblyDotNetVersion", DbType.Decimal, asset.AssemblyDotNetVersion);

				accessor.ExecuteNonQuery(command);
			}
			catch (DbException ex)
			{
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.Garvatro) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.Garvatro))
				{
					string assetTypeText = string.Empty;
					// The duplicate message shows ".NET Assembly" for DotNetAssembly and the enum
					// name for every other type.
					if (asset.Identity.AssetType == AssetType.DotNetAssembly)
					{
						assetTypeText = ".NET Assembly";
					}
					else
					{
						assetTypeText = asset.Identity.AssetType.ToString();
					}
					throw ExceptionHandler.CreateUserException(ErrorCode.DUPLICATE_RECORD, ex, new object[] { assetTypeText, asset.Identity.Name });
				}
				else
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
				}
			}
		}

		/// <summary>
		/// Delete asset from the database
		/// </summary>
		/// <param name="asset">asset id</param>
		/// <returns>True if delete success</returns>
		public bool DeleteAsset(AssetIdentity asset)
		{
			ArgumentValidator.ValidateForNotNull("asset", asset);
			string sql = string.Empty;
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				sql = "DELETE CUSTOMER_ASSET WHERE UNIQUE_ID = @AssetId ";

				DatabaseCommand command = accessor.GetSqlStringCommand(sql);
				accessor.AddInParameter(command, "@AssetId", DbType.Binary, BinaryConverter.ConvertStringToByte(asset.Id));
				// True when at least one row was removed, false when no asset had this id; a
				// missing asset is not treated as an error.
				return (accessor.ExecuteNonQuery(command) > 0);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}
		}




		/// <summary>
		/// Delete assets from the database.
		/// </summary>
		/// <param name="currentDateTime">Current date and time</param>
		/// <param name="retentionPolicyDuration">overwritten content retention duration</param>
		/// <param name="assetType">Asset Type</param>
		/// <returns>Deleted assets</returns>
		public AssetCollection DeleteAssets(DateTime currentDateTime, RetentionPolicyDuration retentionPolicyDuration, AssetType assetType)
		{
			string sql = string.Empty;
			AssetCollection sqlAssetsForDeletion = new AssetCollection();

			try
			{
				var accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Garvatro);

				// OUTPUT DELETED returns the removed rows from the same statement, so the rows
				// read below are exactly those deleted, with no separate select that could see a
				// different set.
				sql = @"DELETE CUSTOMER_ASSET
                        OUTPUT DELETED.UNIQUE_ID, DELETED.NAME, DELETED.ASSET_TYPE, DELETED.STORAGE_ID, DELETED.ASSET_DATA 
                        WHERE LAST_MODIFIED_DATE < @RetentionDate 
                          AND ASSET_TYPE = @AssetType ";

				var command = accessor.GetSqlStringCommand(sql);

				// The cutoff comes from RetentionPolicyHelper; only rows of this type dated
				// strictly before it are removed, so a row dated exactly at the cutoff stays.
				DateTime retentionDate = RetentionPolicyHelper.GetRetentionDate(currentDateTime, retentionPolicyDuration);

				accessor.AddInParameter(command, "@RetentionDate", DbType.DateTime, retentionDate);
				accessor.AddInParameter(command, "@AssetType", DbType.Int16, (short)assetType);

				using (DatabaseReader dbReader = accessor.ExecuteReader(command))
				{
					while (dbReader.Read())
					{
						var asset = new Asset();

						var assetIdentity = new AssetIdentity
						{
							Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0)),
							Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture),
							AssetType = (AssetType)Convert.ToInt16(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture),
							StorageId = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture)
						};

						asset.Identity = assetIdentity;

						// Azure overrides the stored storage id here as well, after the
						// initializer has read the column.
						if (ConfigSettings.IsAzure())
						{
							assetIdentity.StorageId = (short)BlobStorageType.AzureStorage;
						}

						// Data bytes are returned only when the global blob storage type is
						// FileSystem and the column held bytes; otherwise AssetData stays null.
						if (GlobalSettings.GetBlobStorageType == BlobStorageType.FileSystem && !dbReader.IsDBNull(4))
						{
							asset.AssetData = (byte[])dbReader.GetColumnValue(4);
						}

						// Rows go through AddUniqueAsset; the result is empty when no row was old
						// enough to delete.
						sqlAssetsForDeletion.AddUniqueAsset(asset);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, ex);
			}

			return sqlAssetsForDeletion;
		}
	}
}
