// Stand-in for the Unity engine: web requests. Real HTTP through one shared HttpClient, done at once
// in the constructor (10 s timeout), so a request is always done when the game looks at it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string pFieldName, string pValue)
        {
            m_fields.Add(new KeyValuePair<string, string>(pFieldName, pValue));
        }

        public void AddField(string pFieldName, int pValue)
        {
            AddField(pFieldName, pValue.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly byte[] m_bytes = new byte[0];
        private Texture2D m_texture;
        private AudioClip m_audioClip;

        // A GET of the url.
        public WWW(string pUrl) : this(pUrl, null)
        {
        }

        // A POST of the form's fields, url-encoded.
        public WWW(string pUrl, WWWForm pForm)
        {
            url = pUrl;
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(pForm == null ? HttpMethod.Get : HttpMethod.Post, pUrl);
                if (pForm != null)
                {
                    request.Content = new FormUrlEncodedContent(pForm.m_fields);
                }
                using (HttpResponseMessage response = s_client.Send(request))
                using (MemoryStream body = new MemoryStream())
                {
                    response.Content.ReadAsStream().CopyTo(body);
                    if (response.IsSuccessStatusCode)
                    {
                        m_bytes = body.ToArray();
                    }
                    else
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            text = error == null ? Encoding.UTF8.GetString(m_bytes) : "";
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public string text { get; private set; }
        public string error { get; private set; }

        // A blank texture the size of the image received.
        public Texture2D texture
        {
            get
            {
                if ((object)m_texture == null)
                {
                    m_texture = Texture2D.FromImage(url, m_bytes);
                }
                return m_texture;
            }
        }

        public AudioClip GetAudioClip(bool pThreeD, bool pStream)
        {
            if ((object)m_audioClip == null)
            {
                m_audioClip = new AudioClip(url);
            }
            return m_audioClip;
        }

        // The request is done in the constructor: disposing lets go of what it made of the answer.
        public void Dispose()
        {
            m_texture = null;
            m_audioClip = null;
        }
    }
}
