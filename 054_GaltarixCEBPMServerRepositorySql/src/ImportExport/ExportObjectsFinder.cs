/*
 * Builds parameterized SQL queries that find the document group identities an export needs. The
 * inputs are either classification group identities, resolved to shared objects or to member
 * document groups, or document type identities. Each query method ORs one clause per input
 * identity: a version of zero selects the highest released version, and any other version must
 * match exactly. It then binds numbered @Id and @Version parameters whose indexes match the
 * clauses, and reads each row as a binary ID converted to a string plus a double version. Each
 * call opens its own DatabaseAccessor on the stored connection string, and only database
 * exceptions are wrapped into system errors.
 */
#region Using Directives

using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Text;

using DalsaTix.Core.Model.Capture;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Configuration;
using DalsaTix.Core.Model.Enumerations;

#endregion


namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    internal class ExportObjectsFinder
    {
        #region Fields
        /// <summary>
        /// Connection string passed to a new DatabaseAccessor on every query; it is stored as given
        /// and never checked here.
        /// </summary>
        private readonly string _sqlConnectionString;
        #endregion


        #region Constructors
        public ExportObjectsFinder( string sqlConnectionString )
        {
            _sqlConnectionString = sqlConnectionString;
        }
        #endregion


        #region Methods

        /// <summary>
        /// Finds CAPTURE_OBJECT rows of the shared object type that match the given classification
        /// group identities, with one OR clause per identity; a null or empty input returns an
        /// empty collection without touching the database.
        /// </summary>
        internal DocumentGroupIdentityCollection GetSharedDocumentGroupIdentities( ClassificationGroupIdentityCollection classificationGroupIdentityCollection )
        {
            var docGroupIdentityCollection = new DocumentGroupIdentityCollection();
            if( (classificationGroupIdentityCollection == null) || classificationGroupIdentityCollection.Count == 0 )
                return docGroupIdentityCollection;

            try
            {
                var databaseAccessor = new DatabaseAccessor( _sqlConnectionString );
                var stringBuilder = new StringBuilder(
                                        @"SELECT
                                            [ID]
                                            , [VERSION]
                                      FROM
                                             CAPTURE_OBJECT C1
                                      WHERE " );

                // Clause i uses parameter @Id{i}, so the binding loop below must walk the
                // collection in the same order with the same indexes.
                for( int i = 0; i < classificationGroupIdentityCollection.Count; i++ )
                {
                    var classificationGroupIdentity = classificationGroupIdentityCollection[i];

                    // A version of zero means latest released: the subquery picks the highest
                    // VERSION for this ID among rows with released status, so an ID with no
                    // released row matches nothing.
                    if( Compare.VersionsAreEqual( 0d, classificationGroupIdentity.Version ) )
                    {
                        stringBuilder.Append( $@"{ Environment.NewLine }(
                                                        [ID] = @Id{ i }
                                                    AND [OBJECT_TYPE] = @SharedType
                                                    AND [VERSION] =
                                                            (
                                                                SELECT MAX(C2.[VERSION]) 
                                                                FROM
                                                                    CAPTURE_OBJECT C2
                                                                WHERE 
                                                                        [ID] = @Id{ i }
                                                                    AND C2.[STATUS] = @ReleasedStatus
                                                            )
                                                     )" );
                    }
                    else
                        stringBuilder.Append( $@"{ Environment.NewLine }( [ID] = @Id{ i } AND [VERSION] = @Version{ i } AND [OBJECT_TYPE] = @SharedType )" );
            
                    // Every clause is followed by " OR "; the trailing one is cut after the loop.
                    stringBuilder.Append( " OR " );
                }

                // Removes 3 of the 4 characters of the last " OR ", leaving a harmless trailing
                // space; for example "( ... ) OR " becomes "( ... ) ". The count check above
                // guarantees that at least one clause was appended, so the length never goes below
                // the prefix.
                stringBuilder.Length = stringBuilder.Length - 3;
                var sqlCommand = databaseAccessor.GetSqlStringCommand( stringBuilder.ToString() );
                sqlCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter( sqlCommand, "@ReleasedStatus", DbType.Int16, CaptureItemStatus.Released );
                // @SharedType is referenced by every clause, whichever branch built it.
                databaseAccessor.AddInParameter( sqlCommand, "@SharedType", DbType.Int16, CaptureObjectType.Shared );

                // @Version{i} is bound only for nonzero versions because only those clauses
                // reference it; this version test must stay identical to the one used while
                // building the clauses.
                for( int i = 0; i < classificationGroupIdentityCollection.Count; i++ )
                {
                    var classificationGroupIdentity = classificationGroupIdentityCollection[i];

                    databaseAccessor.AddInParameter( sqlCommand, $"@Id{ i }", DbType.Binary, BinaryConverter.ConvertStringToByte( classificationGroupIdentity.Id ) );

                    if( !Compare.VersionsAreEqual( 0d, classificationGroupIdentity.Version ) )
                        databaseAccessor.AddInParameter( sqlCommand, $"@Version{ i }", DbType.Decimal, classificationGroupIdentity.Version );
                }

                // Column 0 holds the binary ID, converted back to the string form the identities
                // use; column 1 is read as a double version.
                using( DatabaseReader databaseReader = databaseAccessor.ExecuteReader( sqlCommand ) )
                {
                    while( databaseReader.Read() )
                    {
                        var docGroupIdentity = new DocumentGroupIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString( (byte[]) databaseReader.GetColumnValue( 0 ) ),
                            Version = databaseReader.GetColumnDoubleValue( 1 )
                        };
                        docGroupIdentityCollection.Add( docGroupIdentity );
                    }
                }
            }
            catch( DbException dbException )
            {
                // Only DbException is wrapped, with the DatabaseError code and this method's name;
                // other exceptions propagate unchanged.
                throw ExceptionHandlerWrapper.CreateSystemException( ErrorCode.DatabaseError, dbException, nameof( GetSharedDocumentGroupIdentities ) );
            }

            return docGroupIdentityCollection;
        }


        /// <summary>
        /// Reads CAPTURE_CLASSIFICATION_GROUP_MEMBERS to find the document groups that belong to
        /// the given classification groups. One row is returned per member row, with no DISTINCT,
        /// so a document group used by several classification groups appears more than once.
        /// </summary>
        internal DocumentGroupIdentityCollection GetNonsharedDocumentGroupIdentities( ClassificationGroupIdentityCollection classificationGroupIdentityCollection )
        {
            var docGroupIdentityCollection = new DocumentGroupIdentityCollection();
            if( (classificationGroupIdentityCollection == null) || classificationGroupIdentityCollection.Count == 0 )
                return docGroupIdentityCollection;

            try
            {
                var databaseAccessor = new DatabaseAccessor( _sqlConnectionString );
                var stringBuilder = new StringBuilder(
                                        @"SELECT
                                            [DOCUMENT_GROUP_ID]
                                            , [DOCUMENT_GROUP_VERSION]
                                      FROM
                                             CAPTURE_CLASSIFICATION_GROUP_MEMBERS C1
                                      WHERE " );

                for( int i = 0; i < classificationGroupIdentityCollection.Count; i++ )
                {
                    var classificationGroupIdentity = classificationGroupIdentityCollection[i];

                    // For version zero, the subquery takes the highest classification group
                    // version whose joined CAPTURE_OBJECT row has released status; because the
                    // WHERE filters on C3.[STATUS], member rows without a matching capture object
                    // never count.
                    if( Compare.VersionsAreEqual( 0d, classificationGroupIdentity.Version ) )
                    {
                        stringBuilder.Append( $@"{ Environment.NewLine }(
                                                        [CLASSIFICATION_GROUP_ID] = @Id{ i } 
                                                    AND [CLASSIFICATION_GROUP_VERSION] =
                                                            (
                                                                SELECT MAX(C2.[CLASSIFICATION_GROUP_VERSION]) 
                                                                FROM
                                                                    CAPTURE_CLASSIFICATION_GROUP_MEMBERS C2
                                                                LEFT JOIN
                                                                    CAPTURE_OBJECT C3 
                                                                    ON 
                                                                            C2.[CLASSIFICATION_GROUP_ID] = C3.[ID] 
                                                                        AND C2.[CLASSIFICATION_GROUP_VERSION] = C3.[VERSION]
                                                                WHERE 
                                                                        [CLASSIFICATION_GROUP_ID] = @Id{ i }
                                                                    AND C3.[STATUS] = @ReleasedStatus
                                                            )
                                                     )" );
                    }
                    else
                        stringBuilder.Append( $@"{ Environment.NewLine }( [CLASSIFICATION_GROUP_ID] = @Id{ i } AND [CLASSIFICATION_GROUP_VERSION] = @Version{ i } )" );

                    stringBuilder.Append( " OR " );
                }

                // Same trimming as the shared query: the last " OR " loses 3 characters and leaves
                // a trailing space.
                stringBuilder.Length = stringBuilder.Length - 3;
                var sqlCommand = databaseAccessor.GetSqlStringCommand( stringBuilder.ToString() );
                sqlCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter( sqlCommand, "@ReleasedStatus", DbType.Int16, CaptureItemStatus.Released );

                // Binding follows the clause indexes exactly; @Version{i} exists only where the
                // clause compares an exact version.
                for( int i = 0; i < classificationGroupIdentityCollection.Count; i++ )
                {
                    var classificationGroupIdentity = classificationGroupIdentityCollection[i];

                    databaseAccessor.AddInParameter( sqlCommand, $"@Id{ i }", DbType.Binary, BinaryConverter.ConvertStringToByte( classificationGroupIdentity.Id ) );

                    if( !Compare.VersionsAreEqual( 0d, classificationGroupIdentity.Version ) )
                        databaseAccessor.AddInParameter( sqlCommand, $"@Version{ i }", DbType.Decimal, classificationGroupIdentity.Version );
                }

                using( DatabaseReader databaseReader = databaseAccessor.ExecuteReader( sqlCommand ) )
                {
                    while( databaseReader.Read() )
                    {
                        var docGroupIdentity = new DocumentGroupIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString( (byte[]) databaseReader.GetColumnValue( 0 ) ),
                            Version = databaseReader.GetColumnDoubleValue( 1 )
                        };
                        docGroupIdentityCollection.Add( docGroupIdentity );
                    }
                }
            }
            catch( DbException dbException )
            {
                throw ExceptionHandlerWrapper.CreateSystemException( ErrorCode.DatabaseError, dbException, nameof( GetNonsharedDocumentGroupIdentities ) );
            }

            return docGroupIdentityCollection;
        }


        /// <summary>
        /// Returns all identities
        /// </summary>
        /// <param name="documentTypeIdentityCollection"></param>
        /// <returns></returns>
        internal DocumentGroupIdentityCollection GetDocumentGroupIdentities( DocumentTypeIdentityCollection documentTypeIdentityCollection )
        {
            var docGroupIdentityCollection = new DocumentGroupIdentityCollection();
            if( (documentTypeIdentityCollection == null) || documentTypeIdentityCollection.Count == 0 )
                return docGroupIdentityCollection;

            var documentGroupIdentityCollectionTotal = new DocumentGroupIdentityCollection();

            // Feeds GetDocumentGroupIdentitiesChunk in batches of 100, so each statement carries
            // at most 100 ID parameters and 100 version parameters. For 250 inputs the batches are
            // 100, 100 and 50, and the fourth, empty batch ends the loop.
            int countOldIterator = 0;
            while( true )
            {
                var documentTypeIdentityCollectionChunk = new DocumentTypeIdentityCollection();
                documentTypeIdentityCollectionChunk.AddRange( documentTypeIdentityCollection.Skip( countOldIterator ).Take( 100 ) );
                // If there is nothing to do in the step execution break cycle
                if( !documentTypeIdentityCollectionChunk.Any() )
                    break;
                var documentGroupIdentityCollection = GetDocumentGroupIdentitiesChunk( documentTypeIdentityCollectionChunk );
                // Chunk results are appended as they come, without removing duplicates across
                // chunks.
                documentGroupIdentityCollectionTotal.AddRange( documentGroupIdentityCollection );
                // Advances by the actual chunk size, which is below 100 only for the final batch.
                countOldIterator += documentTypeIdentityCollectionChunk.Count();
            }

            return documentGroupIdentityCollectionTotal;
        }

        /// <summary>
        /// Returns chunk of identities
        /// </summary>
        /// <param name="documentTypeIdentityCollection"></param>
        /// <returns></returns>
        internal DocumentGroupIdentityCollection GetDocumentGroupIdentitiesChunk( DocumentTypeIdentityCollection documentTypeIdentityCollection )
        {
            // Queries CAPTURE_DOCUMENT_TYPE for the DOCUMENT_GROUP_ID and VERSION of each given
            // document type; a null or empty input returns an empty collection.
            var docGroupIdentityCollection = new DocumentGroupIdentityCollection();
            if( (documentTypeIdentityCollection == null) || documentTypeIdentityCollection.Count == 0 )
                return docGroupIdentityCollection;

            try
            {
                var databaseAccessor = new DatabaseAccessor( _sqlConnectionString );
                var stringBuilder = new StringBuilder(
                                        @"SELECT
                                                      [DOCUMENT_GROUP_ID]
                                                    , [VERSION]
                                                FROM
                                                        CAPTURE_DOCUMENT_TYPE D
                                                WHERE " );

                // Index of the last identity: " OR " is written only between clauses here, so no
                // trimming is needed afterwards.
                var countOld = documentTypeIdentityCollection.Count - 1;
                int i = 0;
                foreach( DocumentTypeIdentity documentTypeIdentity in documentTypeIdentityCollection )
                {
                    // For version zero, the subquery takes the highest version of this document
                    // type whose owning document group, the CAPTURE_OBJECT with ID equal to
                    // DOCUMENT_GROUP_ID and the same version, has released status.
                    if( Compare.VersionsAreEqual( 0d, documentTypeIdentity.Version ) )
                    {
                        stringBuilder.Append( $@"{ Environment.NewLine }( [ID] = @Id{ i } 
                                                AND [VERSION] = 
                                                (SELECT MAX(D2.[VERSION]) 
                                                    FROM CAPTURE_DOCUMENT_TYPE D2
                                                    LEFT JOIN 
                                                            CAPTURE_OBJECT DG 
                                                        ON
                                                                DG.[ID] = D2.[DOCUMENT_GROUP_ID]
                                                            AND DG.[VERSION] = D2.[VERSION]
                                                    WHERE 
                                                            D2.[ID] = @Id{ i }
                                                        AND DG.[STATUS] = @ReleasedStatus
                                                 ) )" );
                    }
                    else
                        stringBuilder.Append( $@"{ Environment.NewLine }( [ID] = @Id{ i } AND [VERSION] = @Version{ i } )" );

                    // The index advances only when a separator is written, and that is skipped
                    // just for the last item, so the clauses still get indexes 0 to Count-1; with
                    // three items they use @Id0, @Id1 and @Id2.
                    if( i < countOld )
                    {
                        stringBuilder.Append( " OR " );
                        i += 1;
                    }
                }

                var sqlCommand = databaseAccessor.GetSqlStringCommand( stringBuilder.ToString() );

                sqlCommand.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                databaseAccessor.AddInParameter( sqlCommand, "@ReleasedStatus", DbType.Int16, CaptureItemStatus.Released );

                // Binding restarts at index 0 and increments on every item, so the parameter names
                // match the clause indexes above.
                i = 0;
                foreach( DocumentTypeIdentity documentTypeIdentity in documentTypeIdentityCollection )
                {
                    databaseAccessor.AddInParameter( sqlCommand, $"@Id{ i }", DbType.Binary, BinaryConverter.ConvertStringToByte( documentTypeIdentity.Id ) );
                    if( !Compare.VersionsAreEqual( 0d, documentTypeIdentity.Version ) )
                        databaseAccessor.AddInParameter( sqlCommand, $"@Version{ i }", DbType.Decimal, documentTypeIdentity.Version );
                    i += 1;
                }

                using( DatabaseReader databaseReader = databaseAccessor.ExecuteReader( sqlCommand ) )
                {
                    while( databaseReader.Read() )
                    {
                        var docGroupIdentity = new DocumentGroupIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString( (byte[]) databaseReader.GetColumnValue( 0 ) ),
                            Version = databaseReader.GetColumnDoubleValue( 1 )
                        };
                        docGroupIdentityCollection.Add( docGroupIdentity );
                    }
                }
            }
            catch( DbException dbException )
            {
                throw ExceptionHandlerWrapper.CreateSystemException( ErrorCode.DatabaseError, dbException, nameof( GetDocumentGroupIdentitiesChunk ) );
            }

            return docGroupIdentityCollection;
        }
        #endregion
    }
}
