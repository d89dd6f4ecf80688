using System;
using HinxCor.Win32;
using LitJson;

/// <summary>
/// The latest release of the editor, as the content server's latest-version record gives it.
/// </summary>
public static class VersionInfo
{
    public const string LatestUrl = "http://www.vendor.example/client/resource/fsvs-version/latest";

    /// <summary>
    /// A release: its version and whether it must be installed.
    /// </summary>
    public class VersionDetail
    {
        public VisionEditorVersion version { get; set; }
        public bool forceUpdate { get; set; }
    }

    /// <summary>
    /// Reads the record, {"version":"3.1.0","mark":"Release","forceUpdate":false}, and hands it to
    /// onLoaded; onNetError when it cannot be had or read.
    /// </summary>
    public static void CheckUpgrade(Action<VersionDetail> onLoaded, Action onNetError)
    {
        DownloadHelper.DownloadJsonAsync(LatestUrl, json =>
        {
            VersionDetail detail;
            try
            {
                JsonData data = JsonMapper.ToObject(json);
                string[] parts = ((string)data["version"]).Split('.');
                detail = new VersionDetail
                {
                    version = new VisionEditorVersion(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), (VersionMark)Enum.Parse(typeof(VersionMark), (string)data["mark"])),
                    forceUpdate = (bool)data["forceUpdate"],
                };
            }
            catch (Exception)
            {
                onNetError();
                return;
            }
            onLoaded(detail);
        });
    }
}
