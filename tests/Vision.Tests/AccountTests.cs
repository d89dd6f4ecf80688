/*
 * Drives the account calls of EvravelAccountUtility and Account against the local web server run
 * by the shared web fixture. It checks the status codes, messages and user records they hand back,
 * and the state left in VisionApp.Account. Each call is started with a callback and then awaited
 * by running engine frames until that callback has stored a value. Every test uses a fresh
 * address, because the server keeps accounts for the whole run and refuses a second registration
 * of the same one. The last test points the proxy at another port and puts it back in a finally
 * block.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[Collection("web")]
public class AccountTests
{
    const string Unreadable = "无法解析数据,请确认代理或者网络是否通畅";
    readonly WebStandInFixture web;

    public AccountTests(WebStandInFixture web)
    {
        this.web = web;
    }

    /// <summary>
    /// Polls, running one engine frame and sleeping 5 ms per turn, until the callback stores a
    /// non-null value, and fails with "no reply" after 20 seconds. A callback that hands over null
    /// looks the same as no callback, hence the class constraint, the tuples and the boxed bool.
    /// </summary>
    static T Await<T>(Action<Action<T>> start) where T : class
    {
        T got = null;
        start(value => got = value);
        var until = DateTime.Now.AddSeconds(20);
        while (got == null)
        {
            Assert.True(DateTime.Now < until, "no reply");
            EngineLoop.RunFrame();
            Thread.Sleep(5);
        }
        return got;
    }

    static Tuple<int, string> Register(string mail, string pass)
    {
        return Await<Tuple<int, string>>(done => EvravelAccountUtility.AsyncRegister(mail, pass, (s, m) => done(Tuple.Create(s, m))));
    }

    static Tuple<int, string, EvravelUser> LogIn(string mail, string pass)
    {
        return Await<Tuple<int, string, EvravelUser>>(done => EvravelAccountUtility.AsyncLogin(mail, pass, (s, m, u) => done(Tuple.Create(s, m, u))));
    }

    static bool Exists(string mail)
    {
        // The bool is boxed into object so Await can wait on it, and Equals(true) compares the
        // boxed value.
        return Await<object>(done => EvravelAccountUtility.RegisterVerify(mail, found => done(found))).Equals(true);
    }

    static string NewMail()
    {
        // The "N" form of a GUID is 32 hex digits, so each call gives an address no earlier call
        // has registered.
        return Guid.NewGuid().ToString("N") + "@example.cn";
    }

    [Fact]
    public void RegisterThenLogInWithTheServersReplies()
    {
        var mail = NewMail();
        Assert.Equal(Tuple.Create(1, "注册成功"), Register(mail, "pw1"));
        Assert.Equal(mail, VisionApp.Account.Email);
        Assert.Equal("pw1", VisionApp.Account.passwd);
        // The server matches addresses ignoring case and refuses one it already holds with status
        // 0, whatever the password.
        Assert.Equal(Tuple.Create(0, "该邮箱已被注册"), Register(mail, "other"));
        Assert.True(Exists(mail));
        Assert.False(Exists(NewMail()));

        // On success the server names the user after the part of the address before '@' and sends
        // the rights as "view,edit,publish", which arrive split at the commas.
        var ok = LogIn(mail, "pw1");
        Assert.Equal(1, ok.Item1);
        Assert.Equal("登录成功", ok.Item2);
        Assert.Equal(mail, ok.Item3.Email);
        Assert.Equal(mail.Split('@')[0], ok.Item3.UserName);
        Assert.Equal(new[] { "view", "edit", "publish" }, ok.Item3.Accesses);
        Assert.Equal(AccountState.登陆成功, VisionApp.Account.State);

        // A wrong password gives -2 and no user, and the state falls back to 未登录 after the earlier
        // success.
        Assert.Equal(Tuple.Create(-2, "邮箱或密码错误", (EvravelUser)null), LogIn(mail, "wrong"));
        Assert.Equal(AccountState.未登录, VisionApp.Account.State);
    }

    [Fact]
    public void AccountLoginUsesTheKnownAccountAndSendsNothingWithout()
    {
        var mail = NewMail();
        Register(mail, "pw");
        Assert.Equal(Tuple.Create(AccountState.登陆成功, 1), Await<Tuple<AccountState, int>>(done => Account.Login((state, result) => done(Tuple.Create(state, result)))));
        Assert.Equal(AccountState.登陆成功, VisionApp.Account.State);

        // Without an address the callback has already run when Login returns, since got is read
        // without running a frame.
        VisionApp.Account.Email = null;
        Tuple<AccountState, int> got = null;
        Account.Login((state, result) => got = Tuple.Create(state, result));
        Assert.Equal(Tuple.Create(AccountState.未登录, 0), got);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("abcd")]
    [InlineData("<x/>")]
    public void NoServerOrAnUnreadableReplyGivesTheParseMessage(string reply)
    {
        // For null nothing listens on the free port, so proxied requests get no answer. Otherwise
        // a listener answers every request with the given text and the default status 200.
        var port = WebStandInFixture.FreePort();
        var garbage = new HttpListener();
        if (reply != null)
        {
            garbage.Prefixes.Add("http://*:" + port + "/");
            garbage.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    var context = garbage.GetContext();
                    // ASCII gives one byte per character for these inputs, so reply.Length is the
                    // byte count.
                    context.Response.OutputStream.Write(Encoding.ASCII.GetBytes(reply), 0, reply.Length);
                    context.Response.Close();
                }
            });
        }
        WebStandInFixture.UseProxy(port);
        try
        {
            Assert.Equal(Tuple.Create(-1, Unreadable), Register(NewMail(), "pw"));
            Assert.Equal(AccountState.未登录, VisionApp.Account.State);
            Assert.Equal(Tuple.Create(-1, Unreadable, (EvravelUser)null), LogIn(NewMail(), "pw"));
            Assert.Equal(AccountState.未登录, VisionApp.Account.State);
            Assert.False(Exists(NewMail()));
        }
        finally
        {
            // The proxy is pointed back at the fixture's server before the listener closes.
            WebStandInFixture.UseProxy(web.Port);
            garbage.Close();
        }
    }
}
