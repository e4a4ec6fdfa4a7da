/*
 * Static helpers in one class. The fade, wait and download coroutines do nothing until a
 * MonoBehaviour runs them with StartCoroutine, and they return results only through callbacks. The
 * other members cover rounding, clamping and comparing values, reading and writing files and XML,
 * and blocking network checks. The nested Ping and XmlSerial classes share no state with the rest,
 * and every XML read goes through CreateSafeReader.
 */
namespace GALMEZA.Patterns
{
	using System;
	using System.Net;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.IO;
	using System.Reflection;
	using System.Xml;
	using System.Xml.Serialization;

	using UnityEngine;
	using UnityEngine.Networking;
	using UnityEngine.UI;
	using GALMEZA.Reusable;

	public static class Base
	{
		/// <summary>
		/// Color.black is (0,0,0,1), so only alpha changes, by speedPerSecond per second. A
		/// positive speed fades in until alpha reaches 0.99, a negative one fades out until alpha
		/// falls to 0.01, and zero returns at once.
		/// </summary>
		public static IEnumerator AlphaFade(this Graphic img, float speedPerSecond)
		{
			if (speedPerSecond == 0f)
				yield break;

			while (speedPerSecond > 0 ? img.color.a < 0.99f : img.color.a > 0.01)
			{
				img.color += Color.black * Time.deltaTime * speedPerSecond;
				yield return null;
			}
		}

		public static IEnumerator ColorFade(this Graphic img,Color target, float duration,Action callback = null)
		{
			if (duration <= 0f)
				yield break;

			float durationLast = duration;
			while (durationLast > 0)
			{
				durationLast -= Time.deltaTime;
				// The current color is fed back in each frame and Lerp clamps its factor, so the
				// color closes in on target and equals it once durationLast reaches zero. A
				// non-positive duration exits without calling callback.
				img.color = Color.Lerp(target, img.color, durationLast / duration);
				yield return null;
			}
			callback?.Invoke();
		}

		/// <summary>
		/// For example, 25 with min 0 and max 50 gives 0.5, and 120 with the defaults gives 1.
		/// </summary>
		public static float Percents(this float value, float min = 0, float max = 100)
		{
			return Mathf.Clamp((value - min) / (max - min), 0, 1);
		}

		public static Vector3 Random(Vector3 min, Vector3 max)
		{
			return new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
		}

		/// <summary>
		/// Indexes the array as [x][z][y] and checks bounds only against the first sub-arrays, so
		/// every row must have the same lengths.
		/// </summary>
		public static bool CheckOutOfRange<T>(this T[][][] mas, int x, int y, int z)
		{
			if (x < 0 || z < 0 || y < 0)
				return true;
			if (mas.Length - 1 < x)
				return true;
			if (mas[0].Length - 1 < z)
				return true;
			if (mas[0][0].Length - 1 < y)
				return true;
			return false;
		}

		public static float ClampAngle(float angle, float min, float max)
		{
			// Angles below 90 or above 270 are moved into -180..180 together with the limits, so a
			// range that crosses 0 clamps as expected. For example, 280 with min 300 and max 60
			// becomes -80 against -60..60, clamps to -60 and returns 300.
			if (angle < 90 || angle > 270)
			{
				if (angle > 180) angle -= 360;
				if (max > 180) max -= 360;
				if (min > 180) min -= 360;
			}
			angle = Mathf.Clamp(angle, min, max);
			if (angle < 0) angle += 360;
			return angle;
		}

		public static IEnumerator GetFileInStreamingAssets(string path,Action<string> fileCallback)
		{
			WWW www = new WWW(path);

			while (!www.isDone)
				yield return null;

			fileCallback(www.text);
			www.Dispose();
			yield return null;
		}

		public static void DrawBox(Vector3 position, Vector3 extends, Quaternion rotation, Color color = new Color())
		{
			// s is half the rotated size, so position - s and position + s are opposite corners.
			// The first three lines are the edges meeting at the near corner and the last three
			// are the edges meeting at the far corner.
			Vector3 s = rotation * extends / 2;

			Debug.DrawLine(rotation * (Vector3.right * extends.x) + (position - s), position - s, color);
			Debug.DrawLine(rotation * (Vector3.forward * extends.z) + (position - s), position - s, color);
			Debug.DrawLine(rotation * (Vector3.up * extends.y) + (position - s), position - s, color);

			Debug.DrawLine(rotation * (Vector3.right * extends.x + Vector3.forward * extends.z) + (position - s), position + s, color);
			Debug.DrawLine(rotation * (Vector3.forward * extends.z + Vector3.up * extends.y) + (position - s), position + s, color);
			Debug.DrawLine(rotation * (Vector3.up * extends.y + Vector3.right * extends.x) + (position - s), position + s, color);
		}

