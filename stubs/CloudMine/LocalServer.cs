// Stand-in for the game's CloudMine backend: a small in-process server that answers the SDK's requests
// (see IRestWrapper for the paths) from a data folder, so one player's upload is what another's visit downloads.
// Folder: $CLOUDMINE_DATA_PATH, default <current directory>/CloudMineServer. Layout:
//   users/<id>.json     account (username, email, password SHA-256, session) and its objects (name -> property -> value)
//   files/<id>/<name>   that user's files (the save files the game uploads, compressed as it sends them)
//   objects/<key>.json  application objects (GetObject; e.g. the DORRIVIO_<version>_Manifest an operator puts there)
//   binary/<key>        application files (package downloads; Selrelia[_<clientVersion>], the demo castle)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using CloudMineSDK.Model;
using CloudMineSDK.Model.Responses;
using CloudMineSDK.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudMineSDK.Server
{
    public class LocalServer
    {
        public const string DataPathVariable = "CLOUDMINE_DATA_PATH";

        private static readonly object gate = new object();
        private static readonly Random random = new Random();
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        public string DataPath { get; private set; }

        private class Account
        {
            public string Id, Username, Email, Password, Session;
            public JObject Profile;
            public JObject Objects = new JObject();
        }

        private class ServerError : Exception
        {
            public HttpStatusCode Status;
            public ServerError(HttpStatusCode status, string message) : base(message) { Status = status; }
        }

        public LocalServer(string dataPath = null)
        {
            DataPath = dataPath ?? Environment.GetEnvironmentVariable(DataPathVariable);
            if (string.IsNullOrEmpty(DataPath))
            {
                DataPath = Path.Combine(Directory.GetCurrentDirectory(), "CloudMineServer");
            }
        }

        public CMResponse Handle(HTTPMethod method, string path, byte[] body, CMRequestOptions options)
        {
            lock (gate)
            {
                try
                {
                    return Route(method, path, body, options ?? new CMRequestOptions());
                }
                catch (ServerError e)
                {
                    return Reply(e.Status, Errors(e.Message));
                }
            }
        }

        private CMResponse Route(HTTPMethod method, string path, byte[] body, CMRequestOptions options)
        {
            var q = path.IndexOf('?');
            var query = q < 0 ? string.Empty : path.Substring(q + 1);
            path = q < 0 ? path : path.Substring(0, q);
            var name = Path.GetFileName(Uri.UnescapeDataString(path.Substring(path.LastIndexOf('/') + 1)));

            if (path == "account/create") { return Create(Json(body)); }
            if (path == "account/login") { return Login(Json(body)); }
            if (path == "text") { return Fetch(query); }
            if (path.StartsWith("binary/")) { return FileReply(Path.Combine(DataPath, "binary", name)); }
            if (path.StartsWith("run/")) { return Reply(HttpStatusCode.OK, Snippet(name, Json(body).ToObject<Dictionary<string, string>>())); }

            var user = Accounts().FirstOrDefault(a => a.Session != null && a.Session == options.SessionToken);
            if (user == null) { throw new ServerError(HttpStatusCode.Unauthorized, "session not valid"); }
            if (path == "device")
            {
                user.Objects["_dorrivio_push"] = Json(body);
                Save(user);
                return Reply(HttpStatusCode.OK, new JObject());
            }
            if (!path.StartsWith("user/binary/")) { throw new ServerError(HttpStatusCode.NotFound, "no such path " + path); }
            if (method == HTTPMethod.GET) { return FileReply(UserFile(user, name)); }

            Directory.CreateDirectory(Path.Combine(DataPath, "files", user.Id));
            File.WriteAllBytes(UserFile(user, name), body ?? new byte[0]);
            if (string.IsNullOrEmpty(options.Snippet)) { return Reply(HttpStatusCode.OK, new JObject { ["key"] = name }); }
            JObject output;
            try
            {
                output = Snippet(options.Snippet, new Dictionary<string, string> { ["userid"] = user.Id, ["session"] = user.Session, ["key"] = name });
            }
            catch (ServerError e)
            {
                // The file is stored; the snippet's failure is told in the body.
                return Reply(HttpStatusCode.OK, Errors(e.Message), true);
            }
            return Reply(HttpStatusCode.OK, options.SnippetResultOnly ? output : new JObject { ["key"] = name, ["snippet"] = output });
        }

        #region Accounts, objects, files

        private CMResponse Create(JObject body)
        {
            var credentials = body["credentials"] as JObject ?? new JObject();
            var username = (string)credentials["username"];
            var email = (string)credentials["email"];
            if (Accounts().Any(a => (username != null && a.Username == username) || (email != null && a.Email == email)))
            {
                throw new ServerError(HttpStatusCode.Conflict, "user exists");
            }
            var account = new Account
            {
                Id = Guid.NewGuid().ToString("N"),
                Username = username,
                Email = email,
                Password = Hash((string)credentials["password"]),
                Profile = body["profile"] as JObject
            };
            Save(account);
            return Reply(HttpStatusCode.Created, new JObject { ["__id__"] = account.Id });
        }

        private CMResponse Login(JObject body)
        {
            var username = (string)body["username"];
            var email = (string)body["email"];
            var account = Accounts().FirstOrDefault(a => username != null ? a.Username == username : a.Email == email);
            if (account == null || account.Password != Hash((string)body["password"]))
            {
                throw new ServerError(HttpStatusCode.Unauthorized, "wrong user name or password");
            }
            account.Session = Guid.NewGuid().ToString("N");
            Save(account);
            var profile = (JObject)(account.Profile ?? new JObject()).DeepClone();
            profile["__id__"] = account.Id;
            return Reply(HttpStatusCode.OK, new JObject { ["session_token"] = account.Session, ["profile"] = profile });
        }

        private CMResponse Fetch(string query)
        {
            var success = new JObject();
            var keys = query.StartsWith("keys=") ? query.Substring(5) : string.Empty;
            foreach (var key in keys.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString))
            {
                // The manifest of the version the server serves is always there: no packages past the client's own.
                var file = Path.Combine(DataPath, "objects", Path.GetFileName(key) + ".json");
                success[key] = File.Exists(file) ? JToken.Parse(File.ReadAllText(file))
                    : key == "DORRIVIO_" + LatestVersion().ToString(3) + "_Manifest" ? new JObject { ["PackageNames"] = new JArray() } : JValue.CreateNull();
            }
            return Reply(HttpStatusCode.OK, new JObject { ["success"] = success, ["errors"] = new JObject() });
        }

        private List<Account> Accounts()
        {
            var folder = Path.Combine(DataPath, "users");
            if (!Directory.Exists(folder)) { return new List<Account>(); }
            return Directory.GetFiles(folder, "*.json").Select(f => JsonConvert.DeserializeObject<Account>(File.ReadAllText(f), settings)).ToList();
        }

        private Account Find(string id)
        {
            return Accounts().FirstOrDefault(a => a.Id == id);
        }

        private void Save(Account account)
        {
            Directory.CreateDirectory(Path.Combine(DataPath, "users"));
            File.WriteAllText(Path.Combine(DataPath, "users", account.Id + ".json"), JsonConvert.SerializeObject(account, Formatting.Indented));
        }

        private string UserFile(Account account, string name)
        {
            return Path.Combine(DataPath, "files", account.Id, Path.GetFileName(name));
        }

        private static JToken Get(Account account, string objectName, string property)
        {
            return (account.Objects[objectName] as JObject)?[property];
        }

        private static string Text(Account account, string objectName, string property)
        {
            var token = Get(account, objectName, property);
            return token is JValue value ? value.Value?.ToString() : token?.ToString(Formatting.None);
        }

        private static void Set(Account account, string objectName, string property, JToken value)
        {
            var obj = account.Objects[objectName] as JObject;
            if (obj == null) { account.Objects[objectName] = obj = new JObject(); }
            obj[property] = value;
        }

        private static void Default(Account account, string objectName, string property, string value)
        {
            if (Text(account, objectName, property) == null && value != null) { Set(account, objectName, property, value); }
        }

        #endregion

        #region Snippets

        private JObject Snippet(string name, Dictionary<string, string> p)
        {
            switch (name)
            {
                case "dorrivioInitializeAccount":
                    return Result(InitializeAccount(Caller(p, "userid"), p));
                case "dorrivioUpdateUserObject":
                {
                    var account = Caller(p, "userid");
                    Set(account, Value(p, "objectName"), Value(p, "property"), Value(p, "propValue"));
                    Save(account);
                    return Result(account.Objects[Value(p, "objectName")]);
                }
                case "dorrivioGetUserObject":
                {
                    var account = Caller(p, "userid");
                    return Result(new JObject { [Value(p, "property")] = Get(account, Value(p, "objectName"), Value(p, "property")) ?? new JArray() });
                }
                case "dorrivioUpdateFavorite":
                    return Result(UpdateFavorite(p));
                case "dorrivioUpdateLastUpdate":
                case "dorrivioSaveExit":
                {
                    // Run after a save-file upload: the save time becomes the user's lastUpdate.
                    var account = Caller(p, "userid");
                    var now = Now();
                    Set(account, "_dorrivio_lastUpdate", "lastUpdate", now.ToString());
                    Save(account);
                    return Result(new JObject { ["lastUpdate"] = now });
                }
                case "dorrivioVisitRandomCastle":
                {
                    var me = Caller(p, "userId");
                    var castles = Accounts().Where(a => a.Id != me.Id).Select(Castle).Where(c => c != null).ToList();
                    return Result(castles.Count == 0 ? null : castles[random.Next(castles.Count)]);
                }
                case "dorrivioVisitFriendCastle":
                    Caller(p, "userId");
                    return Result(Castle(Find(Value(p, "friend_userId"))));
                case "dorrivioVisitFacebookFriendCastle":
                {
                    Caller(p, "userId");
                    var id = Value(p, "facebook");
                    return Result(Castle(Accounts().FirstOrDefault(a => !string.IsNullOrEmpty(id) && Text(a, "_dorrivio_fbid", "fbid") == id)));
                }
                case "dorrivioVisitGameCenterFriendCastle":
                {
                    // The friend's Game Center id names the account (its user name ends in the id's MD5) or its alias.
                    Caller(p, "userId");
                    var friend = Value(p, "friend_name") ?? string.Empty;
                    var hash = "-" + Convert.ToBase64String(MD5.HashData(Encoding.UTF8.GetBytes(friend)));
                    return Result(Castle(Accounts().FirstOrDefault(a => (a.Username != null && a.Username.EndsWith(hash)) || Text(a, "_dorrivio_alias", "alias") == friend)));
                }
                case "dorrivioVisitSelreliaCastle":
                {
                    // The demo castle: an application file for this client version, else the plain one,
                    // else the castle of the player named Selrelia.
                    Caller(p, "userId");
                    var file = new[] { "Selrelia_" + Value(p, "clientVersion"), "Selrelia" }.Select(n => Path.Combine(DataPath, "binary", n)).FirstOrDefault(File.Exists);
                    if (file != null)
                    {
                        return Result(new JObject { ["Data"] = Convert.ToBase64String(File.ReadAllBytes(file)), ["Name"] = "Selrelia", ["UserId"] = "ShowcaseHost" });
                    }
                    return Result(Castle(Accounts().FirstOrDefault(a => Text(a, "_dorrivio_alias", "alias") == "Selrelia")));
                }
                default:
                    throw new ServerError(HttpStatusCode.NotFound, "no snippet " + name);
            }
        }

        private JObject InitializeAccount(Account account, Dictionary<string, string> p)
        {
            Default(account, "_dorrivio_alias", "alias", Value(p, "alias"));
            Default(account, "_dorrivio_displayName", "displayName", Value(p, "alias"));
            Default(account, "_dorrivio_creationDate", "creationDate", DateTime.UtcNow.ToString("o"));
            Default(account, "_dorrivio_sqlFilename", "sqlFilename", "dorrivio-" + account.Id + ".dorrivio");
            Default(account, "_dorrivio_version", "version", Value(p, "version"));
            Set(account, "_dorrivio_initialized", "initialized", "True");
            Save(account);

            var latest = LatestVersion();
            JArray commands;
            try { commands = JArray.Parse(Text(account, "_dorrivio_cloudCommands", "commands") ?? "[]"); }
            catch (JsonException) { commands = new JArray(); }
            int.TryParse(Text(account, "_dorrivio_level", "level"), out var level);
            bool.TryParse(Text(account, "_dorrivio_failedLogin", "failedLogin"), out var failedLogin);

            var data = new JObject
            {
                ["LastUpdate"] = Text(account, "_dorrivio_lastUpdate", "lastUpdate"),
                ["Level"] = level,
                ["MasterUUID"] = Text(account, "_dorrivio_masterUUID", "masterUUID") ?? string.Empty,
                ["FailedLogin"] = failedLogin,
                ["SqlFilename"] = Text(account, "_dorrivio_sqlFilename", "sqlFilename"),
                ["Version"] = Text(account, "_dorrivio_version", "version"),
                ["Segment"] = Text(account, "_dorrivio_segment", "segment") ?? string.Empty,
                ["Commands"] = commands
            };
            var profile = new JObject
            {
                ["Version"] = latest.ToString(),
                ["ServerTime"] = Now(),
                ["CreationDate"] = Text(account, "_dorrivio_creationDate", "creationDate"),
                ["DisplayName"] = Text(account, "_dorrivio_displayName", "displayName"),
                ["Alias"] = Text(account, "_dorrivio_alias", "alias"),
                ["FbId"] = Text(account, "_dorrivio_fbid", "fbid"),
                ["Initialized"] = true,
                ["DorrivioUserData"] = data
            };
            return new JObject { ["DorrivioUserProfile"] = profile };
        }

        // The server's version is the newest client version any player has reported.
        private Version LatestVersion()
        {
            return Accounts().Select(a => Version.TryParse(Text(a, "_dorrivio_version", "version"), out var v) ? v : null).Where(v => v != null).DefaultIfEmpty(new Version(0, 0, 0)).Max();
        }

        // op "append_if_unique" or "remove": the favourite goes in (or out of) the follower's favorites,
        // and the follower in (or out of) the favourite's followers.
        private JObject UpdateFavorite(Dictionary<string, string> p)
        {
            var follower = Caller(p, "followerId");
            var favorite = Value(p, "favoriteId") == follower.Id ? follower : Find(Value(p, "favoriteId"));
            if (favorite == null) { throw new ServerError(HttpStatusCode.NotFound, "no user " + Value(p, "favoriteId")); }
            var add = Value(p, "op") != "remove";
            UpdatePair(follower, "_dorrivio_favorites", "favorites", favorite.Id, Value(p, "favoriteName"), add);
            UpdatePair(favorite, "_dorrivio_followers", "followers", follower.Id, Value(p, "followerName"), add);
            Save(follower);
            Save(favorite);
            return new JObject { ["favorites"] = Get(follower, "_dorrivio_favorites", "favorites") };
        }

        private static void UpdatePair(Account account, string objectName, string property, string id, string name, bool add)
        {
            var list = Get(account, objectName, property) as JArray ?? new JArray();
            var existing = list.FirstOrDefault(t => t is JObject o && (string)o["id"] == id);
            if (!add) { existing?.Remove(); }
            else if (existing == null) { list.Add(new JObject { ["id"] = id, ["name"] = name }); }
            if (list.Parent == null) { Set(account, objectName, property, list); }
        }

        private JObject Castle(Account account)
        {
            var filename = account == null ? null : Text(account, "_dorrivio_sqlFilename", "sqlFilename");
            if (filename == null || !File.Exists(UserFile(account, filename))) { return null; }
            var displayName = Text(account, "_dorrivio_displayName", "displayName");
            return new JObject
            {
                ["Data"] = Convert.ToBase64String(File.ReadAllBytes(UserFile(account, filename))),
                ["Name"] = string.IsNullOrEmpty(displayName) ? Text(account, "_dorrivio_alias", "alias") : displayName,
                ["UserId"] = account.Id
            };
        }

        // The user named by p[idKey], whose session must be p["session"].
        private Account Caller(Dictionary<string, string> p, string idKey)
        {
            var account = Find(Value(p, idKey));
            if (account == null) { throw new ServerError(HttpStatusCode.NotFound, "no user " + Value(p, idKey)); }
            if (account.Session == null || account.Session != Value(p, "session")) { throw new ServerError(HttpStatusCode.Unauthorized, "session not valid"); }
            return account;
        }

        #endregion

        private static string Value(Dictionary<string, string> p, string key)
        {
            return p != null && p.TryGetValue(key, out var value) ? value : null;
        }

        private static JObject Result(JToken result)
        {
            return new JObject { ["result"] = result };
        }

        private static JObject Errors(string message)
        {
            return new JObject { ["errors"] = new JArray(message) };
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        private static string Hash(string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
        }

        private static JObject Json(byte[] body)
        {
            return body == null || body.Length == 0 ? new JObject() : JObject.Parse(Encoding.UTF8.GetString(body));
        }

        private static CMResponse Reply(HttpStatusCode status, JToken body, bool hasErrors = false)
        {
            return new CMResponse(status, body.ToString(Formatting.None), hasErrors);
        }

        private static CMResponse FileReply(string file)
        {
            if (!File.Exists(file)) { throw new ServerError(HttpStatusCode.NotFound, "no file " + Path.GetFileName(file)); }
            return new CMResponse { Status = HttpStatusCode.OK, DataStream = new MemoryStream(File.ReadAllBytes(file)) };
        }
    }
}
