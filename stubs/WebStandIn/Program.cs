// Stand-in for the web services that the program calls. It answers any host name, so the program
// reaches it through http_proxy=http://127.0.0.1:PORT; the port is the first argument.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

static class Program
{
    static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("listening on " + args[0]);
        var accounts = new AccountsServer();
        var content = new ContentServer();
        var releases = new ReleaseServer();
        while (true)
        {
            var context = listener.GetContext();
            string reply;
            byte[] served = null;
            try
            {
                served = content.Answer(context.Request.Url) ?? releases.Answer(context.Request.Url);
                reply = accounts.Answer(context.Request.Url.AbsolutePath, ReadForm(context.Request));
            }
            catch (Exception e)
            {
                reply = null;
                Console.Error.WriteLine(e);
            }
            var bytes = served ?? Encoding.UTF8.GetBytes(reply ?? "not found");
            context.Response.StatusCode = served == null && reply == null ? 404 : 200;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    /// <summary>
    /// The fields of an application/x-www-form-urlencoded body.
    /// </summary>
    static NameValueCollection ReadForm(HttpListenerRequest request)
    {
        var form = new NameValueCollection();
        string body;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = pair.Split(new[] { '=' }, 2);
            form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
        }
        return form;
    }
}
