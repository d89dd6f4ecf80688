using System.IO;
using System.Text;
using NAudio.Wave;

/// <summary>
/// Opens the background music of a project for playing.
/// </summary>
public static class NAudioUtility
{
    /// <summary>
    /// A wave or AIFF stream by its header; anything else is read as MP3.
    /// </summary>
    public static WaveStream GetWaveStream(Stream stream)
    {
        var head = new byte[4];
        stream.Read(head, 0, 4);
        stream.Position = 0;
        switch (Encoding.ASCII.GetString(head))
        {
            case "RIFF": return new WaveFileReader(stream);
            case "FORM": return new AiffFileReader(stream);
            default: return new Mp3FileReader(stream);
        }
    }
}
