// Stand-in for UnityEngine.Networking's web requests: real HTTP through HttpClient (and plain file reads for
// file paths), done when Send is called; the returned operation is already done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        public string sectionName { get; private set; }
        public byte[] sectionData { get; private set; }

        public MultipartFormDataSection(string name, string data)
        {
            sectionName = name;
            sectionData = Encoding.UTF8.GetBytes(data);
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private readonly List<IMultipartFormSection> form;

        public int timeout { get; set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public float downloadProgress { get { return isDone ? 1f : 0f; } }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        private UnityWebRequest(string url, List<IMultipartFormSection> form)
        {
            this.url = url;
            this.form = form;
        }

        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url, null); }

        public static UnityWebRequest Post(string url, List<IMultipartFormSection> multipartFormSections)
        {
            return new UnityWebRequest(url, multipartFormSections);
        }

        /// <summary>
        /// The whole request runs synchronously inside Send and blocks the caller, unlike Unity,
        /// where Send only starts it and the result arrives in later frames.
        /// </summary>
        public AsyncOperation Send()
        {
            try
            {
                // A timeout of 0 means 10 seconds here, whereas in Unity 0 means no timeout.
                if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                    downloadHandler.data = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
                else
                    using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(timeout > 0 ? timeout : 10) })
                    {
                        HttpResponseMessage response;
                        if (form == null) response = client.GetAsync(url).GetAwaiter().GetResult();
                        else
                        {
                            MultipartFormDataContent content = new MultipartFormDataContent();
                            foreach (IMultipartFormSection section in form)
                                content.Add(new ByteArrayContent(section.sectionData), section.sectionName);
                            response = client.PostAsync(url, content).GetAwaiter().GetResult();
                        }
                        downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        isHttpError = (int)response.StatusCode >= 400;
                        if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode;
                    }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            isDone = true;
            return new AsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }
}
