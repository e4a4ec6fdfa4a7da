/*
 * Keeps a SQLite connection and an in-memory copy of whole tables keyed by row type, and converts
 * between ordinary classes and UltimateData rows, each storing one property of an object under
 * that object's Id. Reads go through GetCachedTableOrCreate, which creates a table if needed and
 * loads it once; AddRecord, AddRecords and RemoveRecord change only the cached lists and a
 * per-type deletion queue. Write runs the queued deletions, then inserts or replaces rows, while
 * Rewrite empties the table first. The UltimateDataToCache methods rebuild typed objects from
 * UltimateData rows grouped by Id via ToClass, and ToUltimate splits an object into such rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class UltimateDataService
{
    /// <summary>
    /// Raised by AddRecords once for every record in the resulting cached list, not only the
    /// changed ones; the empty delegate lets it be invoked with no subscribers.
    /// </summary>
    public static event Action<object> OnRecordChanged = delegate (object a) { };

    /// <summary>
    /// Unity Field Path + fileName
    /// </summary>
    public string FilePath { get; private set; }

    /// <summary>
    /// Null after CloseConnection until CreateConnection runs again; the table methods use it
    /// without a null check.
    /// </summary>
    private SQLite4Unity3d.SQLiteConnection _connection;
    public const float ID_TO_GROUP_FACTOR = 0.000001f;
    public const int ID_TO_GROUP_DIVIDER = 1000000;

    /// <summary>
    /// Row type to the list of all rows loaded or added for it, stored as object so one dictionary
    /// holds every type; readers cast the entry to List&lt;T&gt;.
    /// </summary>
    private readonly Dictionary<Type, object> _chachedTables = new Dictionary<Type, object> ();
    /// <summary>
    /// Row type to the List&lt;T&gt; of rows removed from the cache and waiting to be deleted from
    /// the database by the next Write&lt;T&gt;; AddRecord and AddRecords take a row back out.
    /// </summary>
    private readonly Dictionary<Type, object> _deleteTable = new Dictionary<Type, object>();

    /// <summary>
    /// Resolves the file under persistentDataPath, copying the packaged database there first if it
    /// is absent, then opens the connection.
    /// </summary>
    public UltimateDataService(string databaseName)
    {
        FilePath = SetDataBasePath(databaseName);
        CreateConnection();
        Debug.Log ( "[UltimateDataService] Path: " + FilePath );
    }

    /// <summary>
    /// The two strings are joined as-is, so path has to end with its separator.
    /// </summary>
    public UltimateDataService(string path, string databaseName)
    {
        FilePath = path + databaseName;
        CreateConnection();
        Debug.Log ( "[UltimateDataService] Path: " + FilePath );
    }

    /// <summary>
    /// A second call does nothing because the field is cleared.
    /// </summary>
    public void CloseConnection ()
    {
        if ( _connection == null )
            return;
        _connection.Close ();
        _connection = null;
    }

    /// <summary>
    /// A null or empty path keeps the current FilePath; the file is opened read-write and created
    /// if missing.
    /// </summary>
    public void CreateConnection ( string path = null )
    {
        if ( !string.IsNullOrEmpty ( path ) )
            FilePath = path;
        _connection = new SQLite4Unity3d.SQLiteConnection ( FilePath, SQLite4Unity3d.SQLiteOpenFlags.ReadWrite | SQLite4Unity3d.SQLiteOpenFlags.Create, false );
    }

    /// <summary>
    /// Returns persistentDataPath/databaseName; when that file is absent, it reads the copy packed
    /// in the app's assets through a jar:file URL (the Android APK layout), blocking until the read
    /// completes, and writes the bytes there.
    /// </summary>
    public static string SetDataBasePath(string databaseName)
    {
        string filepath = $"{Application.persistentDataPath}/{databaseName}";
        if ( !File.Exists ( filepath ) )
        {
            Debug.Log ( "Database not in Persistent path" );
            var loadDb = new WWW ( "jar:file://" + Application.dataPath + "!/assets/" + databaseName );
            while ( !loadDb.isDone )
            {
            }

            File.WriteAllBytes ( filepath, loadDb.bytes );
            Debug.Log ( "Database written" );
        }

        return filepath;
    }

    #region GoodAndSafety
    /// <summary>
    /// Returns the live cached list, so callers' edits change the cache directly. The first call
    /// for T creates the table if needed and loads every row; after that the database is not read
    /// again for T until DropCachedData&lt;T&gt;.
    /// </summary>
    public List<T> GetCachedTableOrCreate<T> () where T : new ()
    {
        if (_chachedTables.FirstOrDefault(x => x.Key == typeof(T)).Value is not List<T> cachedTable)
        {
            _connection.CreateTable<T>();
            cachedTable = _connection.Table<T>().ToList();
            _chachedTables.Add(typeof(T), cachedTable);
        }
        return cachedTable;
    }

    /// <summary>
    /// Looks the table up under its Table attribute name, or the class name without one, and
    /// reports false when no columns come back.
    /// </summary>
    public bool IsTableExist<T> ()
    {
        var type = typeof(T);

        var attribute = type.GetCustomAttributes(typeof(SQLite4Unity3d.TableAttribute), true).FirstOrDefault() as SQLite4Unity3d.TableAttribute;

        var name = attribute != null ? attribute.Name : type.Name;

        var tableInfo = _connection.GetTableInfo(name);
        if ( tableInfo == null || tableInfo.Count == 0 )
            return false;
        return true;
    }
    /// <summary>
    /// The next read reloads T from the database, so unwritten cache edits for T are lost; queued
    /// deletions stay queued.
    /// </summary>
    public void DropCachedData<T> ()
    {
        _chachedTables.Remove(typeof(T));
    }
    /// <summary>
    /// With no argument it writes the whole cached list. Rows are inserted or replace the rows they
    /// conflict with; stored rows absent from datas and not queued for deletion stay as they are.
    /// </summary>
    public void Write<T> ( IEnumerable<T>datas = null ) where T : new ()
    {
        if ( datas == null )
            datas = GetCachedTableOrCreate<T> ();

        if ( datas == null )
        {
            Debug.LogError ( "Try to Write All" );
            return;
        }
        
        // Ensures the table exists before deleting or inserting.
        _connection.CreateTable<T>();
        // Deletions run before the insert, so a row both queued and present in datas ends up
        // stored; the queue is cleared only after every delete has run.
        if ( _deleteTable.FirstOrDefault ( x => x.Key == typeof ( T ) ).Value is List<T> deleteTable )
        {
            foreach ( var tableRecord in deleteTable )
            {
                _connection.Delete ( tableRecord );
            }
            deleteTable.Clear ();
        }

        _connection.InsertAll(datas, "OR REPLACE");
    }

    /// <summary>
    /// Replaces the table's whole contents with datas, by default the cached list; rows not in
    /// datas disappear, and T's deletion queue is left untouched.
    /// </summary>
    public void Rewrite<T>(IEnumerable<T> datas = null) where T : new ()
    {
        if (datas == null)
            datas = GetCachedTableOrCreate<T>();

        if (datas == null)
        {
            Debug.LogError("Try to Write Null");
            return;
        }
        
        // CreateTable's return value is only logged.
        var addedSchemaEntries = _connection.CreateTable<T>();
        Debug.Log($"[UltimateDataBase] Create time {addedSchemaEntries}");

        _connection.DeleteAll<T>();
        _connection.InsertAll(datas, "OR REPLACE");
    }

    /// <summary>
    /// Leaves the table empty but keeps the cached list for T, so a later Write&lt;T&gt; with no
    /// argument puts those rows back.
    /// </summary>
    public void FormatTable<T> () where T : new ()
    {
        _connection.DropTable<T> ();
        _connection.CreateTable<T> ();
    }

    /// <summary>
    /// Merges a batch into the cached list only: for each non-null record the first cached row that
    /// comparer(cached, new) matches is replaced in place by howToChange(cached, new), otherwise
    /// the record is appended. E.g. cache [A1, B2] and input [B5, C1] with a key comparer give [A1,
    /// howToChange(B2, B5), C1].
    /// </summary>
    public void AddRecords<T>(List<T> recordsToAdd, Func<T, T, bool> comparer, Func<T, T, T> howToChange) where T : new ()
    {
        var recordApplication = GetCachedTableOrCreate<T>();

        var deleteTable = _deleteTable.FirstOrDefault(x => x.Key == typeof(T)).Value as List<T>;
        
        foreach (var targetRecord in recordsToAdd)
        {
            if (targetRecord == null)
                continue;
            // A record re-added after RemoveRecord is taken out of the deletion queue (compared
            // with Equals), so the next Write does not delete it.
            if (deleteTable?.Contains(targetRecord) == true)
                deleteTable.Remove(targetRecord);
            
            // The scan runs over the list as it is being changed, so a record appended earlier in
            // the same batch can be matched by a later one.
            T sourceRecord = default(T);
            foreach (var record in recordApplication)
                if (comparer(record, targetRecord))
                {
                    sourceRecord = record;
                    break;
                }

            if (sourceRecord == null)
                recordApplication.Add(targetRecord);
            else
                recordApplication[recordApplication.IndexOf(sourceRecord)] = howToChange(sourceRecord, targetRecord);
        }

        // Stores the same list object again; the cache entry already pointed to it.
        InsertOrReplaceCaches(recordApplication);
        foreach (var record in recordApplication)
            OnRecordChanged(record);
    }

    /// <summary>
    /// The first cached row satisfying comparer is removed and predicate(found, record) is appended
    /// at the end of the list; with no match record itself is appended. Only the cache changes and
    /// OnRecordChanged is not raised.
    /// </summary>
    public void AddRecord<T> ( T record, Func<T, bool> comparer, Func<T, T, T> predicate ) where T : new ()
    {
        var cachedTable = GetCachedTableOrCreate<T> ();

        var deleteTable = _deleteTable.FirstOrDefault ( x => x.Key == typeof ( T ) ).Value as List<T>;

        if ( cachedTable == null )
        {
            InsertOrReplaceCache ( record );
            return;
        }

        var foundRecord = cachedTable.FirstOrDefault ( comparer );
        if ( foundRecord == null )
            foundRecord = record;
        else
        {
            var merged = predicate ( foundRecord, record );
            cachedTable.Remove ( foundRecord );
            foundRecord = merged;
        }

        // The queue check uses the merged or new object, not necessarily the record passed in.
        if ( deleteTable?.Contains ( foundRecord ) == true )
            deleteTable.Remove ( foundRecord );

        InsertOrReplaceCache ( foundRecord );
    }

    /// <summary>
    /// Removes obj from the cached list and queues it once for deletion by the next Write&lt;T&gt;;
    /// the database is not touched now. Both steps compare with Equals, so obj must be the cached
    /// instance or equal to it.
    /// </summary>
    public void RemoveRecord<T> ( T obj ) where T : new ()
    {
        var cachedTable = GetCachedTableOrCreate<T>();

        var deleteTable = _deleteTable.FirstOrDefault ( x => x.Key == typeof ( T ) ).Value as List<T>;

        if ( deleteTable == null )
            _deleteTable.Add ( typeof ( T ), new List<T> { obj } );
        else if ( !deleteTable.Contains ( obj ) )
            deleteTable.Add ( obj );


        if (cachedTable != null)
            cachedTable.Remove(obj);
    }

    /// <summary>
    /// Reads the table named after the class, ignoring any Table attribute; true only when each
    /// given name is a column, and true for an empty names array.
    /// </summary>
    public bool IsColumnExist<T> ( params string[] names )
    {
        var col = _connection.GetTableInfo ( typeof ( T ).Name );
        return names.All ( t => col.Any ( x => x.Name == t ) );
    }


    /// <summary>
    /// Moves item to the end of T's cached list, removing an equal element first so it is not
    /// duplicated; without a cache entry the table is loaded and item appended.
    /// </summary>
    public void InsertOrReplaceCache<T> ( T item ) where T : new ()
    {
        var cachedTable = _chachedTables.FirstOrDefault ( x => x.Key == typeof ( T ) ).Value as List<T>;

        if ( cachedTable == null )
        {
            cachedTable = GetCachedTableOrCreate<T> ();
            cachedTable.Add ( item );

            InsertOrReplaceCaches ( cachedTable );
            return;
        }

        cachedTable.Remove(item);
        cachedTable.Add(item);
    }
    /// <summary>
    /// Replaces T's cache entry with newTable as given.
    /// </summary>
    public void InsertOrReplaceCaches<T>(IEnumerable<T> newTable) where T : new ()
    {
        var cachedTable = _chachedTables.FirstOrDefault(x => x.Key == typeof(T)).Value;
        if ( cachedTable == null )
            _chachedTables.Add ( typeof ( T ), newTable );
        else
            _chachedTables[typeof(T)] = newTable;
    }
    /// <summary>
    /// Searches the cached list with the compiled predicate; an empty cache gives default, and
    /// TName only decides whether that case is logged (when it equals T).
    /// </summary>
    public T GetRecord<T, TName> ( Expression<Func<T, bool>> predicateExpression ) where T : new ()
    {
        var cachedTable = GetCachedTableOrCreate<T>();

        if ( cachedTable != null && cachedTable.Count != 0)
        {
            return cachedTable.FirstOrDefault ( predicateExpression.Compile () );
        }

        if ( typeof(T) == typeof(TName) )
            Debug.Log ( $"Table [{typeof ( T ).Name}] Didnt exist on Path: {FilePath} " );

        return default ( T );
    }


    /// <summary>
    /// An empty cache with TName equal to T gives null; otherwise, if T has an Id property, T is
    /// rebuilt from all UltimateData rows and cached.
    /// </summary>
    public List<T> GetTable<T, TName>() where T : new ()
    {
        var cachedTable = GetCachedTableOrCreate<T>();
        if (cachedTable.Count != 0)
        {
            return cachedTable;
        }

        if ( typeof ( T ) == typeof ( TName ) )
        {
            Debug.Log ( $"Table [{typeof ( T ).Name}] Didnt exist on Path: {FilePath} " );
            return null;
        }

        Debug.LogWarning ( $"Cached table [{typeof ( T ).Name}] not found. Try to UltimateDataToCache() First" );
        var idN = typeof ( T ).GetProperties ().FirstOrDefault ( x => x.Name == "Id" );
        if ( idN != null )
        {
            cachedTable = UltimateDataToCache<T> ();
            return cachedTable;
        }

        return null;
    }

    public T[] GetRecords<T> ( Expression<Func<T, bool>> predicateExpression ) where T : new ()
    {
        return GetRecords<T, T> ( predicateExpression );
    }

    /// <summary>
    /// Same fallback as GetTable, narrowed by the predicate: the value compared in its top-level
    /// binary expression picks which UltimateData to load. E.g. x =&gt; x.Id == 2000015 yields
    /// "2000015", a positive int, so only Ids 2000000 to 2999999 are loaded; x =&gt; x.Name ==
    /// "Axe" yields "Axe", which loads the group of the first UltimateData row whose Value is
    /// "Axe".
    /// </summary>
    public T[] GetRecords<T, TName> ( Expression<Func<T, bool>> predicateExpression ) where T : new ()
    {
        var cachedTable = GetCachedTableOrCreate<T>();

        if ( cachedTable != null && cachedTable.Count != 0)
            return cachedTable.Where ( predicateExpression.Compile () ).ToArray ();

        
        if ( typeof(T) == typeof(TName) )
        {
            Debug.Log ( $"Table [{typeof ( T ).Name}] Didnt exist on Path: {FilePath} " );
            return null;
        }

        Debug.LogWarning ( $"Cached table [{typeof ( T ).Name}] not found. Try to UltimateDataToCache() First" );
        var idN = typeof ( T ).GetProperties ().FirstOrDefault ( x => x.Name == "Id" );
        if ( idN != null )
        {
            var expressionBody = predicateExpression.Body as BinaryExpression;
            string expressionValue = GetExpressionValue ( expressionBody );

            // Text that does not parse, or parses to zero or less, is treated as a name.
            int id = -1;
            int.TryParse ( expressionValue, out id );
            cachedTable = id > 0 ? UltimateDataToCache<T, TName> ( id ) : UltimateDataToCache<T, TName> ( expressionValue );
        }

        // Filtered again with the full predicate, since the loaded group can hold other objects.
        if ( cachedTable != null && cachedTable.Count != 0 )
            return cachedTable.Where ( predicateExpression.Compile () ).ToArray ();
        return null;
    }

    /// <summary>
    /// Tries the cache first; with no match and an Id property on T, loads the UltimateData group
    /// containing id, replaces T's cache with the objects built from it and searches again.
    /// </summary>
    public T GetUltimateRecord<T, TName> ( int id, Expression<Func<T, bool>> predicateExpression ) where T : new ()
    {
        var record = GetRecord<T,TName> ( predicateExpression );
        if ( record != null )
            return record;
        
        var idN = typeof ( T ).GetProperties ().FirstOrDefault ( x => x.Name == "Id" );
        if ( idN != null )
        {
            var cachedTable = UltimateDataToCache<T, TName>(id);
            record = cachedTable.FirstOrDefault ( predicateExpression.Compile () );
        }

        return record;
    }

    /// <summary>
    /// Returns the text of the compared value: a constant on the right, else on the left, else a
    /// member access on the right, else on the left; empty when none applies or the expression is
    /// null. For x =&gt; x.Id == 5 the right side is the constant 5, giving "5".
    /// </summary>
    public string GetExpressionValue ( BinaryExpression binaryExpression)
    {
        var expressionValue = string.Empty;
        if (binaryExpression == null)
            return expressionValue;

        var constantExpression = binaryExpression.Right as ConstantExpression;
        if ( constantExpression != null )
        {
            expressionValue = constantExpression.Value.ToString ();
            return expressionValue;
        }
        var constantExpressionLeft = binaryExpression.Left as ConstantExpression;
        if ( constantExpressionLeft != null )
        {
            expressionValue = constantExpressionLeft.Value.ToString ();
            return expressionValue;
        }

        var expression = binaryExpression.Right as MemberExpression;
        if ( expression != null )
        {
            expressionValue = GetValue<object> ( expression ).ToString ();
            return expressionValue;
        }
        
        var expressionLeft = binaryExpression.Left as MemberExpression;
        if ( expressionLeft != null )
        {
            expressionValue = GetValue<object> ( expressionLeft ).ToString ();
            return expressionValue;
        }
        
        Debug.Log ( "Get Expression Value Failed" );
        
        return expressionValue;
    }
    /// <summary>
    /// Evaluates a member access that uses no lambda parameter, such as a captured local, by
    /// compiling it into a parameterless lambda; converting to object lets value-type members be
    /// read.
    /// </summary>
    private static T GetValue<T> ( MemberExpression member )
    {
        var objectMember = Expression.Convert(member, typeof ( T ));
        var getterLambda = Expression.Lambda<Func<T>> ( objectMember );
        var getter = getterLambda.Compile ();
        return getter.Invoke();
    }


    /// <summary>
    /// Searches only the cached list, with no UltimateData fallback; default when nothing matches.
    /// </summary>
    public T GetRecord<T> ( Func<T, bool> predicate) where T : new ()
    {
        var cachedTable = GetCachedTableOrCreate<T>();
        return cachedTable == null ? default ( T ) : cachedTable.FirstOrDefault ( predicate );
    }
    

    /// <summary>
    /// Integer division picks the group: 2000015 / 1000000 = 2, so Ids 2000000 to 2999999 load;
    /// truncation puts -999999 to 999999 together in group 0. One T is built per distinct Id and
    /// replaces T's cache.
    /// </summary>
    public List<T> UltimateDataToCache<T, TName> ( int id ) where T : new ()
    {
        var group = ( GetRecords<UltimateData, TName> ( x => x.Id / ID_TO_GROUP_DIVIDER == id / ID_TO_GROUP_DIVIDER ) ?? new UltimateData[0] )
            .OrderBy ( x => x.Id ).ToArray ();

        // One row per distinct Id, in ascending order because group is already sorted.
        var idList = group.GroupBy ( x => x.Id ).Select ( x => x.First () ).ToArray ();

        var dicoList = new List<UltimateData>[idList.Length];
        for ( int i = 0; i < idList.Length; i++ )
            dicoList[i] = new List<UltimateData> ( 3 );

        // Sorting keeps each Id's rows contiguous, so walking t through group fills bucket i with
        // exactly the i-th Id's rows. E.g. Ids [7, 7, 9] give buckets [[7, 7], [9]].
        for ( int i = 0, t = 0; i < idList.Length; i++ )
            for ( int j = 0; j < group.Count ( x => x.Id == idList[i].Id ); j++ )
            {
                dicoList[i].Add ( group[t] );
                t++;
            }

        var cachedTable = dicoList.ToClass<T> ().Where ( x => x != null ).ToList ();
        InsertOrReplaceCaches ( cachedTable );
        return cachedTable;
    }

    /// <summary>
    /// Loads the Id group of the first cached UltimateData row whose Value equals name; null when
    /// none has it.
    /// </summary>
    public List<T> UltimateDataToCache<T, TName> ( string name ) where T : new ()
    {
        var idRecord = GetRecord<UltimateData>(x => x.Value == name);
        if ( idRecord == null )
            return null;
        return UltimateDataToCache<T, TName> ( idRecord.Id );
    }

    /// <summary>
    /// Same bucketing over the whole cached UltimateData table, so every Id becomes one T in the
    /// new cache.
    /// </summary>
    public List<T> UltimateDataToCache<T>() where T : new()
    {
        var group = GetCachedTableOrCreate<UltimateData>()
            .OrderBy(x => x.Id).ToArray();

        var idList = group.GroupBy(x => x.Id).Select(x => x.First()).ToArray();

        var dicoList = new List<UltimateData>[idList.Length];
        for (int i = 0; i < idList.Length; i++)
            dicoList[i] = new List<UltimateData>(3);

        for (int i = 0, t = 0; i < idList.Length; i++)
            for (int j = 0; j < group.Count(x => x.Id == idList[i].Id); j++)
            {
                dicoList[i].Add(group[t]);
                t++;
            }

        var cachedTable = dicoList.ToClass<T>().ToList();
        InsertOrReplaceCaches (cachedTable);
        return cachedTable;
    }

    #endregion
}

/// <summary>
/// Reflection-based conversion between objects and UltimateData rows, matching public properties to
/// rows by PropertyName.
/// </summary>
public static class UltimateExtensions
{
    /// <summary>
    /// Fills each public property from the first row named after it: enums through Enum.Parse, an
    /// Id property from that row's Id column (only when a row is named Id), the rest through
    /// Convert.ChangeType. Properties without a row keep their default.
    /// </summary>
    public static T ToClass<T> ( this IEnumerable<UltimateData> datas ) where T : new ()
    {
        var instance = new T ();
        var properties = typeof ( T ).GetProperties ();
        for ( int i = 0; i < properties.Length; i++ )
        {
            var record = datas.FirstOrDefault ( x => x.PropertyName == properties[i].Name );
            if ( record != null )
            {
                if ( properties[i].PropertyType.BaseType == typeof ( Enum ) )
                    properties[i].SetValue ( instance, Enum.Parse ( properties[i].PropertyType, record.Value ) );
                else if ( properties[i].Name == "Id" )
                    properties[i].SetValue ( instance, Convert.ChangeType ( record.Id, properties[i].PropertyType ) );
                else
                    properties[i].SetValue ( instance, Convert.ChangeType ( record.Value, properties[i].PropertyType ) );
            }
        }
        return instance;
    }

    /// <summary>
    /// Builds one T per bucket; Id always comes from the bucket's first row, so each bucket needs
    /// at least one row, and rows with null or empty Value are skipped, leaving the default.
    /// </summary>
    public static T[] ToClass<T> ( this List<UltimateData>[] datas ) where T : new ()
    {
        var result = new T[datas.Length];
        var properties = typeof ( T ).GetProperties ();
        for ( int j = 0; j < datas.Length; j++ )
        {
            result[j] = new T ();

            for ( int i = 0; i < properties.Length; i++ )
            {
                if ( properties[i].Name == "Id" )
                {
                    properties[i].SetValue ( result[j], Convert.ChangeType ( datas[j][0].Id, properties[i].PropertyType ) );
                    continue;
                }

                var record = datas[j].FirstOrDefault(x => x.PropertyName == properties[i].Name);
                if ( record != null )
                {
                    if ( properties[i].PropertyType.BaseType == typeof ( Enum ) )
                        properties[i].SetValue ( result[j], Enum.Parse ( properties[i].PropertyType, record.Value ) );
                    else if(!string.IsNullOrEmpty(record.Value))
                        properties[i].SetValue ( result[j], Convert.ChangeType ( record.Value, properties[i].PropertyType ) );
                }
            }
        }

        return result;
    }

    /// <summary>
    /// One row per public property, all sharing id, each value stored as ToString() text or null;
    /// the bucket form of ToClass reverses this by PropertyName.
    /// </summary>
    public static IEnumerable<UltimateData> ToUltimate<T> ( this T data, int id ) where T : new ()
    {
        var properties = typeof(T).GetProperties();
        UltimateData[] datas = new UltimateData[properties.Length];
        for (int i = 0; i < properties.Length; i++)
            datas[i] = new UltimateData()
            {
                Id = id,
                PropertyName = properties[i].Name,
                Value = properties[i].GetValue(data)?.ToString(),
            };

        return datas;
    }
}
