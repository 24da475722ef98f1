/*
 * Performs a token login by following HTTP redirects by hand until an address under the callback
 * URI is reached, then reads the token from its fragment.
 */
using System;
using System.Net;
using System.Web;

namespace WinPlugin {
	public class Social {
		public delegate void LoginResult(bool result, string token, string expirationDate = "", string userID = "");
		
		public static LoginResult loginResult;
        public static bool VK_init()
        {
            return true;
        }

        /// <summary>
        /// Follows the redirects to callBackUri and hands on the token in that address's fragment.
        /// </summary>
        public static bool login(Uri loginUri, Uri callBackUri, Delegate callBackDelegate)
        {
            var uri = loginUri;
            // Prefix match on the absolute address; redirect returns null when a response has no
            // Location header or fails, which ends the loop with no token.
            while (uri != null && !uri.AbsoluteUri.StartsWith(callBackUri.AbsoluteUri))
                uri = redirect(uri);
            var fields = HttpUtility.ParseQueryString((uri?.Fragment ?? "").TrimStart('#'));
            var token = fields["access_token"];
            // For a fragment #access_token=abc&expires_in=3600&user_id=7 the values are true, abc,
            // 3600, 7; DynamicInvoke needs a target taking these four arguments.
            var values = new object[] { token != null, token ?? "", fields["expires_in"] ?? "", fields["user_id"] ?? "" };
            loginResult?.DynamicInvoke(values);
            if (token != null)
                callBackDelegate?.DynamicInvoke(values);
            return token != null;
        }

        static Uri redirect(Uri uri)
        {
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.AllowAutoRedirect = false;
            try
            {
                using (var response = request.GetResponse())
                    return response.Headers["Location"] == null ? null : new Uri(uri, response.Headers["Location"]);
            }
            catch (WebException)
            {
                return null;
            }
        }
    }
}
