/*
 * Wraps an NAudio wave stream so that reads start again from the beginning when the source runs
 * out. Format, length and position pass straight through to the source.
 */
using NAudio.Wave;

public class LoopStream : WaveStream
{
	private WaveStream sourceStream;

	public bool EnableLooping { get; set; }

    public override WaveFormat WaveFormat
    {
        get => sourceStream.WaveFormat;
    }

    public override long Length
    {
        get => sourceStream.Length;
    }

    public override long Position
    {
        get => sourceStream.Position;
        set => sourceStream.Position = value;
    }

    public LoopStream(WaveStream sourceStream)
	{
		this.sourceStream = sourceStream;
		EnableLooping = true;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		int totalBytesRead = 0;
		// Fills count bytes if it can. On a zero-byte read it rewinds to zero, but it stops if the
		// stream is already at zero (an empty source would spin forever) or if looping is off.
		while (totalBytesRead < count)
		{
			int bytesRead = sourceStream.Read(buffer, offset + totalBytesRead, count - totalBytesRead);
			if (bytesRead == 0)
			{
				if (sourceStream.Position == 0L || !EnableLooping)
				{
					break;
				}
				sourceStream.Position = 0L;
			}
			totalBytesRead += bytesRead;
		}
		return totalBytesRead;
	}
}
