/// <summary>
/// Command numbers for the first connection, where Loading sends CMD_SIGNIN_WITH_DEVICE.
/// </summary>
public class LoginCMD
{
    public const ushort ACCOUNTSERVER_CMD_H = 0;

    public const ushort CMD_HEARTBEAT = 0;

    public const ushort CMD_SIGNUP = 1;

    public const ushort CMD_SIGNIN = 2;

    public const ushort CMD_SIGNIN_WITH_DEVICE = 3;
}
