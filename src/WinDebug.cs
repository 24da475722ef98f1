namespace WinPlugin
{
    public static class WinDebug
    {
        /// <summary>
        /// Writes the message through Debug.WriteLine, as WinApp's constructor does, in a debug build only.
        /// </summary>
        public static void Log(string message)
        {
            if (WinApp.WinPluginDebugMode())
                System.Diagnostics.Debug.WriteLine(message);

        }
    }
}
