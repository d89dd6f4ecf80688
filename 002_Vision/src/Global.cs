using System;
using System.Linq;
using System.Text;
using Vision.Config;
using Vision.Reporter;
using UnityEngine;
using System.Security.Cryptography;
#if UNITY_EDITOR && SnapshotTool
using Vision.Animate;

#endif


internal class GlobalEvents
{
    public Action GetEvent(string eventName)
    {
        return null;
    }
}

// game constant variables
static class Global
{
    public static GlobalEvents Event { get; private set; } = new GlobalEvents();

    public static EditorConfig EditorConf { get; set; }



    #region 模板库地址
    // 升级
    public const string UpgradeUrl = "http://www.vendor.example/meiyan/buy";
    public const string OnlineHelpUrl = "http://www.vendor.example/help-517.html";
    public const string ProductUrl = "http://www.vendor.example/meiyan/";
    public const string WelcomeUrl = "http://www.vendor.example/client/webpage/meiyan-promotion.html";

    // Login & Register
    public const string LoginServer = "http://www.vendor.example/meiyan/clientapi/login/";
    public const string RegisterServer = "http://www.vendor.example/meiyan/clientapi/register";

    /// <summary>
    /// 模板分类
    /// </summary>
    public const string TemplateTaxonomy = "http://www.vendor.example/client/resource/fsvs-template2/taxonomy";
    /// <summary>
    /// 模板分类下模板详情
    /// </summary>
    public const string TemplateCategoryDetail = "http://www.vendor.example/client/resource/fsvs-template2?catid={0}&version={1}&page={2}&pagesize={3}";
    internal static string GetTemplateDetail(int catid, int version, int page, int pageSize , string keyword= "")
    {
        StringBuilder stb = new StringBuilder();
        stb.Append(string.Format(TemplateCategoryDetail, catid, version, page, pageSize));
        stb.Append(GetSearchKeyword(keyword));
        return stb.ToString();
    }

    /// <summary>
    ///   天空盒分类
    /// </summary>
    public const string SkyboxTaxonomy = "http://www.vendor.example/client/resource/fsvs-skybox/taxonomy";
    
    /// <summary>
    /// 天空盒分类下模板详情
    /// </summary>
    public const string SkyboxCategoryDetail = "http://www.vendor.example/client/resource/fsvs-skybox?catid={0}&page={1}&pagesize={2}";

    /// <summary>
    /// 获取搜索关键字
    /// </summary>
    private static  string GetSearchKeyword(string keyword)
    {
        if (string.IsNullOrEmpty(keyword))
        {
            return string.Empty;
        }
        else
        {
            return string.Format("&search={0}", Uri.EscapeDataString(keyword));
        }
    }
    #endregion

    #region 非法字符
    /// <summary>
    /// 文件路径中不合法字符++
    /// </summary>
    public const string FilePathNotLegalChars = "<>/\\|:\"*?";

    /// <summary>
    /// 文件路径中不合法字符++
    /// </summary>
    public const string FilePathNotLegalCharsSan = "<>|\"*?";

    #endregion

    public static class Log
    {
        /// <summary>
        /// 警告
        /// </summary>
        internal static void Warning(string v)
        {
            VisionReporterUtility.Console.Application_logMessageReceived(v, string.Empty, LogType.Warning);
        }

        /// <summary>
        /// 普通
        /// </summary>
        internal static void Normal(string v)
        {
            VisionReporterUtility.Console.Application_logMessageReceived(v, string.Empty, LogType.Log);
        }

        /// <summary>
        /// 错误
        /// </summary>
        internal static void Error(string v)
        {
            VisionReporterUtility.Console.Application_logMessageReceived(v, string.Empty, LogType.Error);
        }
    }

    internal static string GetAnimateNameTranslate(string name)
    {
        return EditorConf.GetTranslateCH(name);
    }
}
