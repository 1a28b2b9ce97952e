// Stand-in for the PlayFab SDK's settings, error type and Android push plugin (no push service here: nothing is sent, no callback fires).
using System;
using System.Collections.Generic;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public enum PlayFabErrorCode
    {
        ConnectionError = 2,
        InvalidParams = 1000,
        AccountNotFound = 1001,
        InvalidUsernameOrPassword = 1003,
        EmailAddressNotAvailable = 1006,
        UsernameNotAvailable = 1009,
        AccountAlreadyLinked = 1011,
        NotAuthenticated = 1074,
        CloudScriptNotFound = 1127,
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }

    public static class PlayFabGoogleCloudMessaging
    {
        public static Action<bool> _RegistrationReadyCallback;
        public static Action<string, string> _RegistrationCallback;

        public static void GetToken() { }
    }

    public static class PlayFabAndroidPlugin
    {
        public static void Init(string senderId) { }
    }
}
