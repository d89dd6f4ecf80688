using System;
using System.Text;

namespace Vision.Manager
{
    /// <summary>
    /// Names the entry of a bundle in a project zip: the hex digits of the bundle name's UTF-8
    /// bytes, which hold no dot (an entry with one is read by its extension) and no path separator.
    /// </summary>
    public class StringParse
    {
        public string Encode(string name)
        {
            return BitConverter.ToString(Encoding.UTF8.GetBytes(name)).Replace("-", string.Empty);
        }
    }
}
