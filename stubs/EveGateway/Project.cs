// Stand-in for the Eve/Eden gateway (home-automation server): the plant's project. project.json
// holds the JSON that the clients read (SceneGraph.Parse, the scene plant) and, for the gateway
// only, each user's "password" and each component's initial "value" (text, as Value reads it).
// From it and the PNG files of the img folder beside it the gateway builds the SQLite file that
// the clients download: table eve_project(type, info, data) with the 'objects' row (info = the
// JSON) and one 'image' row per PNG (info = "/img/<file name>", data = its bytes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Data.Sqlite;
using syvelin;

namespace EveGateway
{
	/// A parameter's value as a frame carries it: its type and its bytes.
	public class Value
	{
		public EValue type;
		public byte[] data;

		public Value(EValue type, byte[] data)
		{
			this.type = type;
			this.data = data;
		}

		/// The value written as text: a number for UChar, UInt (decimal or 0x hex) and Float (a dot
		/// for decimals), the text itself for CharString, and for BinaryData (a timed thermostat)
		/// "MODE T1 T2 ...": the mode byte, then the 7 x 24 hourly temperatures, the last one given
		/// repeated to the end.
		public static Value Parse(EValue type, string text)
		{
			if (type != EValue.CharString && string.IsNullOrEmpty(text))
			{
				text = "0";
			}
			switch (type)
			{
				case EValue.UChar:
					return new Value(type, new byte[] { byte.Parse(text, CultureInfo.InvariantCulture) });
				case EValue.UInt:
					return new Value(type, BitConverter.GetBytes(text.StartsWith("0x") ? uint.Parse(text.Substring(2), NumberStyles.HexNumber) : uint.Parse(text, CultureInfo.InvariantCulture)));
				case EValue.Float:
					return new Value(type, BitConverter.GetBytes(float.Parse(text, CultureInfo.InvariantCulture)));
				case EValue.CharString:
					return new Value(type, Encoding.UTF8.GetBytes(text ?? string.Empty));
				default:
					string[] parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					byte[] data = new byte[1 + 7 * 24 * 4];
					data[0] = byte.Parse(parts[0], CultureInfo.InvariantCulture);
					for (int i = 0; i < 7 * 24 && parts.Length > 1; i++)
					{
						BitConverter.GetBytes(float.Parse(parts[Math.Min(i + 1, parts.Length - 1)], CultureInfo.InvariantCulture)).CopyTo(data, 1 + i * 4);
					}
					return new Value(type, data);
			}
		}

		/// The text Parse reads.
		public override string ToString()
		{
			switch (type)
			{
				case EValue.UChar:
					return data.Length > 0 ? data[0].ToString() : "0";
				case EValue.UInt:
					return data.Length >= 4 ? BitConverter.ToUInt32(data, 0).ToString() : "0";
				case EValue.Float:
					return data.Length >= 4 ? BitConverter.ToSingle(data, 0).ToString(CultureInfo.InvariantCulture) : "0";
				case EValue.CharString:
					return Encoding.UTF8.GetString(data);
				default:
					List<string> parts = new List<string>();
					for (int i = 1; i + 4 <= data.Length; i += 4)
					{
						parts.Add(BitConverter.ToSingle(data, i).ToString(CultureInfo.InvariantCulture));
					}
					while (parts.Count > 1 && parts[parts.Count - 1] == parts[parts.Count - 2])
					{
						parts.RemoveAt(parts.Count - 1);
					}
					parts.Insert(0, data.Length > 0 ? data[0].ToString() : "0");
					return string.Join(" ", parts);
			}
		}
	}

	public class Project
	{
		/// name -> password
		public readonly Dictionary<string, string> users = new Dictionary<string, string>();
		/// the components' names, by UId
		public readonly SortedDictionary<uint, string> names = new SortedDictionary<uint, string>();
		/// the components' initial values, by UId
		public readonly Dictionary<uint, Value> values = new Dictionary<uint, Value>();
		/// the parameters that carry JSON logic messages (week timers, remote scenarios, the shell)
		public readonly HashSet<uint> logicParameters = new HashSet<uint>();
		public string dbFile;
		public byte[] db;
		public string md5;

		/// The value type of a component kind (as SceneGraph's nodes read them); null when the
		/// component has no value of its own.
		static EValue? value_type(string type)
		{
			switch (type)
			{
				case "switch": case "pulse": case "lock": case "shutter": case "combo":
				case "info-color": case "info-text": case "scenario":
					return EValue.UChar;
				case "slider": case "tuner": case "thermostat":
					return EValue.Float;
				case "rgb-light":
					return EValue.UInt;
				case "info": case "datepicker": case "ipcamera": case "web": case "chart":
				case "weektimercalendar": case "dynamic": case "time": case "logicdatatunnel":
					return EValue.CharString;
				case "timed-thermostat":
					return EValue.BinaryData;
				default:
					return null;
			}
		}

		static string text(Dictionary<string, object> node, string key)
		{
			object o;
			return node.TryGetValue(key, out o) && o != null ? Convert.ToString(o, CultureInfo.InvariantCulture) : null;
		}

		/// Reads the project and builds its database in dbDirectory (project.eden).
		public static Project Load(string jsonFile, string dbDirectory)
		{
			Project project = new Project();
			string json = File.ReadAllText(jsonFile);
			Dictionary<string, object> root = (Dictionary<string, object>)fastJSON.JSON.Parse(json);
			foreach (Dictionary<string, object> user in (List<object>)root["Users"])
			{
				project.users[text(user, "name")] = text(user, "password") ?? string.Empty;
			}
			foreach (Dictionary<string, object> component in (List<object>)root["Components"])
			{
				uint uid = uint.Parse(text(component, "UId"));
				string type = text(component, "type");
				project.names[uid] = text(component, "name") ?? string.Empty;
				EValue? valueType = value_type(type);
				if (valueType.HasValue)
				{
					project.values[uid] = Value.Parse(valueType.Value, text(component, "value"));
				}
				else if (type == "weektimer" || type == "remoteScenario" || type == "shell")
				{
					project.logicParameters.Add(uid);
				}
			}

			Directory.CreateDirectory(dbDirectory);
			project.dbFile = Path.Combine(dbDirectory, "project.eden");
			File.Delete(project.dbFile);
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + project.dbFile + ";Pooling=False"))
			{
				connection.Open();
				SqliteCommand create = connection.CreateCommand();
				create.CommandText = "CREATE TABLE eve_project(type TEXT, info TEXT, data BLOB)";
				create.ExecuteNonQuery();
				insert(connection, "objects", json, null);
				string images = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(jsonFile)), "img");
				if (Directory.Exists(images))
				{
					foreach (string file in Directory.GetFiles(images, "*.png"))
					{
						insert(connection, "image", "/img/" + Path.GetFileName(file), File.ReadAllBytes(file));
					}
				}
			}
			project.db = File.ReadAllBytes(project.dbFile);
			project.md5 = Convert.ToHexString(MD5.HashData(project.db)).ToLowerInvariant();
			return project;
		}

		static void insert(SqliteConnection connection, string type, string info, byte[] data)
		{
			SqliteCommand command = connection.CreateCommand();
			command.CommandText = "INSERT INTO eve_project(type, info, data) VALUES($type, $info, $data)";
			command.Parameters.AddWithValue("$type", type);
			command.Parameters.AddWithValue("$info", info);
			command.Parameters.AddWithValue("$data", (object)data ?? DBNull.Value);
			command.ExecuteNonQuery();
		}
	}
}
