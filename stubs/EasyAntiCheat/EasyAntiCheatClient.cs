// Stand-in for the anti-cheat client (outside SDK), plain like a sign-in service: it hands out one
// user token for the session, made when first asked for.
using System;

public static class EasyAntiCheatClient
{
    static byte[] userToken;

    public static byte[] GetUserToken()
    {
        if (userToken == null)
        {
            userToken = Guid.NewGuid().ToByteArray();
        }
        return userToken;
    }
}
