// Stand-in for the PlayFab client SDK's request/result models: only the fields src sets or reads.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest { public string TitleId, CustomId; public bool CreateAccount; }
    public class LoginWithPlayFabRequest { public string TitleId, Username, Password; }
    public class LoginResult { public string PlayFabId; public bool NewlyCreated; }

    public class AddUsernamePasswordRequest { public string Username, Password, Email; }
    public class AddUsernamePasswordResult { public string Username; }

    public class RegisterPlayFabUserRequest
    {
        public string TitleId, Username, Email, Password;
        public bool RequireBothUsernameAndEmail;
    }
    /// <summary>
    /// Empty in this stub, while the PlayFab SDK's result carries the new player's PlayFabId and
    /// session ticket.
    /// </summary>
    public class RegisterPlayFabUserResult { }

    public class UpdateUserDataRequest { public Dictionary<string, string> Data; }
    public class UpdateUserDataResult { }
    public class GetUserDataRequest { public List<string> Keys; }
    public class GetUserDataResult { public Dictionary<string, UserDataRecord> Data; }
    public class UserDataRecord { public string Value; }

    public class GetCloudScriptUrlRequest { public bool Testing; }
    public class GetCloudScriptUrlResult { }
    public class RunCloudScriptRequest { public string ActionId; public object Params; }
    public class RunCloudScriptResult { public string ResultsEncoded; }

    public class AndroidDevicePushNotificationRegistrationRequest
    {
        public string DeviceToken, ConfirmationMessege;
        public bool SendPushNotificationConfirmation;
    }
    public class AndroidDevicePushNotificationRegistrationResult { }
}
