// The transport to the local server stand-in (CloudMineSDK.Server.LocalServer, in stubs/CloudMine) that takes the
// CloudMine backend's place: every SDK request is answered in-process from the server's data folder
// ($CLOUDMINE_DATA_PATH, default <current directory>/CloudMineServer). The callback runs at once, inside the request:
// the callers set their state before they ask, and make their message locks before posting, so an immediate reply is
// not missed. This machine is always reachable.
using System;
using CloudMineSDK.Model;
using CloudMineSDK.Model.Responses;
using CloudMineSDK.Server;
using CloudMineSDK.Services;
using Sugar.Service;

namespace Sugar.Services.CloudMine
{
    public class LocalRestWrapper : IRestWrapper, IReachablity
    {
        private readonly LocalServer server;

        public bool IsReachable { get { return true; } }

        public LocalRestWrapper() : this(new LocalServer())
        {
        }

        public LocalRestWrapper(LocalServer server)
        {
            this.server = server;
        }

        public void Request(HTTPMethod method, string path, byte[] body, CMRequestOptions options, Action<CMResponse> callback)
        {
            var response = server.Handle(method, path, body, options);
            if (callback != null)
            {
                callback(response);
            }
        }
    }
}
