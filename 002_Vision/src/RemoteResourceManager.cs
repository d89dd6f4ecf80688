/*
 * Downloads the content server's resource list on each Init and fills one shared name-to-address
 * map. Ready turns true only once the download's callback has run.
 */
using System.Collections.Generic;
using HinxCor.Win32;
using LitJson;

namespace Vision.Manager
{
    /// <summary>
    /// The resources the content server offers, by file name and address, from its list
    /// [{"name":..,"url":..}].
    /// </summary>
    public static class RemoteResourceManager
    {
        public const string ListUrl = "http://www.vendor.example/client/resource/fsvs-resource/list";

        public static Dictionary<string, string> Resources { get; } = new Dictionary<string, string>();

        public static bool Ready { get; private set; }

        public static void Init()
        {
            // Ready stays false from a new Init until its reply arrives, so a stale list is never
            // reported as ready.
            Ready = false;
            DownloadHelper.DownloadJsonAsync(ListUrl, json =>
            {
                // The map is emptied before it is refilled, so a null reply leaves it empty but
                // still sets Ready.
                Resources.Clear();
                if (json != null)
                {
                    foreach (JsonData item in JsonMapper.ToObject(json))
                    {
                        // If a name appears twice in the list, its last address wins.
                        Resources[(string)item["name"]] = (string)item["url"];
                    }
                }
                Ready = true;
            });
        }
    }
}
