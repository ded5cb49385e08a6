using System;
using System.Net;
using System.Text;

namespace Hyreka
{
	/// <summary>
	/// Fetches a shop's answer over HTTP and keeps its body in Response, where the parsers
	/// of the derived requests read it.
	/// </summary>
	public class HttpClient
	{
		String FResponse;

		public HttpClient()
		{
		}

		public String Response
		{
			get { return FResponse; }
			set { FResponse = value; }
		}

		/// <summary>
		/// Requests URL with GET and stores the body of the answer, read as UTF-8, in Response.
		/// An HTTP error or a failed connection throws WebException.
		/// </summary>
		public String Request(String URL)
		{
			using (WebClient Client = new WebClient())
			{
				Client.Encoding = Encoding.UTF8;
				FResponse = Client.DownloadString(URL);
			}
			return FResponse;
		}
	}
}
