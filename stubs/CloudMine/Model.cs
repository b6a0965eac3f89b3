// Stand-in for the CloudMine SDK's model and response types: plain, only what the game calls.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace CloudMineSDK.Model
{
    public class CMObject
    {
    }

    public class CMUserProfile
    {
    }

    public class CMUser
    {
        public string UserID { get; internal set; }
        public string Session { get; internal set; }
        public string Username { get; protected set; }
        public string Email { get; protected set; }
        public string Password { get; protected set; }
    }

    public class CMUser<T> : CMUser where T : CMUserProfile
    {
        public T Profile { get; internal set; }

        public CMUser(string username, string email, string password, T profile)
        {
            Username = username;
            Email = email;
            Password = password;
            Profile = profile;
        }

        public void SetCredentials(Scripts.Services.CMCredentials credentials)
        {
            Username = credentials.Username;
            Email = credentials.Email;
            Password = credentials.Password;
        }
    }

    public class CMRequestOptions
    {
        public string ContentType { get; set; }
        public string Snippet { get; set; }
        public bool SnippetResultOnly { get; set; }
        // The user session the request runs under (set from the user handed to the ctor or the service call).
        public string SessionToken { get; set; }

        public CMRequestOptions()
        {
        }

        public CMRequestOptions(CMUser user)
        {
            SessionToken = user.Session;
        }
    }
}

namespace CloudMineSDK.Model.Responses
{
    public class CMResponse
    {
        public HttpStatusCode Status { get; set; }
        public Stream DataStream { get; set; }
        public bool HasErrors { get; set; }
        public bool IsSuccess { get { return (int)Status >= 200 && (int)Status < 300; } }

        public CMResponse()
        {
        }

        public CMResponse(HttpStatusCode status, string json, bool hasErrors = false)
        {
            Status = status;
            DataStream = new MemoryStream(Encoding.UTF8.GetBytes(json ?? string.Empty));
            HasErrors = hasErrors || !IsSuccess;
        }

        protected CMResponse(CMResponse raw)
        {
            Status = raw.Status;
            DataStream = raw.DataStream;
            HasErrors = raw.HasErrors;
        }

        // Reads the body as JSON and rewinds the stream, so DataStream stays readable.
        internal JObject ReadJson()
        {
            if (DataStream == null || !DataStream.CanRead) { return null; }
            var text = new StreamReader(DataStream, Encoding.UTF8, false, 1024, true).ReadToEnd();
            if (DataStream.CanSeek) { DataStream.Position = 0; }
            try { return JObject.Parse(text); } catch { return null; }
        }
    }

    public class CMFileResponse : CMResponse
    {
        public CMFileResponse(CMResponse raw) : base(raw) { }
    }

    public class CMUserResponse : CMResponse
    {
        public CMUser CMUser { get; protected set; }

        public CMUserResponse(CMResponse raw, CMUser user) : base(raw)
        {
            CMUser = user;
        }
    }

    public class CMUserResponse<T> : CMUserResponse where T : CMUserProfile
    {
        public new CMUser<T> CMUser { get { return (CMUser<T>)base.CMUser; } }

        public CMUserResponse(CMResponse raw, CMUser<T> user) : base(raw, user) { }
    }

    public class CMObjectFetchResponse<T> : CMResponse where T : CMObject
    {
        // Every asked key is present; a key the server does not hold maps to null.
        public Dictionary<string, T> Success { get; private set; }

        public CMObjectFetchResponse(CMResponse raw) : base(raw)
        {
            Success = new Dictionary<string, T>();
            var success = IsSuccess ? ReadJson()?["success"] as JObject : null;
            if (success == null) { return; }
            foreach (var pair in success)
            {
                Success[pair.Key] = pair.Value == null || pair.Value.Type == JTokenType.Null ? null : pair.Value.ToObject<T>();
            }
        }
    }
}
