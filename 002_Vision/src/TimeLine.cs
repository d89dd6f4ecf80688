/*
 * Collects actions per frame index and plays them on a thread-pool task at FramePerSecond. The
 * indexer records the highest index requested, and Run plays indices 0 through that maximum before
 * calling onfinished on the same worker thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class TimeLine
{
    private int maxReq = 0;
    public int FramePerSecond { get; set; }
    private LuaTable<List<Action>> Data = new LuaTable<List<Action>>();
    public List<Action> this[int FrameIndex]
    {
        get 
        {
            maxReq = maxReq > FrameIndex ? maxReq : FrameIndex;
            return Data[FrameIndex];
        }
    }
    public void Run (Action onfinished)
    {
        Task.Run(delegate {
            // Zero or negative rates become 1, so 0 plays at 1000 ms per frame.
            FramePerSecond  = FramePerSecond <= +0 ? 1 : FramePerSecond;
            // Integer division, so 30 frames per second gives 33 ms.
            int outtime = 1000/FramePerSecond;
            DateTime now = DateTime.MinValue;
            for (int i = 0 ; i <=  maxReq; i ++ )
            {
                now = DateTime.Now;
                List<Action> list = this[i];
                if (list != null)
                {
                   for (int j = 0 ; j < list.Count ; j ++)
                    {
                        list[j]?.Invoke();
                    }
                }
                double done = (DateTime.Now - now).TotalMilliseconds;
                // Sleeps only for the part of the frame the actions left unused. Slower frames
                // start the next index at once.
                int waittime = (int)(outtime-done);
                if (waittime > 0 ) Thread.Sleep(waittime);
            }
            onfinished?.Invoke();
            return 0;
        });
    }
}
