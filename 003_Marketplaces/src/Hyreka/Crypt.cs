using System;
using System.Text;
using System.Web;

namespace Hyreka
{
	/// <summary>
	/// Decoding helpers for the text that the shop sends URL-encoded or HTML-escaped.
	/// </summary>
	public class Crypt
	{
		/// <summary>
		/// URL-decodes text whose %-escapes are Windows-1252 bytes; '+' gives a space, so
		/// "M%FCller+GmbH" gives "Müller GmbH".
		/// </summary>
		public String UrlDecodeANSI(String Text)
		{
			return HttpUtility.UrlDecode(Text, Encoding.GetEncoding(1252));
		}

		/// <summary>
		/// Turns the five entities that PHP's htmlspecialchars writes back into their characters.
		/// "&amp;amp;" goes last, so "&amp;amp;lt;" gives "&amp;lt;" and not "&lt;".
		/// </summary>
		public String HTMLSpecialChars_Decode(String Text)
		{
			return Text.Replace("&quot;", "\"").Replace("&#039;", "'").Replace("&lt;", "<")
				.Replace("&gt;", ">").Replace("&amp;", "&");
		}
	}
}
