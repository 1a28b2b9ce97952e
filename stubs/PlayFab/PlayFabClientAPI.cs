// Stand-in for the PlayFab client API and service: players, accounts, user data and title counters in memory; replies arrive on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using PlayFab.ClientModels;
using Code = PlayFab.PlayFabErrorCode;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        // Host/tests: while true the phone is offline and every call fails with ConnectionError.
        public static bool offline;

        // Host/tests: the title-wide count kept by a cloud function, e.g. GlobalCounter("increaseGlobalScore").
        public static int GlobalCounter(string actionId) => counters.TryGetValue(actionId, out int n) ? n : 0;

        class Player
        {
            public string Id, CustomId, Username, Password, Email;
            public Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        class Failure : Exception { public readonly Code Error; public Failure(Code error) { Error = error; } }

        static readonly List<Player> players = new List<Player>();
        static readonly Dictionary<string, int> counters = new Dictionary<string, int>();
        static Player session;
        static List<Action> replies = new List<Action>();
        static bool subscribed;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            Send(onResult, onError, true, () =>
            {
                Require(request.CustomId);
                Player p = players.Find(x => x.CustomId == request.CustomId);
                bool created = p == null;
                if (created)
                {
                    if (!request.CreateAccount) throw new Failure(Code.AccountNotFound);
                    p = NewPlayer();
                    p.CustomId = request.CustomId;
                }
                return new LoginResult { PlayFabId = p.Id, NewlyCreated = created };
            }, SignIn);
        }

        public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            Send(onResult, onError, true, () =>
            {
                Require(request.Username, request.Password);
                Player p = players.Find(x => Same(x.Username, request.Username) && x.Password == request.Password);
                if (p == null) throw new Failure(Code.InvalidUsernameOrPassword);
                return new LoginResult { PlayFabId = p.Id, NewlyCreated = false };
            }, SignIn);
        }

        public static void AddUsernamePassword(AddUsernamePasswordRequest request, Action<AddUsernamePasswordResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            Send(onResult, onError, false, () =>
            {
                Require(request.Username, request.Password);
                if (session.Username != null) throw new Failure(Code.AccountAlreadyLinked);
                CheckFree(request.Username, request.Email);
                session.Username = request.Username;
                session.Password = request.Password;
                session.Email = request.Email;
                return new AddUsernamePasswordResult { Username = request.Username };
            });
        }

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            // Registering creates the account but starts no session here, since no arrive callback
            // is passed; the PlayFab SDK logs the new player in, so later calls count as
            // authenticated.
            Send(onResult, onError, true, () =>
            {
                bool noName = string.IsNullOrEmpty(request.Username), noMail = string.IsNullOrEmpty(request.Email);
                Require(request.Password);
                if (noName && noMail || request.RequireBothUsernameAndEmail && (noName || noMail))
                    throw new Failure(Code.InvalidParams);
                CheckFree(request.Username, request.Email);
                Player p = NewPlayer();
                p.Username = noName ? null : request.Username;
                p.Email = noMail ? null : request.Email;
                p.Password = request.Password;
                return new RegisterPlayFabUserResult();
            });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            Send(onResult, onError, false, () =>
            {
                if (request.Data != null)
                    foreach (var kv in request.Data) session.Data[kv.Key] = kv.Value;
                return new UpdateUserDataResult();
            });
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            Send(onResult, onError, false, () =>
            {
                var data = new Dictionary<string, UserDataRecord>();
                foreach (var kv in session.Data)
                    if (request.Keys == null || request.Keys.Count == 0 || request.Keys.Contains(kv.Key))
                        data[kv.Key] = new UserDataRecord { Value = kv.Value };
                return new GetUserDataResult { Data = data };
            });
        }

        public static void GetCloudScriptUrl(GetCloudScriptUrlRequest request, Action<GetCloudScriptUrlResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            // The result carries no URL in this stub, unlike PlayFab, whose result gives the
            // title's cloud script endpoint.
            Send(onResult, onError, false, () => new GetCloudScriptUrlResult());
        }

        public static void RunCloudScript(RunCloudScriptRequest request, Action<RunCloudScriptResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            Send(onResult, onError, false, () =>
            {
                string id = request.ActionId;
                int add;
                // Only these four handlers exist here, each adding to an in-memory counter;
                // PlayFab instead runs whichever handlers the title's uploaded cloud script
                // defines.
                if (id == "increaseGlobalUserCount" || id == "increaseGlobalPlayCount") add = 1;
                else if (id == "increaseGlobalScore") add = Param(request.Params, "score");
                else if (id == "increaseGlobalPlaytime") add = Param(request.Params, "minutes");
                else throw new Failure(Code.CloudScriptNotFound);
                int n = counters[id] = GlobalCounter(id) + add;
                return new RunCloudScriptResult { ResultsEncoded = n.ToString(CultureInfo.InvariantCulture) };
            });
        }

        public static void AndroidDevicePushNotificationRegistration(AndroidDevicePushNotificationRegistrationRequest request, Action<AndroidDevicePushNotificationRegistrationResult> onResult, Action<PlayFabError> onError, object customData = null)
        {
            Send(onResult, onError, false, () =>
            {
                // Only the token's presence is checked: no device is registered, and no
                // confirmation message is sent, which PlayFab does when
                // SendPushNotificationConfirmation is set.
                Require(request.DeviceToken);
                return new AndroidDevicePushNotificationRegistrationResult();
            });
        }

        // The server answers now; the reply is handed out on a later frame. A login's session starts when its reply arrives.
        static void Send<T>(Action<T> onResult, Action<PlayFabError> onError, bool open, Func<T> serve, Action<T> arrive = null) where T : class
        {
            T result = null;
            PlayFabError error = null;
            try
            {
                if (offline) throw new Failure(Code.ConnectionError);
                if (!open && session == null) throw new Failure(Code.NotAuthenticated);
                result = serve();
            }
            catch (Failure f) { error = new PlayFabError { Error = f.Error, ErrorMessage = f.Error.ToString() }; }
            if (!subscribed)
            {
                subscribed = true;
                StandIn.Engine.OnFrame += HandOutReplies;
            }
            replies.Add(() =>
            {
                if (error != null) { onError?.Invoke(error); return; }
                arrive?.Invoke(result);
                onResult?.Invoke(result);
            });
        }

        static void HandOutReplies()
        {
            List<Action> due = replies;
            replies = new List<Action>();
            for (int i = 0; i < due.Count; i++)
            {
                try { due[i](); }
                catch
                {
                    replies.InsertRange(0, due.GetRange(i + 1, due.Count - i - 1));
                    throw;
                }
            }
        }

        static void SignIn(LoginResult r) => session = players.Find(x => x.Id == r.PlayFabId);

        static Player NewPlayer()
        {
            var p = new Player { Id = (0x5EED000000000001L + players.Count).ToString("X16") };
            players.Add(p);
            return p;
        }

        static bool Same(string a, string b) => a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        static void Require(params string[] values)
        {
            foreach (string v in values)
                if (string.IsNullOrEmpty(v)) throw new Failure(Code.InvalidParams);
        }

        static void CheckFree(string username, string email)
        {
            if (players.Exists(x => Same(x.Username, username))) throw new Failure(Code.UsernameNotAvailable);
            if (players.Exists(x => Same(x.Email, email))) throw new Failure(Code.EmailAddressNotAvailable);
        }

        static int Param(object args, string name)
        {
            object v = null;
            if (args is IDictionary<string, object> d) d.TryGetValue(name, out v);
            else if (args != null) v = args.GetType().GetProperty(name)?.GetValue(args);
            if (v == null) throw new Failure(Code.InvalidParams);
            return Convert.ToInt32(v, CultureInfo.InvariantCulture);
        }
    }
}
