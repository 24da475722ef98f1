/*
 * xUnit tests that drive the plugin through its static API and the Store and Device stubs. xUnit
 * builds a new instance for each test, so the constructor resets the shared static hooks and
 * Store.Paid every time. Window polls the open forms by caption, and Stub finds helper scripts
 * relative to the build output. Some tests need outside resources: python3, a program named by the
 * BROWSER variable, and /dev/full.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using WinPlugin;
using Xunit;

public class Tests
{
	/// <summary>
	/// Set by the PurchaseCompleted hook. It stays null until a purchase reports back.
	/// </summary>
	bool? reported;

	public Tests()
	{
		PurchaseManager.PurchaseCompleted = (result, product) => reported = result;
		WinApp.ExecuteOnUIThread = (action, wait) => { var thread = new Thread(() => action()); thread.Start(); if (wait) thread.Join(); };
		WinApp.ExecuteOnAppThread = (action, wait) => action();
		WinApp.WinPluginDebugMode = () => true;
		// Store.Paid is static, so it is reset here; with it false, Store.Sell refuses every sale
		// until a test sets it.
		Store.Paid = false;
	}

	/// <summary>
	/// Climbs four levels from the output directory to reach the stubs folder, so it depends on the
	/// build output layout.
	/// </summary>
	static string Stub(string name) => AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/" + name;

	static Form Window(string caption)
	{
		Form form = null;
		// Polls for up to 10 seconds. The assignment inside the predicate keeps the form that
		// matched, and the assert fails if none appears.
		Assert.True(SpinWait.SpinUntil(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Text == caption)) != null, 10000));
		return form;
	}

	[Fact]
	public void DialogGivesTheButtonPressed()
	{
		BaseFunctions.DialogResult? result = null;
		BaseFunctions.dialog("Buy it?", "Dialog test", "Buy", "Later", pressed => result = pressed);
		var form = Window("Dialog test");
		// Clicks through Invoke so the click runs on the form's own thread. The test expects the
		// third control of the first container to give secondButton.
		form.Invoke((Action)((Button)form.Controls[0].Controls[2]).PerformClick);
		// Polls because the callback can arrive from another thread.
		Assert.True(SpinWait.SpinUntil(() => result == BaseFunctions.DialogResult.secondButton, 10000));
	}

	[Fact]
	public void PreferencesPersist()
	{
		// The value holds a newline and an '=', and the read below must return both unchanged.
		BaseFunctions.plugin_setStringPreferenceParameter("a", "1\n=2");
		BaseFunctions.plugin_setStringPreferenceParameter("b", "3");
		Assert.Equal("1\n=2", BaseFunctions.plugin_getStringPreferenceParameter("a", "none"));
		BaseFunctions.plugin_removeStringParameter("a");
		Assert.Equal("none", BaseFunctions.plugin_getStringPreferenceParameter("a", "none"));
		Assert.True(BaseFunctions.isPreferencesContainsKey("b"));
		BaseFunctions.plugin_clearStringParameters();
		Assert.False(BaseFunctions.isPreferencesContainsKey("b"));
	}

	[Fact]
	public void CultureSetGivesTheLanguage()
	{
		WinApp.SetCurrentThreadCulture("ru-RU");
		Assert.Equal("ru-RU", Thread.CurrentThread.CurrentCulture.Name);
		// The expected language is the two-letter part of the culture name, "ru" from "ru-RU".
		Assert.Equal("ru", BaseFunctions.GetCurrentLanguage());
	}

	[Fact]
	public void LogWritesInDebugModeOnly()
	{
		var written = new StringWriter();
		Trace.Listeners.Add(new TextWriterTraceListener(written));
		WinDebug.Log("written");
		WinApp.WinPluginDebugMode = () => false;
		WinDebug.Log("dropped");
		Trace.Listeners.RemoveAt(Trace.Listeners.Count - 1);
		// Only "written" may appear, because debug mode was off for the second call.
		Assert.Equal("written" + Environment.NewLine, written.ToString());
	}

	[Fact]
	public void FilesWork()
	{
		var from = Path.GetTempFileName();
		var to = Path.GetTempFileName();
		// Five bytes of "older" sit in the target, so the copy must shrink it to the three bytes
		// written.
		File.WriteAllText(to, "older");
		WinApp.CreateFile(from);
		using (var stream = WinApp.Filestream_metro.getStream(from, WinApp.Filestream_metro.FileMode.Append, WinApp.Filestream_metro.FileAccess.Write))
			stream.Write(new byte[3], 0, 3);
		WinApp.CopyFileWithOverwrite(from, to);
		using (var stream = WinApp.GetFileStream(to))
			Assert.Equal(3, stream.Length);
		WinApp.DeleteFile(from);
		Assert.False(WinApp.isFileExist(from));
		Assert.Equal(3, WinApp.GetFileSize(to));
	}

	[Fact]
	public void SaveReadsBack()
	{
		var path = Path.GetTempFileName();
		var writer = new WinApp.MetroBinaryWriter(path);
		writer.WriteInt32(-7);
		writer.WriteInt64(long.MaxValue);
		writer.WriteBoolean(true);
		writer.WriteSingle(1.5f);
		writer.WriteByte(200);
		writer.WriteSByte(-3);
		writer.WriteBytes(new byte[] { 1, 2 });
		writer.WriteDateTime(DateTime.MaxValue);
		writer.WriteTimeSpan(TimeSpan.MaxValue);
		writer.Close();
		var reader = new WinApp.MetroBinaryReader(path);
		// The length is read first, since array elements are evaluated left to right. 37 =
		// 4+8+1+4+1+1+2+8+8, so WriteBytes adds no length prefix, and DateTime and TimeSpan take
		// eight bytes each.
		Assert.Equal(new object[] { 37, -7, long.MaxValue, true, 1.5f, (byte)200, (sbyte)-3, new byte[] { 1, 2 }, DateTime.MaxValue, TimeSpan.MaxValue },
			new object[] { reader.getBaseStreamLenght(), reader.ReadInt32(), reader.ReadInt64(), reader.ReadBoolean(), reader.ReadSingle(), reader.ReadByte(),
				reader.ReadSByte(), reader.ReadBytes(2), reader.ReadDateTime(), reader.ReadTimeSpan() });
		reader.Close();
	}

	[Fact]
	public void FullDiskIsReported()
	{
		var calls = 0;
		WinApp.MetroBinaryWriter.onDiskIsFullException = () => calls++;
		// On Linux, writes to /dev/full fail for lack of space. Across the write and the close,
		// the handler must run exactly once.
		var writer = new WinApp.MetroBinaryWriter("/dev/full");
		writer.WriteInt32(1);
		writer.Close();
		Assert.Equal(1, calls);
	}

	[Fact]
	public void DecodersReplaceEscapes()
	{
		Assert.Equal("Да, \\x", WinApp.decodeToUtf8("\\u0414\\u0430, \\x"));
		Assert.Equal("<\"Д\"> &", WinApp.decodeHTML("&lt;&quot;&#1044;&quot;&gt; &amp;"));
	}

	[Fact]
	public void URLsReachTheBrowser()
	{
		var log = Path.GetTempFileName();
		// openURL and rateIt are expected to start the program named by BROWSER. The URLs it
		// received are then read from BROWSER_LOG, one per line and in call order.
		Environment.SetEnvironmentVariable("BROWSER_LOG", log);
		Environment.SetEnvironmentVariable("BROWSER", Stub("browser"));
		bool? handedOn = null;
		BaseFunctions.openURL("http://localhost/a", result => handedOn = result);
		BaseFunctions.rateIt();
		Assert.True(handedOn);
		Assert.Equal(new[] { "http://localhost/a", "ms-windows-store://review/?PFN=" + BaseFunctions.GetCurrentAppName() }, File.ReadAllLines(log));
		// A path that doesn't exist makes the launch fail, so the callback must get false.
		Environment.SetEnvironmentVariable("BROWSER", "/none");
		BaseFunctions.openURL("http://localhost/", result => handedOn = result);
		Assert.False(handedOn);
	}

	[Fact]
	public void DisplayIsLockedAndKeptOn()
	{
		BaseFunctions.disableOrientationChange(false);
		Assert.Equal(Device.Rotation.Landscape, Device.RotationLock);
		BaseFunctions.enableOrientationChange();
		Assert.Equal(Device.Rotation.Free, Device.RotationLock);
		BaseFunctions.PreventScreenLock(true);
		Assert.True(Device.KeepScreenOn);
	}

	[Fact]
	public void ReminderShowsAtItsTime()
	{
		// The second call reuses the id "r" and must be refused. The third is refused because its
		// time has passed. The first must open a window with this caption, which is then closed on
		// its own thread.
		Assert.True(NotificationManager.CreateNewReminder("Reminder test", "Come back", DateTime.Now.AddMilliseconds(300), "r"));
		Assert.False(NotificationManager.CreateNewReminder("Reminder test", "", DateTime.Now.AddHours(1), "r"));
		Assert.False(NotificationManager.CreateNewReminder("Reminder test", "", DateTime.Now.AddHours(-1), "s"));
		var window = Window("Reminder test");
		window.Invoke((Action)window.Close);
	}

	[Fact]
	public void AlarmIsCancelledOnce()
	{
		Assert.True(NotificationManager.CreateNewAlarm("Wake up", DateTime.Now.AddHours(1), "a"));
		Assert.True(NotificationManager.CanselAlarm("a"));
		// The alarm is gone after the first cancel, so the second returns false.
		Assert.False(NotificationManager.CanselAlarm("a"));
	}

	[Fact]
	public void PushReachesTheGame()
	{
		string received = null;
		NotificationManager.RecieveWinPush = push => received = push;
		NotificationManager.Init();
		new WebClient().UploadString(NotificationManager.pushChannelUri, "news");
		// Checked right after the upload returns, so the push must reach RecieveWinPush by then.
		Assert.Equal("news", received);
	}

	[Fact]
	public void AppIsFullOnlyWhenPaid()
	{
		var manager = new PurchaseManager();
		manager.PurchaseApp();
		// Store.Paid is false, so Store.Sell returns false and the hook reports false.
		Assert.False(reported);
		Assert.False(PurchaseManager.IsFull);
		Store.Paid = true;
		manager.PurchaseApp();
		Assert.True(reported);
		Assert.True(PurchaseManager.IsFull);
	}

	[Fact]
	public void PricesComeFromTheStore()
	{
		Store.Prices["coins"] = "$1";
		Assert.Equal("$1", PurchaseManager.GetPrice("coins", "?"));
		Assert.Equal("?", PurchaseManager.GetPrice("gems", "?"));
	}

	[Fact]
	public void ConsumableIsFulfilledOnce()
	{
		var fulfilled = new List<string>();
		// Store.Sell puts consumables in Unfulfilled. Reporting must hand each one to this hook
		// once and empty that list.
		PurchaseManager.FulfilledConsumableNeedEnable = fulfilled.Add;
		Store.Paid = true;
		var manager = new PurchaseManager();
		manager.PurchaseProduct("coins", true);
		manager.ReportUnfulfilledConsumables();
		Assert.True(reported);
		Assert.Equal(new[] { "coins" }, fulfilled);
		Assert.Empty(Store.Unfulfilled);
	}

	[Fact]
	public void SignInDeliversTheToken()
	{
		var server = Process.Start(new ProcessStartInfo("python3", Stub("signin.py") + " 0") { UseShellExecute = false, RedirectStandardOutput = true });
		// The first line the script prints is used as the port.
		var authorize = "http://127.0.0.1:" + server.StandardOutput.ReadLine() + "/authorize?";
		var calls = new List<string>();
		var done = new Uri("http://game/done");
		Social.LoginResult record = (result, token, expiresIn, userID) => calls.Add(string.Join(" ", result, token, expiresIn, userID));
		Social.loginResult = record;
		Assert.True(Social.login(new Uri(authorize + "user_id=7&redirect_uri=" + done), done, record));
		// This request has no user_id and no redirect_uri, so login must fail.
		Assert.False(Social.login(new Uri(authorize), done, record));
		server.Kill();
		Assert.Matches("^True \\w+ 86400 7$", calls[0]);
		// Both the argument and Social.loginResult hold record. The expected list has the success
		// line twice, then a failure whose three empty values string.Join turns into "False" and
		// three spaces.
		Assert.Equal(new[] { calls[0], calls[0], "False   " }, calls);
	}
}
