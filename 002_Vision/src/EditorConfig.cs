using System.Collections.Generic;

namespace Vision.Config
{
    /// <summary>
    /// Editor settings: the Chinese names shown for animations.
    /// </summary>
    public class EditorConfig
    {
        private readonly Dictionary<string, string> translateCH = new Dictionary<string, string>();

        /// <summary>
        /// A name without a translation is shown as it is.
        /// </summary>
        public string GetTranslateCH(string name)
        {
            string ch;
            return translateCH.TryGetValue(name, out ch) ? ch : name;
        }
    }
}
