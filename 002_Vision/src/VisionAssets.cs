using System.CodeDom.Compiler;
using UnityEngine.Events;
using Vision.Manager.Compile;

internal class Exeoutputor : IOutputExe
{
    public void AsyncOutputExe(VisionCompileProcessEvent process)
    {
        // Asynchronous export always reports the failure result instead of building anything.
        process.Invoke(VisionCompileResult.错误, "还没有");
    }

    /// <summary>
    /// Always returns false with an empty error string; no file is produced.
    /// </summary>
    public bool OutputExe(string exeName, out string error)
    {
        error = string.Empty;
        return false;
    }
}

public class VisionCompilerEvent : UnityEvent<VisionCompileResult, string> { }
public class VisionCompileProcessEvent : UnityEvent<VisionCompileResult, string> { }
