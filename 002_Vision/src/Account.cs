/*
 * Signs in with the email and password kept on VisionApp.Account, and reports the resulting state
 * and the server's code through a single callback, whether or not a request was sent.
 */
using System;

/// <summary>
/// 客户端账户的登陆入口
/// </summary>
public static class Account
{
    /// <summary>
    /// 以VisionApp.Account记录的邮箱和密码登陆;没有记录时不发请求,直接回报未登录
    /// </summary>
    /// <param name="onfinished">登陆结束后的回调(输入登陆后的状态,以及服务器返回的登陆状态码,未发请求时为0)</param>
    public static void Login(Action<AccountState, int> onfinished)
    {
        var account = VisionApp.Account;
        if (string.IsNullOrEmpty(account.Email) || string.IsNullOrEmpty(account.passwd))
        {
            onfinished(AccountState.未登录, 0);
            return;
        }
        EvravelAccountUtility.AsyncLogin(account.Email, account.passwd, (result, message, user) =>
        {
            // Only a result of 1 counts as signed in; any other value reports 未登录, and the raw
            // result is passed on unchanged.
            onfinished(result == 1 ? AccountState.登陆成功 : AccountState.未登录, result);
        });
    }
}
