using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace Blocksters.Terrain.chunk {
	/// <summary>
	/// A world kept in a folder: its seed and mode in world.txt, each float in a file of its name,
	/// and each data entry as XML in data/, under the name of its type.
	/// </summary>
	public class FSWorldPersistence : IWorldPersistence {
		const string InfoFile = "world.txt";
		readonly DirectoryInfo directory;
		WorldMode mode;

		/// <summary>
		/// Creates a world in the folder.
		/// </summary>
		public FSWorldPersistence(DirectoryInfo directory, string seed) {
			this.directory = directory;
			this.seed = seed;
			directory.Create();
			Mode = WorldMode.Normal;
		}

		/// <summary>
		/// Opens the world in the folder; throws when the folder holds none.
		/// </summary>
		public FSWorldPersistence(DirectoryInfo directory) {
			this.directory = directory;
			string[] info = File.ReadAllLines(Path.Combine(directory.FullName, InfoFile));
			seed = info[0];
			mode = (WorldMode)Enum.Parse(typeof(WorldMode), info[1]);
		}

		public string seed { get; private set; }

		public WorldMode Mode {
			get { return mode; }
			set {
				mode = value;
				File.WriteAllLines(Path.Combine(directory.FullName, InfoFile), new[] { seed, mode.ToString() });
			}
		}

		public void Save(string name, float value) {
			File.WriteAllText(Path.Combine(directory.FullName, name), value.ToString("R", CultureInfo.InvariantCulture));
		}

		public float LoadFloat(string name) {
			return float.Parse(File.ReadAllText(Path.Combine(directory.FullName, name)), CultureInfo.InvariantCulture);
		}

		string DataFile(string key) {
			return Path.Combine(directory.FullName, "data", key + ".xml");
		}

		public object GetData(string key) {
			if (!File.Exists(DataFile(key))) {
				return null;
			}
			using (var reader = new StreamReader(DataFile(key))) {
				Type type = Type.GetType(reader.ReadLine(), true);
				return new XmlSerializer(type).Deserialize(reader);
			}
		}

		public void SetData(string key, object obj) {
			Directory.CreateDirectory(Path.GetDirectoryName(DataFile(key)));
			using (var writer = new StreamWriter(DataFile(key))) {
				writer.WriteLine(obj.GetType().AssemblyQualifiedName);
				new XmlSerializer(obj.GetType()).Serialize(writer, obj);
			}
		}
	}
}
