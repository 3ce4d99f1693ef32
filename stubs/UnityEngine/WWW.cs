// Stand-in for Unity's WWW and WWWForm: a real HTTP GET, or a POST of the form url-encoded, or the
// read of a file:// URL. The request completes when it is made; yielding it waits one frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] bytes = new byte[0];
		public string error;

		public WWW(string url, WWWForm form = null)
		{
			try
			{
				if (url.StartsWith("file://"))
					bytes = File.ReadAllBytes(new Uri(url).LocalPath);
				else
				{
					HttpResponseMessage response = form == null ? client.GetAsync(url).Result
						: client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>A blank texture sized from the PNG header, or null when the data is no PNG.</summary>
		public Texture2D texture {
			get {
				if (bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G')
					return null;
				return new Texture2D(BigEndian(16), BigEndian(20));
			}
		}

		int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }
	}
}
