/*
 * Stores and reads binary files in a SQL Server FILESTREAM table through the given DbContext.
 * Every public instance method first asks the server for the FILESTREAM transaction context and
 * throws InvalidOperationException when there is none, so calls must run inside an open
 * transaction. AddFile inserts a row with empty content to obtain its Id and file path, then
 * streams the data into that path; GetStream opens the path for reading and DeleteFile removes the
 * row. Static helpers return the DDL for creating and dropping such a table, escaping the table
 * name for use inside square brackets.
 */
using System;
using System.IO;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;

namespace PervasiveEntities
{
	public class FileStore
	{
        private readonly DbContext _context;
		/// <summary>
		/// Used inside [dbo].[...] in every statement, after escaping.
		/// </summary>
		private readonly string _tableName;
		private const string _defaultTableName = "FileStore";
		private const string _idColumn = "Id";
		private const string _contentColumn = "Content";
		private const string _needsTransactionMessage = "Die Methode muss innerhalb einer Transaktion aufgerufen werden.";

        public FileStore(DbContext context) : this(_defaultTableName, context) { }

        public FileStore(string tableName, DbContext context)
        {
            _context = context;
			_tableName = tableName;
        }

        public Guid AddFile(Stream stream)
		{
			byte[] token = GetFilestreamToken();
			if (token == null)
			{
				throw new InvalidOperationException(_needsTransactionMessage);
			}

			// Content must be non-null for PathName() to return a path, hence the empty value
			// inserted before copying.
			FileStoreEntry fileStoreEntry = AddNewRowWithEmptyContent();

			// Data is written through SqlFileStream under the same token, so it commits or rolls
			// back with the transaction.
			CopyStreamToContentColumn(stream, fileStoreEntry, token);

			return fileStoreEntry.Id;
		}

		public Stream GetStream(Guid fileId)
		{
			byte[] token = GetFilestreamToken();
			if (token == null)
			{
				throw new InvalidOperationException(_needsTransactionMessage);
			}

			// Single throws if no row has this id. The returned stream is bound to the token, so
			// it is usable only while the transaction is open; the caller disposes it.
			var path = _context.Database.SqlQuery<string>($"SELECT [Content].PathName() FROM [dbo].[{EscapeIdentifier(_tableName)}] WHERE Id = @id", new SqlParameter("@id", fileId)).Single();
			return new SqlFileStream(path, token, FileAccess.Read);
		}

		public void DeleteFile(Guid fileId)
		{
			if (GetFilestreamToken() == null)
			{
				throw new InvalidOperationException(_needsTransactionMessage);
			}

			// No row count check: an unknown id deletes nothing and raises no error.
			_context.Database.ExecuteSqlCommand($"DELETE FROM [dbo].[{EscapeIdentifier(_tableName)}] WHERE Id = @id", new SqlParameter("@id", fileId));
		}

		private byte[] GetFilestreamToken()
		{
			// The server returns NULL outside a transaction, which arrives here as a null array.
			return _context.Database.SqlQuery<byte[]>("SELECT GET_FILESTREAM_TRANSACTION_CONTEXT()").Single();
		}

		private static void CopyStreamToContentColumn(Stream sourceStream, FileStoreEntry fileStoreEntry, byte[] token)
		{
			using (var destinationStream = new SqlFileStream(fileStoreEntry.Path, token, FileAccess.Write))
			{
				sourceStream.CopyTo(destinationStream);
			}
		}

		private FileStoreEntry AddNewRowWithEmptyContent()
		{
			return _context.Database
				.SqlQuery<FileStoreEntry>($@"INSERT INTO [dbo].[{EscapeIdentifier(_tableName)}] ([Content])
						OUTPUT INSERTED.[Id] AS Id, INSERTED.[Content].PathName() AS Path
						VALUES (CAST ('' as varbinary(max)))")
				.Single();
		}

		public static string GetCreateTableSql()
		{
			return GetCreateTableSql(_defaultTableName);
		}

		public static string GetCreateTableSql(string tableName)
		{
			// FILESTREAM tables need a ROWGUIDCOL uniqueidentifier column; newid() supplies the Id
			// that AddFile reads back through OUTPUT.
			return $"CREATE TABLE [dbo].[{EscapeIdentifier(tableName)}] ([Id] [uniqueidentifier] ROWGUIDCOL NOT NULL DEFAULT(newid()) PRIMARY KEY NONCLUSTERED, [Content] [varbinary](max) FILESTREAM NOT NULL)";
		}

		public static string GetDropTableSql()
		{
			return GetDropTableSql(_defaultTableName);
		}

		public static string GetDropTableSql(string tableName)
		{
			return $"DROP TABLE IF EXISTS [dbo].[{EscapeIdentifier(tableName)}]";
		}

		private static string EscapeIdentifier(string name)
		{
			// Doubling ] keeps the name inside the brackets, e.g. a]b becomes a]]b; null becomes
			// an empty name.
			return (name ?? string.Empty).Replace("]", "]]");
		}

		/// <summary>
		/// Target of the INSERT with OUTPUT in AddNewRowWithEmptyContent; its property names match
		/// the Id and Path aliases.
		/// </summary>
		private class FileStoreEntry
        {
			public Guid Id { get; set; }
			public string Path { get; set; }
        }
    }
}
