/*
 * Holds an author's name, website, e-mail and description as plain strings, each null until set.
 */
namespace Vision.Module
{
    /// <summary>
    /// 作者信息, 在播放器的关于面板显示
    /// </summary>
    public class VisionAuthor
    {
        public string Name { get; set; }
        public string WebSite { get; set; }
        public string Email { get; set; }
        public string Description { get; set; }
    }
}
