/*
 * Runs the plugin from a console instead of a phone app. Instead of real dispatch, UI actions run
 * on a new thread and app-thread actions are called directly, and AdClient is wired to the Ads
 * stub. It then shows a video, counts starts in preferences and asks in a dialog whether to buy
 * the full version.
 */
using System;
using System.Diagnostics;
using System.Threading;
using WinPlugin;

static class Program
{
	static void Main()
	{
		WinApp.ExecuteOnUIThread = (action, wait) => { var thread = new Thread(() => action()); thread.Start(); if (wait) thread.Join(); };
		WinApp.ExecuteOnAppThread = (action, wait) => action();
		WinApp.WinPluginDebugMode = () => true;
		AdClient.Init = Ads.Init;
		AdClient.showVideo = Ads.Show;
		Trace.Listeners.Add(new ConsoleTraceListener());
		new WinApp();
		WinDebug.Log("Started");
		AdClient.Init();
		// Prints true on this first show: Ads.Init marks a video ready, and Ads.Show clears that
		// flag after reading it.
		AdClient.showVideo(shown => Console.WriteLine("Video shown: " + shown));
		// The count is stored as a string, and the default "0" makes the first run count 1.
		var starts = int.Parse(BaseFunctions.plugin_getStringPreferenceParameter("starts", "0")) + 1;
		BaseFunctions.plugin_setStringPreferenceParameter("starts", starts.ToString());
		Console.WriteLine("Starts: " + starts);
		var answered = new ManualResetEvent(false);
		BaseFunctions.dialog("Buy the full version?", "Full version", "Buy", "Later", result =>
		{
			Console.WriteLine("Pressed: " + result);
			if (result == BaseFunctions.DialogResult.firstButton)
			{
				PurchaseManager.PurchaseCompleted = (bought, id) => Console.WriteLine("Bought " + id + ": " + bought);
				new PurchaseManager().PurchaseApp();
			}
			answered.Set();
		});
		// Without this wait, Main could return before the dialog callback runs and sets the event.
		answered.WaitOne();
		Console.WriteLine("Full: " + PurchaseManager.IsFull);
	}
}
