// Stand-in for the game's servers: the accounts that the account server, game server and web backend share, in memory.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Stubs;

public sealed class Account
{
    public long UserId;
    public string Username;
    public string Token;
    public int Level = 1, Coin;
    public int Rmb;                                      // cash in hundredths of a yuan
    public long InviterId;                               // 0: not invited
    public readonly List<long> Prentices = new();        // invitees, in the order they joined
    public int Withdrawals;                              // withdrawal requests made
}

/// <summary>The accounts all three servers share, in memory. Hold Gate while using an Account.</summary>
public sealed class AccountStore
{
    public readonly object Gate = new();
    readonly Dictionary<string, Account> byLogin = new();   // "device:<id>" or "wx:<code>"
    readonly Dictionary<long, Account> byId = new();
    readonly Dictionary<string, Account> byToken = new();
    long nextId = 10001;

    /// <summary>Finds or creates the account of a login and gives it a fresh token; its previous token stops working.</summary>
    public Account SignIn(string login, out string token)
    {
        lock (Gate)
        {
            if (!byLogin.TryGetValue(login, out Account account))
            {
                account = new Account { UserId = nextId, Username = "玩家" + nextId };
                byLogin[login] = byId[nextId++] = account;
            }
            if (account.Token != null)
                byToken.Remove(account.Token);
            token = account.Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            byToken[token] = account;
            return account;
        }
    }

    public Account Find(long userId)
    {
        lock (Gate) return byId.GetValueOrDefault(userId);
    }

    public Account FindByToken(string token)
    {
        lock (Gate) return byToken.GetValueOrDefault(token ?? "");
    }
}
