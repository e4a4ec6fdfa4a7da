/*
 * Stores placed build grids and their pivots in the game database, and offers generic helpers that
 * write or read any type as an XML file. Save first checks that the MatrixData table has a
 * RootInstanceId column and calls FormatTable when it does not. It then hands the placed objects,
 * even none, and a non-empty pivot array to GameDataBase.Rewrite. MatrixData holds one placed
 * object per row and MatrixPivot one row per grid. Both keep vectors as strings and parse them
 * lazily into cached Vector3 fields when read.
 */
namespace GALMEZA.Game.Build
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using static DataBase.DataBaseManager;
    using GALMEZA.Patterns;
    using UnityEngine;
    using Debug = UnityEngine.Debug;

    public static class SaveLoadMatrix
    {
        private static readonly string filename = "matrix.txt";

        /// <summary>
        /// Equals treats two rows as equal when their ObjectId and MatrixId match, even if they
        /// are distinct instances. They also share a hash, because the
        /// hash is built from ObjectId concatenated with MatrixId: "wall" and 3 give "wall3".
        /// </summary>
        public class SameMatrix : IEqualityComparer<MatrixData>
        {
            public bool Equals(MatrixData b1, MatrixData b2)
            {
                return b1 == b2 || (b1 != null && b2 != null && b1.ObjectId == b2.ObjectId && b1.MatrixId == b2.MatrixId);
            }

            public int GetHashCode(MatrixData bx)
            {
                return (bx.ObjectId + bx.MatrixId).GetHashCode();
            }
        }

        private static string fullPath => "Assets/StreamingAssets/" + filename;

        public static void Save(List<SerializableMatrix> serialMatrix)
        {
        }

        public static void Save(List<MatrixData> data, MatrixPivot[] pivots)
        {
            // The column check runs before any write so that rows carrying RootInstanceId are not
            // written into a table lacking that column.
            if (!GameDataBase.IsColumnExist<MatrixData>(nameof(MatrixData.RootInstanceId)))
            {
                Debug.LogError("MatrixData !IsColumnExist RootInstanceId");
                GameDataBase.FormatTable<MatrixData>();
            }

            // Both arguments must be non-null, since Count and Length are read directly. An empty
            // MatrixData list is logged and still written, so pieces all removed stay removed; an
            // empty pivot array is only logged, and no Rewrite call is made for it.
            if (data.Count == 0)
            {
                Debug.LogError("[SaveLoadMatrix] Try To save Empty MatrixData");
            }
            GameDataBase.Rewrite<MatrixData>(data);

            if (pivots.Length > 0)
            {
                GameDataBase.Rewrite<MatrixPivot>(pivots);
            }
            else
            {
                Debug.LogError("[SaveLoadMatrix] Try to save NULL");
            }
        }

        #region UnityParser
        /// <summary>
        /// With append false the file is overwritten. The writer is closed in finally even if
        /// serialization throws, and the exception still reaches the caller.
        /// </summary>
        public static void WriteToXmlFile<T>(string filePath, T objectToWrite, bool append = false) where T : new()
        {
            TextWriter writer = null;
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                writer = new StreamWriter(filePath, append);
                serializer.Serialize(writer, objectToWrite);
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        /// <summary>
        /// Any failure, such as a missing file or malformed XML, is logged and answered with a
        /// fresh new T(), which is why T needs a parameterless constructor. Callers cannot tell a
        /// failed read from an empty result.
        /// </summary>
        public static T ReadFromXmlFile<T>(string filePath) where T : new()
        {
            TextReader reader = null;
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                reader = new StreamReader(filePath);
                return (T) serializer.Deserialize(reader);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return new T();
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }
        #endregion

        /// <summary>
        /// One placed object: InstanceId is the primary key and MatrixId ties it to a pivot row.
        /// Position, rotation and MatrixPosition are kept as text for storage.
        /// </summary>
        public class MatrixData
        {
            private Vector3 _matrixPosition;
            private Vector3 _eulerRotation;
            private Vector3 _parsedPosition;

            /// <summary>
            /// Leaves both instance ids at 0 and every text field empty, giving a blank row object.
            /// </summary>
            public MatrixData()
            {
                ObjectId = string.Empty;
                MatrixId = 0;
                Rotation = string.Empty;
                Position = string.Empty;
                MatrixPosition = string.Empty;
            }

            public MatrixData(int MatrixId, string ObjectId, Vector3 Position, Vector3 EulerRotation,
                string MatrixPosition, int InstanceId, int RootInstanceId)
            {
                this.ObjectId = ObjectId;
                this.MatrixId = MatrixId;
                this.InstanceId = InstanceId;
                this.RootInstanceId = RootInstanceId;
                // "F3" writes each component with three decimals, so a rotation of (0, 90, 0) is
                // stored as "(0.000, 90.000, 0.000)".
                this.Rotation = EulerRotation.ToString("F3");
                this.Position = Position.ToString("F3");
                this.MatrixPosition = MatrixPosition;
            }

            [SQLite4Unity3d.PrimaryKey]
            public int InstanceId { get; set; }

            public int RootInstanceId { get; set; }
            
            public string ObjectId { get; set; }

            public int MatrixId { get; set; }

            public string MatrixPosition { get; private set; }

            /// <summary>
            /// The Ignore attribute keeps this out of the table; only the MatrixPosition string is
            /// stored.
            /// </summary>
            [SQLite4Unity3d.Ignore]
            public Vector3 ParsedMatrixPosition
            {
                get
                {
                    // Vector3.zero doubles as the "not parsed yet" mark. A value that really is
                    // zero is therefore parsed from the string again on every read, and assigning
                    // zero through the setter makes the next read fall back to the string.
                    if (_matrixPosition == Vector3.zero)
                    {
                        _matrixPosition = MatrixPosition.ToVector(Vector3.zero);
                    }
                    ;
                    return _matrixPosition;
                }
                set { _matrixPosition = value; }
            }

            public string Rotation { get; private set; }

            public Vector3 EulerRotation
            {
                get
                {
                    if (_eulerRotation == Vector3.zero)
                    {
                        _eulerRotation = Rotation.ToVector(Vector3.zero);
                    }
                    return _eulerRotation;
                }
            }

            public string Position { get; private set; }

            public Vector3 ParsedPosition
            {
                get
                {
                    if (_parsedPosition == Vector3.zero)
                    {
                        _parsedPosition = Position.ToVector(Vector3.zero);
                    }
                    ;
                    return _parsedPosition;
                }
            }

            public override string ToString()
            {
                return $"[MatrixData] InstanceId {InstanceId}, ObjectId {ObjectId}, MatrixId {MatrixId}";
            }
        }

        /// <summary>
        /// One row per grid, keyed by MatrixId, holding the grid's rotation and size as text.
        /// MatrixSize and EulerRotation cache their parsed values under the same
        /// zero-means-unparsed rule as MatrixData.
        /// </summary>
        public class MatrixPivot
        {
            private Vector3 _cachedSize;
            private Vector3 _eulerRotation;

            public MatrixPivot()
            {
                MatrixId = 0;
                Rotation = string.Empty;
                Size = string.Empty;
            }

            public MatrixPivot(int MatrixId, Vector3 EulerRotation, string Size)
            {
                this.MatrixId = MatrixId;
                this.Rotation = EulerRotation.ToString("F3");
                this.Size = Size;
            }

            [SQLite4Unity3d.PrimaryKey]
            public int MatrixId { get; set; }

            public string Size { get; set; }

            [SQLite4Unity3d.Ignore]
            public Vector3 MatrixSize
            {
                get
                {
                    if (_cachedSize == Vector3.zero)
                    {
                        _cachedSize = Size.ToVector(Vector3.zero);
                    }
                    ;
                    return _cachedSize;
                }
                set { _cachedSize = value; }
            }

            public string Rotation { get; private set; }

            public Vector3 EulerRotation
            {
                get
                {
                    if (_eulerRotation == Vector3.zero)
                    {
                        _eulerRotation = Rotation.ToVector(Vector3.zero);
                    }
                    return _eulerRotation;
                }
            }
        }
    }
}
