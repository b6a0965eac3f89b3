// Stand-in for the CloudMine SDK's services: plain, only what the game calls. Every call goes through
// IRestWrapper, one request method that the game's side implements (there: the local server stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CloudMineSDK.Model;
using CloudMineSDK.Model.Responses;
using CloudMineSDK.Scripts.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudMineSDK.Services
{
    public enum HTTPMethod
    {
        GET,
        POST,
        PUT,
        DELETE
    }

    // Paths: account/create, account/login, text?keys=a,b, binary/<key>, user/binary/<key>, run/<snippet>, device.
    // Run bodies are the JSON object of the snippet's parameters.
    public interface IRestWrapper
    {
        void Request(HTTPMethod method, string path, byte[] body, CMRequestOptions options, Action<CMResponse> callback);
    }

    public class CMUserService
    {
        private readonly CMApplication application;
        private readonly IRestWrapper rest;

        public CMUserService(CMApplication application, IRestWrapper rest)
        {
            this.application = application;
            this.rest = rest;
        }

        public void Create<T>(CMUser<T> user, Action<CMUserResponse> callback, CMRequestOptions options) where T : CMUserProfile
        {
            var body = new JObject { ["credentials"] = Credentials(user), ["profile"] = user.Profile == null ? null : JObject.FromObject(user.Profile) };
            rest.Request(HTTPMethod.POST, "account/create", Json(body), options ?? new CMRequestOptions(), raw =>
            {
                var id = raw.IsSuccess ? (string)raw.ReadJson()?["__id__"] : null;
                if (id != null) { user.UserID = id; }
                callback?.Invoke(new CMUserResponse(raw, user));
            });
        }

        public void Login<T>(CMUser<T> user, Action<CMUserResponse<T>> callback) where T : CMUserProfile
        {
            rest.Request(HTTPMethod.POST, "account/login", Json(Credentials(user)), new CMRequestOptions(), raw =>
            {
                var json = raw.IsSuccess ? raw.ReadJson() : null;
                if (json != null)
                {
                    user.Session = (string)json["session_token"];
                    var profile = json["profile"] as JObject;
                    if (profile != null)
                    {
                        user.UserID = (string)profile["__id__"];
                        user.Profile = profile.ToObject<T>();
                    }
                }
                callback?.Invoke(new CMUserResponse<T>(raw, user));
            });
        }

        public void Upload(string key, Stream data, CMUser user, Action<CMResponse> callback, CMRequestOptions options)
        {
            var bytes = new MemoryStream();
            data.CopyTo(bytes);
            rest.Request(HTTPMethod.PUT, "user/binary/" + key, bytes.ToArray(), WithSession(options, user), raw => callback?.Invoke(raw));
        }

        public void Download(string key, CMUser user, Action<CMFileResponse> callback, CMRequestOptions options)
        {
            rest.Request(HTTPMethod.GET, "user/binary/" + key, null, WithSession(options, user), raw => callback?.Invoke(new CMFileResponse(raw)));
        }

        private static CMRequestOptions WithSession(CMRequestOptions options, CMUser user)
        {
            options = options ?? new CMRequestOptions();
            options.SessionToken = user.Session;
            return options;
        }

        private static JObject Credentials(CMUser user)
        {
            return new JObject { ["username"] = user.Username, ["email"] = user.Email, ["password"] = user.Password };
        }

        internal static byte[] Json(object body)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
        }
    }

    public class CMApplicationService
    {
        private readonly CMApplication application;
        private readonly IRestWrapper rest;

        public CMApplicationService(CMApplication application, IRestWrapper rest)
        {
            this.application = application;
            this.rest = rest;
        }

        public void Run(string snippet, Action<CMResponse> callback, HTTPMethod method, Dictionary<string, string> parameters, CMRequestOptions options)
        {
            var body = CMUserService.Json(parameters ?? new Dictionary<string, string>());
            rest.Request(method, "run/" + snippet, body, options ?? new CMRequestOptions(), raw => callback?.Invoke(raw));
        }

        public void GetObject<T>(Action<CMObjectFetchResponse<T>> callback, params string[] keys) where T : CMObject
        {
            rest.Request(HTTPMethod.GET, "text?keys=" + string.Join(",", keys), null, new CMRequestOptions(), raw => callback?.Invoke(new CMObjectFetchResponse<T>(raw)));
        }

        public void Download(string key, Action<CMFileResponse> callback, CMRequestOptions options)
        {
            rest.Request(HTTPMethod.GET, "binary/" + key, null, options ?? new CMRequestOptions(), raw => callback?.Invoke(new CMFileResponse(raw)));
        }
    }
}

namespace CloudMineSDK.Scripts.Services
{
    using CloudMineSDK.Services;

    public class CMApplication
    {
        public string ApplicationID { get; private set; }
        public string ApiKey { get; private set; }

        public CMApplication(string applicationId, string apiKey)
        {
            ApplicationID = applicationId;
            ApiKey = apiKey;
        }
    }

    public class CMCredentials
    {
        public string Username { get; private set; }
        public string Email { get; private set; }
        public string Password { get; private set; }

        public CMCredentials(string username, string email, string password)
        {
            Username = username;
            Email = email;
            Password = password;
        }
    }

    public class CMPushNotificationService
    {
        private readonly IRestWrapper rest;
        private readonly CMApplication application;

        public CMPushNotificationService(IRestWrapper rest, CMApplication application)
        {
            this.rest = rest;
            this.application = application;
        }

        public void RegisterIOSDevicePushNotifications(CMUser user, string deviceToken, string apnsToken, Action<CMResponse> callback)
        {
            var body = CMUserService.Json(new JObject { ["token"] = deviceToken, ["apns"] = apnsToken, ["platform"] = "ios" });
            rest.Request(HTTPMethod.POST, "device", body, new CMRequestOptions(user), raw => callback?.Invoke(raw));
        }
    }
}
