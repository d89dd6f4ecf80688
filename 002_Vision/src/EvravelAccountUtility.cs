/*
 * Talks to the account server to register, log in, check whether an email is registered, and open
 * the resend-activation page. Each internal entry point pushes a coroutine through
 * CoroutineHelper. The coroutine builds a RestSharp POST, runs the blocking client.Execute inside
 * Task.Run, and checks the task once per frame until it ends, then calls the caller's callback.
 * Register and login replies are XML whose outer node carries a second XML document as text,
 * holding Status and Message. Login bodies are also base64-encoded and RC4-encrypted. Both flows
 * write credentials and state into the shared VisionApp.Account.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Xml;
using HinxCor;
using HinxCor.Unity;
using LitJson;
using RestSharp;
using UnityEngine;
using System.Web;
using HinxCor.Security;

/// <summary>
/// 与帐号服务器的通信
/// 注意:所处主线程的unity版本不支持纯Task异步操作,所以统一使用CoroutineHelper.PushCoroutine(IEnumerator)
/// </summary>
internal static class EvravelAccountUtility
{

    #region -unity bundle-

    /// <summary>
    /// 用于通信的地址
    /// </summary>
    private static string ServerAddr => "http://www.accounts.example/userload/";
    /// <summary>
    /// 获取登陆链接
    /// </summary>
    private static RestRequest GetLoginRequest()
    {
         // A new request is built on every call because each attempt adds its own parameters to
         // it.
         return new RestRequest("http://www.accounts.example/portal/clientapi/login/",Method.POST);
    }

    /// <summary>
    /// 获取注册链接
    /// </summary>
    private static RestRequest GetRegisterRequest()
    {
             return new RestRequest("http://www.accounts.example/portal/clientapi/register" ,Method.POST);
        
    }
    
    private static RestRequest GetEmailExistRequest()
    {
        return new RestRequest("http://www.accounts.example/account/email-exists" ,Method.POST);
    }

    /// <summary>
    /// 从游戏中获取当前客户端的账户数据
    /// </summary>
    private static EvravelAccount account => VisionApp.Account;

    /// <summary>
    /// 调用该方法以异步注册指定账号
    /// </summary>
    /// <param name="umail">注册账户名称</param>
    /// <param name="passwd">注册账户密码</param>
    /// <param name="onfinished">注册结束后的回调(输入注册返回状态,以及服务器返回的消息)</param>
    internal static void AsyncRegister(string umail, string passwd, Action<int, string> onfinished)
    {
        // The callback receives the server's Status and Message, or one of the local codes -22
        // (task faulted), -11 (task canceled) or -1 (reply could not be parsed).
        CoroutineHelper.PushCoroutine(registerAsync(onfinished, umail, passwd));
    }

    /// <summary>
    /// 调用该方法以异步以指定账户登录服务器
    /// </summary>
    /// <param name="umail">账户名称</param>
    /// <param name="passwd">账户密码</param>
    /// <param name="onfinished">登陆结束后的回调(输入登陆状态,以及服务器返回的消息,以及用户信息)</param>
    internal static void AsyncLogin(string umail, string passwd, Action<int, string, EvravelUser> onfinished)
    {
        // The callback's user argument is non-null only when the status is 1.
        CoroutineHelper.PushCoroutine(loginAsync(onfinished, umail, passwd));
    }

    internal static void ResendActivateEmail()
    {
        // The page opens in the system browser, and no request is sent from here, so the caller
        // gets no result back.
        Windows.OpenInBrowser("http://www.accounts.example/account/resend-certificate-email");
    }

    internal static void RegisterVerify(string umail, Action<bool> onqueryFinished)
    {
        // The callback gets true only when the server's JSON status equals 1. Every failure path
        // reports false, so false can mean either an unregistered email or an error.
        CoroutineHelper.PushCoroutine(VerifyEmail(umail, onqueryFinished));
    }
    #endregion

    #region -functions-

    private static void SetAccount(string umail, string upasswd)
    {
        // These setters do nothing when VisionApp.Account is null, so account updates are
        // best-effort.
        if (account != null)
        {
            account.Email = umail;
            account.passwd = upasswd;
        }
    }

    private static void SetAccountState(AccountState state)
    {
        if (account != null)
        {
            account.SetAccountState(state);
        }
    }

    #endregion

    #region -coroutines-

    /// <summary>
    /// 异步验证邮箱是否存在
    /// </summary>
    /// <param name="email"></param>
    /// <param name="onfinished"></param>
    /// <returns></returns>
    static IEnumerator VerifyEmail(string email, Action<bool> onfinished)
    {
        var emailExistRequest = GetEmailExistRequest();
        emailExistRequest.AddParameter("email",email);
        // Execute blocks, so it runs on a thread-pool task, and the loop below polls that task
        // instead of awaiting it.
        var getString = Task.Run(() => client.Execute(emailExistRequest).Content);
     
        while (!getString.IsCompleted && !getString.IsCanceled && !getString.IsFaulted)
        {
            yield return new WaitForEndOfFrame();
        }

        // Result is read only in the final branch, after the faulted and canceled cases have been
        // ruled out.
        if (getString.IsFaulted)
        {
            Debug.LogWarning("network error while query if email eixst.");
            onfinished(false);
        }
        else if (getString.IsCanceled)
        {
            Debug.LogWarning("cancel query if email eixst.");
            onfinished(false);
        }
        else
        {
            try
            {
                var res = JsonMapper.ToObject<QueryEmailResult>(getString.Result);
                onfinished(res.status == 1);
            }
            catch
            {
                // Any mapping exception from LitJson, or an exception thrown by onfinished itself,
                // ends up here and reports false.
                Debug.LogWarning("xml cant parse while query if email eixst.");
                onfinished(false);
            }
        }
    }



    
    /// <summary>
    /// RC4 is symmetric, so the login reply decrypts to readable text only if this key matches the
    /// one the server used.
    /// </summary>
    static readonly string rcpass = "RC4_KEY_PLACEHOLDER";
    
    
    /// <summary>
    /// 异步注册账户
    /// </summary>
    /// <param name="onfinished"></param>
    /// <param name="umail"></param>
    /// <param name="passwd"></param>
    /// <returns></returns>
    static IEnumerator registerAsync(Action<int, string> onfinished, string umail, string passwd)
    {

        // The state stays 注册中 while the request runs and is set back to 未登录 at the end whatever
        // the outcome, because registering does not log the user in.
        SetAccountState(AccountState.注册中);
        var regreq = GetRegisterRequest();
        regreq.AddParameter("umail", umail);
        regreq.AddParameter("upass", passwd);
        var getString = Task.Run(() => client.Execute(regreq).Content);
        while (!getString.IsCompleted && !getString.IsCanceled && !getString.IsFaulted)
        {
            yield return new WaitForEndOfFrame();
        }

        if (getString.IsFaulted)
        {
            onfinished(-22, "网络原因注册失败。");
        }
        else if (getString.IsCanceled)
        {
            onfinished(-11, "用户取消注册");
        }
        else
        {
            try
            {
                // With a null XmlResolver, external resources named by the document are not
                // fetched while the server's text is loaded.
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(getString.Result);
                // For an outer document <a>TEXT</a> with no declaration, FirstChild is <a> and
                // ChildNodes[0].Value is TEXT. If the reply starts with a declaration, FirstChild
                // is that declaration, this line throws, and the catch reports -1.
                var resdoc = doc.FirstChild.ChildNodes[0].Value;
                var resxml = new XmlDocument();
                resxml.XmlResolver = null;
                resxml.LoadXml(resdoc);
                // LastChild is the root element of the inner document, and it skips any leading
                // declaration.
                var main = resxml.LastChild;

                // A missing Status or Message element makes the indexer return null, which throws
                // and leads to -1. A non-integer Status does the same.
                var registerResult = int.Parse(main["Status"].InnerText);
                var ServerMessage = main["Message"].InnerText;

                onfinished(registerResult, ServerMessage);

                // The credentials are stored whenever the reply parses, even when Status reports a
                // failure.
                SetAccount(umail, passwd);
            }
            catch
            {
                onfinished(-1, "无法解析数据,请确认代理或者网络是否通畅");
            }
        }

        SetAccountState(AccountState.未登录);

        yield return null;
    }


    
    /// <summary>
    /// 异步登陆账户
    /// </summary>
    /// <param name="onfinished"></param>
    /// <param name="umail"></param>
    /// <param name="passwd"></param>
    /// <returns></returns>
    static IEnumerator loginAsync(Action<int, string, EvravelUser> onfinished, string umail, string passwd)
    {
        // The credentials are stored before the request, so the account holds them even if login
        // fails.
        SetAccountState(AccountState.未登录);
        SetAccount(umail, passwd);
        var loginreq = GetLoginRequest();
        loginreq.AddParameter("platform", "client");

        loginreq.AddParameter("umail", umail);
        loginreq.AddParameter("upass", passwd);
        // Every branch below moves the state away from 登陆中.
        SetAccountState(AccountState.登陆中);
        var getString = Task.Run(() => client.Execute(loginreq).Content);

        while (!getString.IsCompleted && !getString.IsCanceled && !getString.IsFaulted)
        {
            yield return new WaitForEndOfFrame();
        }

        if (getString.IsFaulted)
        {
            SetAccountState(AccountState.未登录);
            onfinished(-22, "网络原因登录失败。", null);
        }
        else if (getString.IsCanceled)
        {
            SetAccountState(AccountState.未登录);
            onfinished(-11, "用户取消登录", null);
        }
        else
        {
            try
            {
                // The body is base64-decoded, RC4-decrypted with rcpass, HTML-decoded and then
                // parsed as XML. A failure at any step lands in the catch and reports -1.
                var bret = Convert.FromBase64String(getString.Result);
                var result = GetLoginMessage(HttpUtility.HtmlDecode(new RC4(rcpass).Decrypt(bret)),
                    out var user, out var message);
                onfinished(result, message, user);
                // The state is set after the callback runs, and only a result of 1 yields 登陆成功.
                SetAccountState(result == 1 ? AccountState.登陆成功 : AccountState.未登录);
            }
            catch
            {
                SetAccountState(AccountState.未登录);
                onfinished(-1, "无法解析数据,请确认代理或者网络是否通畅", null);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Returns the server Status and sets user only when that status is 1. A malformed outer
    /// document returns -1 here, but failures while parsing the inner document throw to loginAsync.
    /// </summary>
    static int GetLoginMessage(string xmltxt, out EvravelUser user, out string message)
    {
        var doc = new XmlDocument();
        doc.XmlResolver = null;
        try
        {
            doc.LoadXml(xmltxt);
        }
        catch
        {
            user = null;
            message = "无法解析数据,请确认代理或者网络是否通畅";
            return -1;
        }

        var resdoc = doc.FirstChild.ChildNodes[0].Value;
        var resxml = new XmlDocument();
        resxml.XmlResolver = null;
        resxml.LoadXml(resdoc);
        var resmain = resxml.LastChild;

        var loginResult = int.Parse(resmain["Status"].InnerText);
        message = resmain["Message"].InnerText;

        if (loginResult == 1)
        {
            // The user fields are read from the third child of the inner root by position, so the
            // element order in the reply matters.
            var detail = resmain.ChildNodes[2];
            var _user = new EvravelUser();
            _user.UserName = detail["userName"].InnerText;
            _user.uName = detail["uName"].InnerText;
            _user.ID = int.Parse(detail["ID"].InnerText);
            _user.uImage = detail["uimage"].InnerText;
            _user.Plan = detail["Plan"].InnerText;
            _user.RegistrationDate = DateTime.Parse(detail["RegistrationDate"].InnerText);
            _user.access = detail["access"].InnerText;
            _user.Addr = detail["addr"].InnerText;
            // BookCount is optional: a missing element or a non-integer value leaves it at 0.
            // Every other field here throws if its element is absent or malformed.
            if (int.TryParse(detail?["BookCount"]?.InnerText, out int bookCount))
                _user.BookCount = bookCount;
            _user.Email = detail["Email"].InnerText;
            _user.List = detail["List"].InnerText;
            _user.RealName = detail["surename"].InnerText;
            _user.Status = short.Parse(detail["Status"].InnerText);
            _user.Telephone = detail["tel"].InnerText;
            _user.Type = int.Parse(detail["Type"].InnerText);
            _user.Url = detail["Url"].InnerText;
            _user.UserKey = detail["userkey"].InnerText;
            // For example, "read,write" becomes ["read", "write"], and an empty string becomes one
            // empty element.
            _user.Accesses = _user.access.Split(',');
            user = _user;
            return 1;
        }

        user = null;
        return loginResult;
    }

    #endregion

    /// <summary>
    /// A single client is shared by every request, and each RestRequest carries its own absolute
    /// URL.
    /// </summary>
    private static RestClient client = new RestClient();
}
