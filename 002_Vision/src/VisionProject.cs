using System.Collections.Generic;

namespace Vision.Module
{
    /// <summary>
    /// 整个演示项目的数据, 保存时转成json
    /// </summary>
    public class VisionProject
    {
        public VisionProjectInfo ProjectInfo { get; set; }
        public VisionAuthor Author { get; set; }
        public VisionVersionControl Version { get; set; }
        public VisionGroup[] Data { get; set; }
        public VisionTemplate Template { get; set; }
        public VisionDisplaySetting DisplaySetting { get; set; }
        public SkyboxInfo SkyBox { get; set; }
        public VisionLight Sunlight { get; set; }
        public List<VisionPlayable> Playbles { get; set; }
        public VisionModuleEditor EditorModule { get; set; }
        /// <summary>
        /// StringFile of the project's images, each as Base64 under its image code.
        /// </summary>
        public string Dependence { get; set; }
        /// <summary>
        /// StringFile of the project's model bundles, each as Base64 under its bundle name.
        /// </summary>
        public string Models { get; set; }

        /// <summary>
        /// 示例项目的json写在这些名字下 (拼写照json)
        /// </summary>
        public string Name { get; set; }
        public int Position { get; set; }
        public List<VisionProjectModule> Modules { get; set; }
        public string CurrenModual { get; set; }
        public string Location { get; set; }

        /// <summary>
        /// 创建默认的结构引用, json里没有的部分保持这些默认值
        /// </summary>
        public VisionProject()
        {
            ProjectInfo = new VisionProjectInfo();
            Author = new VisionAuthor();
            Version = new VisionVersionControl();
            Template = new VisionTemplate();
            Playbles = new List<VisionPlayable>();
            DisplaySetting = new VisionDisplaySetting();
        }
    }
}
