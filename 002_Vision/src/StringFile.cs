using System.Collections.Generic;
using LitJson;

namespace Vision.Manager
{
    /// <summary>
    /// Named texts (Base64 images or bundles) kept as one string, a JSON object from name to text,
    /// as a project's Dependence and Models hold them.
    /// </summary>
    public class StringFile
    {
        private readonly Dictionary<string, string> files;

        /// <summary>
        /// With parse the entries are read from data, the string of a StringFile; else it starts
        /// empty.
        /// </summary>
        public StringFile(string data, bool parse)
        {
            files = parse && !string.IsNullOrEmpty(data) ? JsonMapper.ToObject<Dictionary<string, string>>(data) : new Dictionary<string, string>();
        }

        public List<string> FileNames => new List<string>(files.Keys);

        public string this[string name] => files[name];

        public bool Contains(string name) => files.ContainsKey(name);

        /// <summary>
        /// Adds the text as it is kept, already Base64.
        /// </summary>
        public void AddPlain(string name, string content)
        {
            files.Add(name, content);
        }

        /// <summary>
        /// The whole file as the one string it is kept as.
        /// </summary>
        public override string ToString() => JsonMapper.ToJson(files);
    }
}
