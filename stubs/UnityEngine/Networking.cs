// Stands in for the Unity engine's web requests (UnityEngine.Networking), sent over real HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public string url;
        public string method;
        public UploadHandlerRaw uploadHandler;
        public DownloadHandlerBuffer downloadHandler;
        public Result result = Result.InProgress;
        public string error;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        // Sends the request and returns once the answer is in.
        public AsyncOperation SendWebRequest()
        {
            // This stub sends synchronously, and the returned operation is already done; Unity's
            // SendWebRequest returns at once and finishes over later frames.
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
            foreach (var header in headers)
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            try
            {
                using HttpResponseMessage response = client.Send(message);
                downloadHandler.text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                downloadHandler.text = "";
                result = Result.ConnectionError;
                error = e.Message;
            }
            return new AsyncOperation { isDone = true };
        }

        // The stand-in holds no native buffers, so there is nothing to release.
        public void Dispose() { }
    }

    public class UploadHandlerRaw
    {
        public byte[] data;
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandlerBuffer
    {
        public string text = "";
    }
}
