// Replaces the maker's HinxCor library (HinxCor.Windows), written from its callers.
namespace HinxCor
{
    /// <summary>Desktop calls. A plain stand-in: nothing is opened here.</summary>
    public static class Windows
    {
        /// <summary>Logs the address that would open in the user's browser.</summary>
        public static void OpenInBrowser(string url)
        {
            UnityEngine.Debug.Log("OpenInBrowser (stand-in, nothing opened): " + url);
        }
    }
}
