/*
 * A module of the project as read from json: its name and files, the names of the modules it
 * references, a status code and an enabled flag.
 */
using System.Collections.Generic;

namespace Vision.Module
{
    /// <summary>
    /// 项目的一个模块 (示例项目的json里的Modules), 带它的文件
    /// </summary>
    public class VisionProjectModule
    {
        public List<VisionModuleFile> Files { get; set; }
        public string Name { get; set; }
        public List<string> ReferencedModules { get; set; }
        public int Status { get; set; }
        public bool Enabled { get; set; }
    }
}
