// Stand-in for the sign-in service (login, register, e-mail check) that EvravelAccountUtility calls.
// Accounts are kept for the run only.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Security;
using System.Text;

class AccountsServer
{
    /// <summary>
    /// The key of the login reply's RC4, as the client names it.
    /// </summary>
    const string Rc4Key = "RC4_KEY_PLACEHOLDER";

    class User
    {
        public int ID;
        public string Email;
        public string Password;
        public DateTime Registered;
    }

    readonly Dictionary<string, User> users = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The reply to a request, told apart by its path; null for a path it does not serve.
    /// </summary>
    public string Answer(string path, NameValueCollection form)
    {
        switch (path.TrimEnd('/'))
        {
            case "/portal/clientapi/register":
                return Register(form["umail"], form["upass"]);
            case "/portal/clientapi/login":
                return Login(form["umail"], form["upass"]);
            case "/account/email-exists":
                return "{\"status\":" + (form["email"] != null && users.ContainsKey(form["email"]) ? 1 : 0) + "}";
        }
        return null;
    }

    /// <summary>
    /// XML text of a string element that holds the result document.
    /// </summary>
    string Register(string email, string password)
    {
        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
        {
            return Result(-3, "邮箱和密码不能为空", "");
        }
        if (users.ContainsKey(email))
        {
            return Result(0, "该邮箱已被注册", "");
        }
        users[email] = new User { ID = users.Count + 1, Email = email, Password = password, Registered = DateTime.Now };
        return Result(1, "注册成功", "");
    }

    /// <summary>
    /// Base64 of the RC4 of the HTML-encoded result document, which holds the user record on success.
    /// </summary>
    string Login(string email, string password)
    {
        User user;
        string reply;
        if (email == null || !users.TryGetValue(email, out user) || user.Password != password)
        {
            reply = Result(-2, "邮箱或密码错误", "");
        }
        else
        {
            var name = email.Split('@')[0];
            reply = Result(1, "登录成功", "<User>" + Element("userName", name) + Element("uName", name)
                + Element("ID", user.ID) + Element("uimage", "") + Element("Plan", "free")
                + Element("RegistrationDate", user.Registered.ToString("yyyy-MM-dd HH:mm:ss"))
                + Element("access", "view,edit,publish") + Element("addr", "") + Element("BookCount", 0)
                + Element("Email", email) + Element("List", "") + Element("surename", "") + Element("Status", 1)
                + Element("tel", "") + Element("Type", 0) + Element("Url", "") + Element("userkey", user.ID.ToString("x8"))
                + "</User>");
        }
        var encrypted = new HinxCor.Security.RC4(Rc4Key).Encrypt(Encoding.UTF8.GetBytes(WebUtility.HtmlEncode(reply)));
        return Convert.ToBase64String(encrypted);
    }

    static string Element(string name, object value)
    {
        return "<" + name + ">" + SecurityElement.Escape(value.ToString()) + "</" + name + ">";
    }

    static string Result(int status, string message, string user)
    {
        var inner = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Result>" + Element("Status", status)
            + Element("Message", message) + user + "</Result>";
        return "<string>" + SecurityElement.Escape(inner) + "</string>";
    }
}
