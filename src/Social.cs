using System;

namespace WinPlugin {
	public class Social {
		public delegate void LoginResult(bool result, string token, string expirationDate = "", string userID = "");
		
		public static LoginResult loginResult;
        public static bool VK_init()
        {
            return true;
        }

        /// <summary>
        /// Returns true without invoking callBackDelegate or loginResult, so no token is ever
        /// delivered.
        /// </summary>
        public static bool login(Uri loginUri, Uri callBackUri, Delegate callBackDelegate)
        {
            return true;
        }
    }
}
