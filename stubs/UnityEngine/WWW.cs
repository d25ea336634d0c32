// Stand-in for Unity's WWW: a real HTTP GET (HttpClient) started by the constructor; a coroutine can yield on it.
// texture is a blank Texture2D sized from a PNG header when the bytes are a PNG.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		byte[] m_Bytes;
		string m_Error;
		volatile bool m_Done;

		public WWW(string url) { this.url = url; _ = Fetch(url); }

		async Task Fetch(string address)
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(address))
				{
					m_Bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { m_Error = e.Message; }
			finally { m_Done = true; }
		}

		public string url { get; }
		public bool isDone => m_Done;
		public float progress => m_Done ? 1f : 0f;
		public string error => m_Done ? m_Error : null;
		public byte[] bytes => m_Done && m_Bytes != null ? m_Bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return new Texture2D(png ? (b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19]) : 8, png ? (b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : 8);
			}
		}
		public override bool keepWaiting => !m_Done;
		public void Dispose() { }
	}
}
