// Stand-in for SQLite4Unity3d.TableQuery<T>: the rows of a table, read when enumerated.
using System.Collections;
using System.Collections.Generic;

namespace SQLite4Unity3d
{
    /// <summary>
    /// Only enumeration is offered here; the library's version adds Where, OrderBy, Take and Count.
    /// </summary>
    public class TableQuery<T> : IEnumerable<T>
    {
        readonly SQLiteConnection _connection;
        readonly TableMapping _table;

        internal TableQuery(SQLiteConnection connection, TableMapping table)
        {
            _connection = connection;
            _table = table;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _connection.ReadAll<T>(_table).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
