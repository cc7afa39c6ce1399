// Stand-in for GH_IO.dll (Grasshopper's serialization): chunks of named (and indexed) items, and an archive
// that writes and reads them as XML, as a .ghx file holds them.
// Kept plain: only 32-bit integers and strings, no binary .gh form, no compression.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GH_IO.Serialization
{
    public interface GH_IWriter
    {
        void SetInt32(string item_name, int item_value);
        void SetString(string item_name, string item_value);
        void SetString(string item_name, int item_index, string item_value);
    }

    public interface GH_IReader
    {
        bool TryGetInt32(string item_name, ref int value);
        bool TryGetString(string item_name, ref string value);
        bool TryGetString(string item_name, int item_index, ref string value);
    }

    public interface GH_ISerializable
    {
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }

    public class GH_Chunk : GH_IWriter, GH_IReader
    {
        // key: name or name[index]; value: (type, text)
        readonly Dictionary<string, KeyValuePair<string, string>> items = new Dictionary<string, KeyValuePair<string, string>>();
        readonly List<GH_Chunk> chunks = new List<GH_Chunk>();
        public GH_Chunk(string name) { Name = name; }
        public string Name { get; }

        static string Key(string name, int index) => index < 0 ? name : name + "[" + index + "]";
        public void SetInt32(string item_name, int item_value) => items[item_name] = new KeyValuePair<string, string>("gh_int32", item_value.ToString());
        public void SetString(string item_name, string item_value) => SetString(item_name, -1, item_value);
        public void SetString(string item_name, int item_index, string item_value) => items[Key(item_name, item_index)] = new KeyValuePair<string, string>("gh_string", item_value);
        public GH_IWriter CreateChunk(string name) { var c = new GH_Chunk(name); chunks.Add(c); return c; }

        public bool TryGetInt32(string item_name, ref int value)
        {
            if (!items.TryGetValue(item_name, out var item) || item.Key != "gh_int32") return false;
            value = int.Parse(item.Value);
            return true;
        }
        public bool TryGetString(string item_name, ref string value) => TryGetString(item_name, -1, ref value);
        public bool TryGetString(string item_name, int item_index, ref string value)
        {
            if (!items.TryGetValue(Key(item_name, item_index), out var item) || item.Key != "gh_string") return false;
            value = item.Value;
            return true;
        }
        public GH_IReader FindChunk(string name) => chunks.FirstOrDefault(c => c.Name == name);

        /// <summary>
        /// The XML holds each item's name and type_name, with an index written into the name as
        /// name[i]. A .ghx written by GH_IO also stores type codes, separate index attributes and
        /// item counts, which this stub neither writes nor reads.
        /// </summary>
        internal XElement ToXml() => new XElement("chunk", new XAttribute("name", Name),
            new XElement("items", items.Select(i => new XElement("item", new XAttribute("name", i.Key), new XAttribute("type_name", i.Value.Key), i.Value.Value))),
            new XElement("chunks", chunks.Select(c => c.ToXml())));
        internal static GH_Chunk FromXml(XElement e)
        {
            var c = new GH_Chunk((string)e.Attribute("name"));
            foreach (var i in e.Element("items").Elements("item"))
                c.items[(string)i.Attribute("name")] = new KeyValuePair<string, string>((string)i.Attribute("type_name"), i.Value);
            c.chunks.AddRange(e.Element("chunks").Elements("chunk").Select(FromXml));
            return c;
        }
    }

    /// <summary>A file of serialized objects, each in its own named chunk.</summary>
    public class GH_Archive
    {
        GH_Chunk root = new GH_Chunk("Archive");
        public bool AppendObject(GH_ISerializable obj, string name) => obj.Write(root.CreateChunk(name));
        public bool ExtractObject(GH_ISerializable obj, string name) => root.FindChunk(name) is GH_IReader r && obj.Read(r);
        public string Serialize_Xml() => new XDocument(new XElement("Archive", new XAttribute("name", "Root"), root.ToXml())).ToString();
        public bool Deserialize_Xml(string xml)
        {
            root = GH_Chunk.FromXml(XDocument.Parse(xml).Root.Element("chunk"));
            return true;
        }
        public bool WriteToFile(string destination, bool overwrite, bool createBackup)
        {
            if (File.Exists(destination) && !overwrite) return false;
            if (File.Exists(destination) && createBackup) File.Copy(destination, destination + "_backup", true);
            File.WriteAllText(destination, Serialize_Xml());
            return true;
        }
        public bool ReadFromFile(string source) => File.Exists(source) && Deserialize_Xml(File.ReadAllText(source));
    }
}
