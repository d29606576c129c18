// Stand-in for UnityEngine.Networking's asset-bundle web request (Unity does not run here): reads file:// URLs of this machine, EngineHost.DownloadBytesPerFrame bytes a frame; any other address fails as unreachable, so nothing reaches the network. A request with a version hash is served from Caching when that version is there, and stores what it downloaded there.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Unlike Unity's class, this stub has no downloadHandler and no Dispose, so bundle content is
    /// read through DownloadHandlerAssetBundle.GetContent.
    /// </summary>
    public class UnityWebRequest
    {
        static readonly List<UnityWebRequest> sending = new List<UnityWebRequest>();

        static UnityWebRequest()
        {
            EngineHost.Updating += Advance;
            EngineHost.Resetting += () => sending.Clear();
        }

        internal Hash128 hash;
        internal byte[] data;
        int received;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public string url { get; set; }

        public string error { get; private set; }

        public bool isDone { get { return operation != null && operation.isDone; } }

        public float downloadProgress
        {
            get
            {
                if (data == null || data.Length == 0) return isDone ? 1f : 0f;
                return (float)received / data.Length;
            }
        }

        string CacheName { get { return Path.GetFileName(new Uri(url).AbsolutePath); } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            operation = new UnityWebRequestAsyncOperation();
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                error = "Malformed URL";
            }
            else if (hash.isValid && Caching.Get(CacheName, hash) != null)
            {
                data = Caching.Get(CacheName, hash);
                received = data.Length;
            }
            else if (uri.IsFile && File.Exists(uri.LocalPath))
            {
                data = File.ReadAllBytes(uri.LocalPath);
            }
            else
            {
                error = "Cannot connect to destination host";
            }
            sending.Add(this);
            return operation;
        }

        static void Advance()
        {
            foreach (UnityWebRequest request in sending.ToArray())
            {
                if (request.data != null)
                {
                    request.received = Math.Min(request.data.Length, request.received + EngineHost.DownloadBytesPerFrame);
                    if (request.received < request.data.Length) continue;
                    if (request.hash.isValid) Caching.Put(request.CacheName, request.hash, request.data);
                }
                sending.Remove(request);
                request.operation.Complete();
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public static class UnityWebRequestAssetBundle
    {
        /// <summary>
        /// Both GetAssetBundle overloads ignore crc in this stub, whereas Unity fails the request
        /// when a nonzero crc does not match the downloaded bundle.
        /// </summary>
        public static UnityWebRequest GetAssetBundle(string uri, uint crc = 0)
        {
            return new UnityWebRequest(uri);
        }

        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc = 0)
        {
            UnityWebRequest request = new UnityWebRequest(uri);
            request.hash = hash;
            return request;
        }
    }

    public static class DownloadHandlerAssetBundle
    {
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            if (!www.isDone || www.error != null) return null;
            return AssetBundle.Load(www.data, www.url);
        }
    }
}
