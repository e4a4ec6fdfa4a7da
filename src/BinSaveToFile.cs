/*
 * Keeps a Hashtable of saved values in memory and persists it to one file at FilePath with
 * BinaryFormatter. The table is read from disk lazily on first use of CurrentRecords. After that,
 * SetKey, GetKey, DeleteKey and HasKey work only on the in-memory copy, and nothing reaches the
 * file until WriteAll rewrites the whole file from the table.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class BinSaveToFile
    {
        public readonly string FilePath;
        public Hashtable _currentRecords = null;
        public BinSaveToFile(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Removes a file by path without touching any instance's cached table, so an already
        /// loaded CurrentRecords keeps its entries.
        /// </summary>
        public static void DeleteFile(string filePath)
        {
                try
                {
                    File.Delete(filePath);
                }
                catch (System.Runtime.Serialization.SerializationException SerEx)
                {
                    Debug.Log("Exeption: " + SerEx.Message);
                    throw;
                }
        }

        /// <summary>
        /// Passing null writes CurrentRecords, so callers change keys first and then call this.
        /// FileMode.Create truncates any existing file, so the file holds only the table passed in,
        /// not a merge with its old content.
        /// </summary>
        public void WriteAll(Hashtable obj = null)
        { // Проверка объекта на null
            if (obj == null) { obj = CurrentRecords; }
            FileStream fileStream = new FileStream(FilePath, FileMode.Create);
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            try
            {
                binaryFormatter.Serialize(fileStream, obj);
            }
            catch (System.Runtime.Serialization.SerializationException SerEx)
            {
                Debug.Log("Exeption: " + SerEx.Message);
                throw;
            }
            finally
            {
                fileStream.Close();
            }
        }

        /// <summary>
        /// A null result from Load (no file), or a deserialized object that is not a Hashtable,
        /// falls back to a new empty table, so this getter never returns null.
        /// </summary>
        public Hashtable CurrentRecords
        {
            get
            {
                if (_currentRecords == null)
                {
                    _currentRecords = Load() as Hashtable;
                }

                if (_currentRecords == null)
                {
                    _currentRecords = new Hashtable();
                }

                return _currentRecords;
            }
        }

        /// <summary>
        /// Remove then Add makes this an overwrite, since Hashtable.Add alone throws on a duplicate
        /// key.
        /// </summary>
        public void SetKey(string key, object value)
        {
            if (CurrentRecords != null && CurrentRecords.ContainsKey(key))
            {
                CurrentRecords.Remove(key);
            }

            CurrentRecords.Add(key, value);
        }

        public object GetKey(string key)
        {
            if (CurrentRecords != null)
            {
                foreach (DictionaryEntry content in CurrentRecords)
                {
                    // Every entry is scanned and its key is cast to string before comparing, so
                    // lookup time grows with the table size.
                    if ((string)content.Key == key)
                    {
                        return content.Value;
                    }
                }
            }
            return null;
        }


        public void DeleteKey(string key)
        {
            if (CurrentRecords != null)
            {
                CurrentRecords.Remove(key);
            }
        }

        public bool HasKey(string key)
        {
            return CurrentRecords.ContainsKey(key);
        }

        public object Load()
        {
            object loadedObj = new Hashtable();
            if (!File.Exists(FilePath))
            {
                return null;
            }

            FileStream fileStream = new FileStream(FilePath, FileMode.OpenOrCreate);
            try
            {
                // A file of zero or one byte is not deserialized and yields an empty Hashtable,
                // whereas a missing file yields null.
                if (fileStream.Length > 1)
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    loadedObj = binaryFormatter.Deserialize(fileStream);
                }
            }
            catch (System.Runtime.Serialization.SerializationException SerEx)
            {
                Debug.Log("Exeption: " + SerEx.Message);
                throw;
            }
            finally
            {
                fileStream.Close();
            }
            return loadedObj;
        }
}
