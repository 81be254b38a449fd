// Stand-in for the game's web backend: cash, main data (invitees), withdrawals, invite codes and app downloads.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace Stubs;

/// <summary>
/// The web backend. Answers are JSON whose "code" is also the HTTP status; fields come from the query
/// string and a form-urlencoded body; cash is in yuan here.
/// </summary>
sealed class WebBackend : IDisposable
{
    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    readonly StubServer server;
    readonly HttpListener http = new();
    public int Port { get; }

    public WebBackend(StubServer server, int port)
    {
        this.server = server;
        if (port == 0)
        {
            // HttpListener cannot pick a port itself: take one the system hands out.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Port = port;
        http.Prefixes.Add($"http://127.0.0.1:{port}/");
        http.Start();
        new Thread(Loop) { IsBackground = true }.Start();
    }

    public void Dispose() => http.Close();

    void Loop()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = http.GetContext(); }
            catch (Exception) { return; }   // listener closed
            ThreadPool.QueueUserWorkItem(_ => Handle(context));
        }
    }

    void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        server.Write($"web: {request.HttpMethod} {path}");
        try
        {
            if (request.HttpMethod == "GET" && path.StartsWith("/apps/") && path.EndsWith(".apk"))
            {
                Download(Uri.UnescapeDataString(path["/apps/".Length..^".apk".Length]), context.Response);
                return;
            }
            NameValueCollection fields = Fields(request);
            (int code, object body) = (request.HttpMethod, path) switch
            {
                ("POST", "/cash/add") => CashAdd(fields),
                ("GET", "/main/data") => WithUser(fields, MainData),
                ("POST", "/withdraw") => WithUser(fields, Withdraw),
                ("POST", "/invite") => WithUser(fields, account => Invite(account, fields["code"])),
                _ => Fail(404, "no such endpoint"),
            };
            Answer(context.Response, code, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(body, Json));
        }
        catch (Exception e)
        {
            server.Write("web: " + e.Message);
            context.Response.Abort();
        }
    }

    static NameValueCollection Fields(HttpListenerRequest request)
    {
        NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
        using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
        fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
        return fields;
    }

    static void Answer(HttpListenerResponse response, int code, string contentType, byte[] bytes)
    {
        response.StatusCode = code;
        response.ContentType = contentType;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes);
        response.Close();
    }

    static (int, object) Fail(int code, string msg) => (code, new { code, msg });
    static (int, object) Ok(object data) => (200, new { code = 200, data });

    // Runs f on the account named by the "userid" field, holding the store's lock.
    (int, object) WithUser(NameValueCollection fields, Func<Account, (int, object)> f)
    {
        if (!long.TryParse(fields["userid"], out long id))
            return Fail(400, "userid missing or not a number");
        lock (server.Accounts.Gate)
        {
            Account account = server.Accounts.Find(id);
            return account == null ? Fail(404, "no such user") : f(account);
        }
    }

    // POST /cash/add: userid, amount (yuan, rounded to the cent)
    (int, object) CashAdd(NameValueCollection fields)
    {
        bool valid = decimal.TryParse(fields["amount"], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal yuan);
        long cents = valid && yuan <= 1_000_000 ? (long)Math.Round(yuan * 100, MidpointRounding.AwayFromZero) : 0;
        if (cents <= 0)
            return Fail(400, "amount must be a positive number of yuan");
        return WithUser(fields, account =>
        {
            if (account.Rmb + cents > int.MaxValue)
                return Fail(400, "too much cash");
            account.Rmb += (int)cents;
            return Ok(new { rmb = account.Rmb / 100m });
        });
    }

    // GET /main/data?userid=N
    (int, object) MainData(Account account) => Ok(new
    {
        userid = account.UserId,
        username = account.Username,
        rmb = account.Rmb / 100m,
        prenticeList = account.Prentices.Select(server.Accounts.Find)
            .Select(p => new { userid = p.UserId, username = p.Username, masterRewardNum = 0 }).ToList(),
    });

    // POST /withdraw: userid
    static (int, object) Withdraw(Account account)
    {
        account.Withdrawals++;
        return (200, new { code = 200 });
    }

    // POST /invite: userid, code (the inviter's user id)
    (int, object) Invite(Account account, string code)
    {
        Account inviter = long.TryParse(code, out long id) ? server.Accounts.Find(id) : null;
        if (inviter == null)
            return Fail(404, "no such inviter");
        if (inviter == account)
            return Fail(400, "cannot invite yourself");
        if (account.InviterId != 0)
            return Fail(400, "already invited");
        account.InviterId = inviter.UserId;
        inviter.Prentices.Add(account.UserId);
        return Ok(new { inviter = inviter.UserId });
    }

    // GET /apps/{name}.apk: a placeholder for an app of apps.json
    void Download(string name, HttpListenerResponse response)
    {
        if (server.Apps.Any(app => app.Name == name))
            Answer(response, 200, "application/vnd.android.package-archive", Encoding.UTF8.GetBytes($"placeholder apk for {name}\n"));
        else
            Answer(response, 404, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(new { code = 404, msg = "no such app" }, Json));
    }
}
