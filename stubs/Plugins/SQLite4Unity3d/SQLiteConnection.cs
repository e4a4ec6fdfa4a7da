// Stand-in for SQLite4Unity3d.SQLiteConnection (sqlite-net under another namespace): the members
// the game calls, handing the SQL to Microsoft.Data.Sqlite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SQLite4Unity3d
{
    public class SQLiteConnection : IDisposable
    {
        readonly SqliteConnection _connection;
        readonly bool _storeDateTimeAsTicks;
        readonly Dictionary<Type, TableMapping> _mappings = new Dictionary<Type, TableMapping>();
        SqliteTransaction _transaction;

        public class ColumnInfo
        {
            public string Name { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        public SQLiteConnection(string databasePath, SQLiteOpenFlags openFlags, bool storeDateTimeAsTicks = false)
        {
            _storeDateTimeAsTicks = storeDateTimeAsTicks;

            SqliteOpenMode mode;
            // Only the Create and ReadWrite bits are read, and Create alone still opens for
            // writing, whereas sqlite-net hands all of openFlags to sqlite3_open_v2, where Create
            // without ReadWrite is refused.
            if ((openFlags & SQLiteOpenFlags.Create) != 0)
                mode = SqliteOpenMode.ReadWriteCreate;
            else if ((openFlags & SQLiteOpenFlags.ReadWrite) != 0)
                mode = SqliteOpenMode.ReadWrite;
            else
                mode = SqliteOpenMode.ReadOnly;

            var builder = new SqliteConnectionStringBuilder
            {
                DataSource = databasePath,
                Mode = mode,
                Pooling = false
            };
            _connection = new SqliteConnection(builder.ToString());
            _connection.Open();
        }

        internal TableMapping GetMapping(Type type)
        {
            if (!_mappings.TryGetValue(type, out var map))
            {
                map = new TableMapping(type);
                _mappings.Add(type, map);
            }
            return map;
        }

        static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        SqliteCommand NewCommand(string sql, params object[] args)
        {
            var command = _connection.CreateCommand();
            command.Transaction = _transaction;
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("@p" + i, args[i]);
            return command;
        }

        int ExecuteNonQuery(string sql, params object[] args)
        {
            using (var command = NewCommand(sql, args))
                return command.ExecuteNonQuery();
        }

        /// <summary>Creates the table of T if it is missing, else adds the mapped columns it lacks.
        /// Returns the number of schema changes made.</summary>
        public int CreateTable<T>()
        {
            var map = GetMapping(typeof(T));
            var existing = GetTableInfo(map.TableName);
            if (existing.Count == 0)
            {
                var decls = string.Join(", ", map.Columns.Select(c => c.SqlDeclaration(_storeDateTimeAsTicks)));
                ExecuteNonQuery("CREATE TABLE IF NOT EXISTS " + Quote(map.TableName) + " (" + decls + ")");
                return 1;
            }

            int added = 0;
            foreach (var column in map.Columns)
            {
                if (existing.Any(e => string.Equals(e.Name, column.Name, StringComparison.OrdinalIgnoreCase)))
                    continue;
                ExecuteNonQuery("ALTER TABLE " + Quote(map.TableName) + " ADD COLUMN " + column.SqlDeclaration(_storeDateTimeAsTicks));
                added++;
            }
            return added;
        }

        public List<ColumnInfo> GetTableInfo(string tableName)
        {
            var result = new List<ColumnInfo>();
            using (var command = NewCommand("PRAGMA table_info(" + Quote(tableName) + ")"))
            using (var reader = command.ExecuteReader())
            {
                int nameOrdinal = reader.GetOrdinal("name");
                while (reader.Read())
                    result.Add(new ColumnInfo { Name = reader.GetString(nameOrdinal) });
            }
            return result;
        }

        public TableQuery<T> Table<T>() where T : new()
        {
            return new TableQuery<T>(this, GetMapping(typeof(T)));
        }

        internal List<T> ReadAll<T>(TableMapping map)
        {
            var rows = new List<T>();
            using (var command = NewCommand("SELECT * FROM " + Quote(map.TableName)))
            using (var reader = command.ExecuteReader())
            {
                var columns = new TableMapping.Column[reader.FieldCount];
                for (int i = 0; i < columns.Length; i++)
                    columns[i] = map.FindColumn(reader.GetName(i));

                while (reader.Read())
                {
                    object row = Activator.CreateInstance(map.MappedType);
                    for (int i = 0; i < columns.Length; i++)
                    {
                        if (columns[i] == null)
                            continue;
                        columns[i].SetValue(row, TableMapping.FromStored(reader.GetValue(i), columns[i].ColumnType));
                    }
                    rows.Add((T)row);
                }
            }
            return rows;
        }

        /// <summary>Inserts each object into the table of its own type, in one transaction;
        /// extra goes between INSERT and INTO (e.g. "OR REPLACE").</summary>
        public int InsertAll(IEnumerable objects, string extra)
        {
            int count = 0;
            using (var transaction = _connection.BeginTransaction())
            {
                _transaction = transaction;
                try
                {
                    foreach (var obj in objects)
                        count += Insert(obj, extra);
                    transaction.Commit();
                }
                finally
                {
                    _transaction = null;
                }
            }
            return count;
        }

        int Insert(object obj, string extra)
        {
            if (obj == null)
                return 0;

            var map = GetMapping(obj.GetType());
            bool replacing = string.Equals(extra?.Trim(), "OR REPLACE", StringComparison.OrdinalIgnoreCase);
            var columns = map.Columns.Where(c => replacing || !c.IsAutoInc).ToArray();
            var args = columns.Select(c => TableMapping.ToStored(c.GetValue(obj), _storeDateTimeAsTicks)).ToArray();

            string sql;
            if (columns.Length == 0)
                sql = "INSERT " + extra + " INTO " + Quote(map.TableName) + " DEFAULT VALUES";
            else
                sql = "INSERT " + extra + " INTO " + Quote(map.TableName)
                    + " (" + string.Join(", ", columns.Select(c => Quote(c.Name))) + ")"
                    + " VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";

            int count = ExecuteNonQuery(sql, args);

            if (map.HasAutoIncPK)
            {
                using (var command = NewCommand("SELECT last_insert_rowid()"))
                {
                    long id = (long)command.ExecuteScalar();
                    map.PK.SetValue(obj, TableMapping.FromStored(id, map.PK.ColumnType));
                }
            }
            return count;
        }

        /// <summary>Deletes the row whose primary key equals the object's.</summary>
        public int Delete(object objectToDelete)
        {
            var map = GetMapping(objectToDelete.GetType());
            if (map.PK == null)
                throw new NotSupportedException("Cannot delete " + map.TableName + ": it has no PK");
            return ExecuteNonQuery("DELETE FROM " + Quote(map.TableName) + " WHERE " + Quote(map.PK.Name) + " = @p0",
                TableMapping.ToStored(map.PK.GetValue(objectToDelete), _storeDateTimeAsTicks));
        }

        public int DeleteAll<T>()
        {
            return ExecuteNonQuery("DELETE FROM " + Quote(GetMapping(typeof(T)).TableName));
        }

        public int DropTable<T>()
        {
            return ExecuteNonQuery("DROP TABLE IF EXISTS " + Quote(GetMapping(typeof(T)).TableName));
        }

        public void Close()
        {
            _connection.Close();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
