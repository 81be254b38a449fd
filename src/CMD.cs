/// <summary>
/// Command numbers for the game server socket that Loading opens after device sign-in; Loading
/// sends CMD_AUTH there.
/// </summary>
public class CMD
{
    public const ushort CMD_HEARTBEAT = 0;

    /// <summary>
    /// Shares the value 1 with LoginCMD.CMD_SIGNUP, so which meaning applies depends on the socket
    /// the message goes over.
    /// </summary>
    public const ushort CMD_AUTH = 1;

    public const ushort CMD_TASK_LIST = 6;

    public const ushort CMD_TASK_INFO = 7;

    public const ushort CMD_GET_PLAYER_INFO = 8;

    public const ushort CMD_PVP_MATCH = 101;

    public const ushort CMD_PVP_MATCH_CANCEL = 102;

    public const ushort CMD_PVP_SUBMIT = 103;

    public const ushort CMD_NOTICE_PLAYER_INFO = 251;

    public const ushort CMD_NOTICE_ERROR = 999;

    public const ushort CMD_NOTICE_TIMESTAMP = 998;

    public const ushort CMD_UPGRADE_HOUSE = 9;

    public const ushort CMD_NOTICE_TASK_STATUS = 997;

    public const ushort CMD_GLOBAL_RANK_LIST = 10;

    public const ushort CMD_APP_LIST = 11;

    public const ushort CMD_SET_COIN_AND_LEVEL = 12;

    public const ushort CMD_SET_RMB = 14;

    public const ushort CMD_WITHDRAW = 15;

    public const ushort CMD_SET_REFERER = 13;
}
