namespace WinPlugin
{
    public static class WinDebug
    {
        /// <summary>
        /// Discards the message. Only WinApp's constructor writes through Debug.WriteLine.
        /// </summary>
        public static void Log(string message)
        {

        }
    }
}
