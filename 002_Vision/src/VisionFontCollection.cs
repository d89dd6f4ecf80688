using System;
using System.Collections;
using System.Drawing.Text;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// The font files of the font folder and their records in the local database.
/// </summary>
public class VisionFontCollection
{
    public const string Folder = "Fonts";

    /// <summary>
    /// Records every .ttf, .otf and .ttc file of the folder on a worker thread, logging each by
    /// name and share done, then calls onFinished.
    /// </summary>
    public IEnumerator UpdateLocalFontFilesAsync(Action<string, float> log, Action onFinished)
    {
        string[] files = Directory.Exists(Folder) ? Directory.GetFiles(Path.GetFullPath(Folder)) : new string[0];
        for (int i = 0; i < files.Length; i++)
        {
            string ext = Path.GetExtension(files[i]).ToLowerInvariant();
            if (ext != ".ttf" && ext != ".otf" && ext != ".ttc")
            {
                continue;
            }
            string file = files[i];
            Task<FontFile> read = Task.Run(() => Read(file));
            while (!read.IsCompleted)
            {
                yield return null;
            }
            if (read.Exception != null)
            {
                UnityEngine.Debug.LogWarning("Unreadable font " + file);
                continue;
            }
            objectDao.Save(read.Result);
            log("font " + read.Result.FontName, (i + 1f) / files.Length);
        }
        onFinished();
    }

    private static FontFile Read(string file)
    {
        using (var fonts = new PrivateFontCollection())
        {
            fonts.AddFontFile(file);
            return new FontFile
            {
                FontName = Path.GetFileNameWithoutExtension(file),
                TrueTypeName = fonts.Families[0].Name,
                FilePath = file,
                CNSupport = HasCJK(File.ReadAllBytes(file)),
            };
        }
    }

    /// <summary>
    /// Whether the OS/2 table of the font marks CJK Unified Ideographs (Unicode range bit 59).
    /// </summary>
    private static bool HasCJK(byte[] b)
    {
        int off = U32(b, 0) == 0x74746366 ? (int)U32(b, 12) : 0;
        int tables = (b[off + 4] << 8) | b[off + 5];
        for (int t = 0; t < tables; t++)
        {
            int rec = off + 12 + t * 16;
            if (U32(b, rec) == 0x4F532F32)
            {
                return (U32(b, (int)U32(b, rec + 8) + 46) & (1u << 27)) != 0;
            }
        }
        return false;
    }

    private static uint U32(byte[] b, int i) => (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);

    /// <summary>
    /// The font to be made from the record, or null when its file is gone.
    /// </summary>
    public VisionFontCreateInfo BuildVisionFontCreateFrom(FontFile font)
    {
        return File.Exists(font.FilePath) ? new VisionFontCreateInfo(font.FontName, font.CNSupport) : null;
    }
}