		public static IEnumerator GetFileInStreamingAssets(string path, Action<byte[]> fileCallback)
		{
			WWW www = new WWW(path);

			while (!www.isDone)
				yield return null;

			fileCallback(www.bytes);
			www.Dispose();
			yield return null;
		}
		
		/// <summary>
		/// Index 0 is written first, so on a little-endian platform ToBitArray(5) gives "101"
		/// followed by 29 zeros.
		/// </summary>
		public static string ToBitString(this BitArray bits)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < bits.Count; i++)
			{
				char c = bits[i] ? '1' : '0';
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Logs whether T and MinMaxRange are present on t, but returns only T, or null when it is
		/// absent.
		/// </summary>
		public static T GetAttribute<T>(Type t) where T : Attribute
		{
			T attribute = (T)Attribute.GetCustomAttribute(t, typeof(T));

			if (attribute == null)
				Debug.Log("The attribute was not found.");
			else
				Debug.Log(attribute.ToString());

			MinMaxRange minMaxRange = (MinMaxRange)Attribute.GetCustomAttribute(t, typeof(MinMaxRange));
			
			if (minMaxRange == null)
				Debug.Log("The attribute was not found.");
			else
				Debug.Log(minMaxRange.ToString());

			return attribute;
		}

		public static T StringToEnum<T>(string value) where T : struct, IConvertible
		{
			if (!typeof(T).IsEnum)
			{
				throw new ArgumentException("<T> must be an enumerated type");
			}
			// Picks the first declared value whose name contains value, case-sensitively. With no
			// match the result is default(T), the zero value.
			T result = Enum.GetValues(typeof(T))
				.Cast<T>().FirstOrDefault(x => x.ToString().Contains(value));
			return result;
		}

		/// <summary>
		/// "MaxValue" with '_' gives "_Max_Value", because a leading capital also gets the symbol.
		/// </summary>
		public static string InsertSymbol(this string value, char symbol)
		{
			if (string.IsNullOrEmpty(value))
				return value;

			string result = string.Empty;

			foreach (char ch in value)
			{
				if (char.IsUpper(ch))
					result += symbol;
				result += ch;
			}
			return result;
		}

		/// <summary>
		/// Blocks on a synchronous HTTP request. Any exception returns false, the same result as a
		/// non-OK status.
		/// </summary>
		public static bool CheckInternetConnection()
		{
			HttpWebRequest HttpWebRequest = (HttpWebRequest)WebRequest.Create("http://www.google.com");

			try
			{
				HttpWebResponse HttpWebResponse = (HttpWebResponse)HttpWebRequest.GetResponse();
				if (HttpWebResponse.StatusCode == HttpStatusCode.OK)
				{
					HttpWebResponse.Close();
					return true;
				}
				else
				{
					HttpWebResponse.Close();
					return false;
				}
			}
			catch (Exception )
			{
				return false;
			}
		}
		
		public static class Ping
		{
			/// <summary>
			/// Send blocks until a reply or a timeout arrives. The status is only logged, and
			/// RoundtripTime in milliseconds is returned whatever the status.
			/// </summary>
			public static float GetPing(string adress)
			{
				System.Net.NetworkInformation.PingReply reply;
				using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
					reply = ping.Send(adress);

				System.Net.NetworkInformation.IPStatus status = reply.Status;
				System.Net.IPAddress address = reply.Address;

				Debug.LogWarning(string.Format("[Ping status : {0}]", status.ToString()));

				return reply.RoundtripTime;
			}
		}

		/// <summary>
		/// WaitForSeconds counts scaled time, so the action never runs while Time.timeScale is 0.
		/// </summary>
		public static IEnumerator DelayedAction(float time, Action action)
		{
			yield return new WaitForSeconds(time);
			action();
		}

		/// <summary>
		/// Returns null for a missing or empty file; otherwise returns the bytes decoded with the
		/// platform default encoding.
		/// </summary>
		public static string LoadFile(string path)
		{
			byte[] data = new byte[0];
			if (File.Exists(path) == false)
				return null;
			data = File.ReadAllBytes(path);
			if (data.Length == 0)
				return null;
			Debug.Log(Encoding.Default.GetString(data));
			return Encoding.Default.GetString(data);
		}


		/// <summary>
		/// Rewrite deletes the file first. Any other mode writes from offset 0 without truncating,
		/// so existing bytes past data.Length remain.
		/// </summary>
		public static void SaveFile(byte[] data, string path, SaveMode savemode)
		{
			var IsContainsFolder = path.Contains('/');
			if (IsContainsFolder)
				Debug.Log("IsContainsFolder " + path);

			switch (savemode)
			{
				case SaveMode.Rewrite:
					if (File.Exists(path))
						File.Delete(path);
					break;
				default:
					break;
			}

			FileStream sourceStream = new FileStream(path, FileMode.OpenOrCreate);
			sourceStream.Write(data, 0, data.Length);
			sourceStream.Close();
			sourceStream.Dispose();
		}

		[System.Obsolete("WRITES WORNG WITH CULTURE")]
		public static void SaveFile(string data, string path, SaveMode savemode)
		{
			var IsContainsFolder = path.Contains('/');
			if (IsContainsFolder)
				Debug.Log("IsContainsFolder " + path);

			switch (savemode)
			{
				case SaveMode.Rewrite:
					if (File.Exists(path))
						File.Delete(path);
					break;
				default:
					break;
			}
			File.WriteAllText(path, data, System.Text.Encoding.Default);
		}

		/// <summary>
		/// Walks the whole hierarchy, whereas SetLayer below reaches only direct children.
		/// </summary>
		public static void SetLayerRecursive(this GameObject go, int layer)
		{
			go.layer = layer;
			foreach (Transform t in go.transform)
				SetLayerRecursive(t.gameObject, layer);
		}

		public static void SetLayer(this GameObject go, int layer)
		{
			go.layer = layer;
			for (int i = 0; i < go.transform.childCount; i++)
				go.transform.GetChild(i).gameObject.layer = layer;
		}

		/// <summary>
		/// Accepts "(1, 2, 3)" or "1,2,3". Only null or empty input returns defaultValue; fewer
		/// than three parts or an unparsable number throws. float.Parse follows the current
		/// culture.
		/// </summary>
		public static Vector3 ToVector(this string sVector, Vector3 defaultValue = new Vector3())
		{
			if (string.IsNullOrEmpty(sVector))
			{
				Debug.LogError("Parse |" + sVector + "| Falied Return default");
				return defaultValue;
			}
			// Remove the parentheses
			if (sVector.StartsWith("(") && sVector.EndsWith(")"))
			{
				sVector = sVector.Substring(1, sVector.Length - 2);
			}

			// split the items
			string[] sArray = sVector.Split(',');

			// store as a Vector3
			Vector3 result = new Vector3(
				float.Parse(sArray[0]),
				float.Parse(sArray[1]),
				float.Parse(sArray[2]));

			return result;
		}

		/// <summary>
		/// Rounds each component to a multiple of accuracy: 1.26 with 0.5 gives 2.52, which rounds
		/// to 3 and then becomes 1.5.
		/// </summary>
		public static Vector3 Round(this Vector3 vector, float accuracy = 1f)
		{
			vector /= accuracy;
			return new Vector3(Mathf.Round(vector.x), Mathf.Round(vector.y), Mathf.Round(vector.z)) * accuracy;
		}

		/// <summary>
		/// Integer division truncates toward zero, so 17.Round(5) is 15 and (-17).Round(5) is -15.
		/// </summary>
		public static int Round(this int value, int accuracy = 1)
		{
			value /= accuracy;
			return value * accuracy;
		}

		/// <summary>
		/// Mathf.Round sends halves to the even integer: 1.25 with 0.5 gives 2.5, which rounds to 2
		/// and returns 1.0.
		/// </summary>
		public static float Round(this float value, float accuracy = 1f)
		{
			value /= accuracy;
			return Mathf.Round(value) * accuracy;
		}

		public static Vector3 Clamp(this Vector3 vector, Vector3 min, Vector3 max)
		{
			vector.x = Mathf.Clamp(vector.x, min.x, max.x);
			vector.y = Mathf.Clamp(vector.y, min.y, max.y);
			vector.z = Mathf.Clamp(vector.z, min.z, max.z);
			return vector;
		}

		/// <summary>
		/// The int casts truncate toward zero, so -1.5 gives -1.
		/// </summary>
		public static Vector3 Floor(Vector3 vector, float accuracy = 1f)
		{
			vector /= accuracy;
			return new Vector3((int)vector.x, (int)vector.y, (int)vector.z) * accuracy;
		}

		public enum SaveMode
		{
			Rewrite
		}
		
		/// <summary>
		/// Reports progress each frame. On error only the error callback runs; on success progress
		/// gets 1 just before data is called.
		/// </summary>
		public static IEnumerator WWWLoad(string url, Action<float> progress, Action<string> error, Action<string> data)
		{
			WWW w = new WWW(url);
			while (!w.isDone)
			{
				progress?.Invoke(w.progress);
				yield return null;
			}

			if (w.error != null)
			{
				error?.Invoke(w.error);
				w.Dispose();
				yield break;
			}
			progress?.Invoke(1);
			data(w.text);
			w.Dispose();
		}
		
		public static IEnumerator WWWLoad(string url, Action<float> progress, Action<string> error, Action<byte[]> data)
		{
			WWW w = new WWW(url);
			while (!w.isDone)
			{
				progress?.Invoke(w.progress);
				yield return null;
			}

			if (w.error != null)
			{
				Debug.LogError(url+" "+w.error);
				error?.Invoke(w.error);
				w.Dispose();
				yield break;
			}
			progress?.Invoke(1);
			data(w.bytes);
			w.Dispose();
		}
		
		public static IEnumerator WWWLoad(string url, Action<float> progress, Action<string> error, Action<Texture2D> texture)
		{
			WWW w = new WWW(url);
			while (!w.isDone)
			{
				progress?.Invoke(w.progress);
				yield return null;
			}

			if (w.error != null)
			{
				Debug.LogError(url+" "+w.error);
				error?.Invoke(w.error);
				w.Dispose();
				yield break;
			}
			progress?.Invoke(1);
			texture(w.texture);
			w.Dispose();
		}

		/// <summary>
		/// Always holds 32 bits, with the least significant bit at index 0 on a little-endian
		/// platform.
		/// </summary>
		public static BitArray ToBitArray(int value)
		{
			return new BitArray(BitConverter.GetBytes(value));
		}
			
		public static BitArray IntToBitArray(this int value)
		{
			return new BitArray(BitConverter.GetBytes(value));
		}

		[Obsolete("Careful With Vector3.Equals")]
		public static bool Equal(this Vector3 a, Vector3 b, float epsilon = 0.0001f)
		{
			// Squared distance is compared with epsilon, so the default epsilon accepts points up
			// to 0.01 apart.
			return Vector3.SqrMagnitude(a - b) < epsilon;
		}

		public static class XmlSerial
		{
			public static void WriteXml<T>(string filePath, T objectToWrite, bool append = false) where T : new()
			{
				TextWriter wr = null;
				try
				{
					XmlSerializer xs = new XmlSerializer(typeof(T));
					wr = new StreamWriter(filePath, append);
					xs.Serialize(wr, objectToWrite);
				}
				finally
				{
					if (wr != null)
						wr.Close();
				}
			}

			/// <summary>
			/// A missing file or a read failure is logged and gives default(T).
			/// </summary>
			public static T ReadXml<T>(string filePath) where T : new()
			{
				if (File.Exists(filePath) == false)
				{
					Debug.LogError($"File Not Found : {filePath}");
					return default(T);
				}
				TextReader rd = null;

				try
				{
					XmlSerializer ser = new XmlSerializer(typeof(T));
					rd = new StreamReader(filePath);
					return (T)ser.Deserialize(CreateSafeReader(rd));
				}
				catch (Exception e)
				{
					Debug.LogError($"{filePath}{e}");
					return default(T);
				}
				finally
				{
					if (rd != null)
						rd.Close();
				}
			}

			public static string GetXML<T>(T obj) where T : new()
			{
				XmlSerializer ser = new XmlSerializer(typeof(T));
				using (StringWriter textWriter = new StringWriter())
				{
					ser.Serialize(textWriter, obj);
					return textWriter.ToString();
				}
			}

			/// <summary>
			/// Empty input gives default(T), while a parse failure gives new T(). ParceXML below
			/// lets exceptions propagate.
			/// </summary>
			public static T SafeParceXML<T>(string txt) where T : new()
			{
				if (string.IsNullOrEmpty(txt))
					return default(T);

				StringReader rd = null;
				try
				{
					XmlSerializer ser = new XmlSerializer(typeof(T));
					rd = new StringReader(txt);
					return (T)ser.Deserialize(CreateSafeReader(rd));
				}
				catch (Exception e)
				{
					Debug.LogError(e);
					return new T();
				}
				finally
				{
					if (rd != null)
						rd.Close();
				}
			}

			public static T ParceXML<T>(string txt) where T : new()
			{
				if (string.IsNullOrEmpty(txt))
					return default(T);

				StringReader rd = null;
				XmlSerializer ser = new XmlSerializer(typeof(T));
				rd = new StringReader(txt);
				return (T)ser.Deserialize(CreateSafeReader(rd));
			}

			/// <summary>
			/// DTDs are ignored and there is no resolver, so parsing fetches no external entities.
			/// </summary>
			static XmlReader CreateSafeReader(TextReader reader)
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				return XmlReader.Create(reader, settings);
			}

		}
	}
}
