using System;

/// <summary>
/// One camera step of the player's band, linked after the step before it.
/// </summary>
public class BandNode
{
    public BandNode prev { get; private set; }
    public BandNode next { get; private set; }
    public int Index { get; private set; }
    private readonly Action step;

    public BandNode(BandNode prev, Action step)
    {
        this.prev = prev;
        this.step = step;
        if (prev != null)
        {
            prev.next = this;
            Index = prev.Index + 1;
        }
    }

    public void execute()
    {
        step?.Invoke();
    }
}
