using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using WinPlugin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Sets what the host app hands in, as the example does.
public class Host
{
	public Host()
	{
		WinApp.ExecuteOnUIThread = (action, wait) => { var thread = new Thread(() => action()); thread.Start(); if (wait) thread.Join(); };
		WinApp.ExecuteOnAppThread = (action, wait) => action();
		WinApp.WinPluginDebugMode = () => true;
	}

	protected static string Stub(string name) => Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs/" + name);

	protected static Form Window(string caption)
	{
		Form form = null;
		Assert.True(SpinWait.SpinUntil(() => (form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Text == caption)) != null, 10000));
		return form;
	}
}

public class BaseFunctionsTests : Host
{
	[Fact]
	public void DialogDeliversTheButtonPressedOnItsWindow()
	{
		BaseFunctions.DialogResult? result = null;
		BaseFunctions.dialog("Buy it?", "Dialog test", "Buy", "Later", pressed => result = pressed);
		var form = Window("Dialog test");
		form.Invoke((Action)(() => form.Controls[0].Controls.OfType<Button>().Single(button => button.Text == "Later").PerformClick()));
		Assert.True(SpinWait.SpinUntil(() => result.HasValue, 10000));
		Assert.Equal(BaseFunctions.DialogResult.secondButton, result);
	}

	[Fact]
	public void PreferencesAreStoredDefaultedRemovedAndCleared()
	{
		BaseFunctions.plugin_clearStringParameters();
		Assert.Equal("none", BaseFunctions.plugin_getStringPreferenceParameter("a", "none"));
		BaseFunctions.plugin_setStringPreferenceParameter("a", "1\n=2");
		BaseFunctions.plugin_setStringPreferenceParameter("b", "3");
		Assert.Equal("1\n=2", BaseFunctions.plugin_getStringPreferenceParameter("a", "none"));
		BaseFunctions.plugin_removeStringParameter("a");
		Assert.False(BaseFunctions.isPreferencesContainsKey("a"));
		Assert.True(BaseFunctions.isPreferencesContainsKey("b"));
		BaseFunctions.plugin_clearStringParameters();
		Assert.False(BaseFunctions.isPreferencesContainsKey("b"));
	}

	[Fact]
	public void TheThreadCultureSetGivesTheLanguage()
	{
		WinApp.SetCurrentThreadCulture("ru-RU");
		Assert.Equal("ru-RU", Thread.CurrentThread.CurrentCulture.Name);
		Assert.Equal("ru", BaseFunctions.GetCurrentLanguage());
	}

	[Fact]
	public void LogWritesInDebugModeOnly()
	{
		var written = new StringWriter();
		var listener = new TextWriterTraceListener(written);
		Trace.Listeners.Add(listener);
		WinDebug.Log("written");
		WinApp.WinPluginDebugMode = () => false;
		WinDebug.Log("dropped");
		Trace.Listeners.Remove(listener);
		Assert.Equal("written" + Environment.NewLine, written.ToString());
	}
}

public class WinAppTests : Host
{
	[Fact]
	public void FilesAreCreatedSizedCopiedOpenedAndDeleted()
	{
		var from = Path.GetTempFileName();
		var to = Path.GetTempFileName();
		WinApp.CreateFile(from);
		Assert.Equal(0, WinApp.GetFileSize(from));
		using (var stream = WinApp.Filestream_metro.getStream(from, WinApp.Filestream_metro.FileMode.Append, WinApp.Filestream_metro.FileAccess.Write))
			stream.Write(new byte[3], 0, 3);
		File.WriteAllText(to, "an older and longer file");
		WinApp.CopyFileWithOverwrite(from, to);
		using (var stream = WinApp.GetFileStream(to))
			Assert.Equal(3, stream.Length);
		WinApp.DeleteFile(from);
		Assert.False(WinApp.isFileExist(from));
		Assert.True(WinApp.isFileExist(to));
	}

	[Fact]
	public void ASaveReadsBackWhatWasWritten()
	{
		var path = Path.GetTempFileName();
		var now = DateTime.Now;
		var writer = new WinApp.MetroBinaryWriter(path);
		writer.WriteInt32(-7);
		writer.WriteInt64(int.MaxValue);
		writer.WriteBoolean(true);
		writer.WriteSingle(1.5f);
		writer.WriteByte(200);
		writer.WriteSByte(-3);
		writer.WriteBytes(new byte[] { 1, 2 });
		writer.WriteDateTime(now);
		writer.WriteTimeSpan(TimeSpan.FromMinutes(90));
		writer.Close();
		var reader = new WinApp.MetroBinaryReader(path);
		Assert.Equal(37, reader.getBaseStreamLenght());
		Assert.Equal(-7, reader.ReadInt32());
		Assert.Equal(int.MaxValue, reader.ReadInt64());
		Assert.True(reader.ReadBoolean());
		Assert.Equal(1.5f, reader.ReadSingle());
		Assert.Equal(200, reader.ReadByte());
		Assert.Equal(-3, reader.ReadSByte());
		Assert.Equal(new byte[] { 1, 2 }, reader.ReadBytes(2));
		Assert.Equal(now, reader.ReadDateTime());
		Assert.Equal(TimeSpan.FromMinutes(90), reader.ReadTimeSpan());
		reader.Close();
	}

	[Fact]
	public void AFullDiskReachesOnDiskIsFullException()
	{
		var calls = 0;
		WinApp.MetroBinaryWriter.onDiskIsFullException = () => calls++;
		var writer = new WinApp.MetroBinaryWriter("/dev/full");
		writer.WriteInt32(1);
		writer.Close();
		Assert.Equal(1, calls);
	}

	[Fact]
	public void DecodersReplaceEscapesAndReferencesOnly()
	{
		Assert.Equal("Да, \\x", WinApp.decodeToUtf8("\\u0414\\u0430, \\x"));
		Assert.Equal("<\"Д\"> &", WinApp.decodeHTML("&lt;&quot;&#1044;&quot;&gt; &amp;"));
	}
}

public class LinkAndDisplayTests : Host
{
	[Fact]
	public void URLsReachTheBrowserOrReportFalse()
	{
		var log = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("BROWSER_LOG", log);
		Environment.SetEnvironmentVariable("BROWSER", Stub("browser"));
		bool? handedOn = null;
		BaseFunctions.openURL("http://localhost/a b", result => handedOn = result);
		BaseFunctions.rateIt();
		Assert.True(handedOn);
		Assert.Equal(new[] { "http://localhost/a b", "ms-windows-store://review/?PFN=" + BaseFunctions.GetCurrentAppName() }, File.ReadAllLines(log));
		Environment.SetEnvironmentVariable("BROWSER", "/none");
		BaseFunctions.openURL("http://localhost/", result => handedOn = result);
		Assert.False(handedOn);
	}

	[Fact]
	public void TheDisplayIsLockedFreedAndKeptOn()
	{
		BaseFunctions.disableOrientationChange(false);
		Assert.Equal(Device.Rotation.Landscape, Device.RotationLock);
		BaseFunctions.enableOrientationChange();
		Assert.Equal(Device.Rotation.Free, Device.RotationLock);
		BaseFunctions.PreventScreenLock(true);
		Assert.True(Device.KeepScreenOn);
	}
}

public class PurchaseManagerTests : Host
{
	bool? reported;

	public PurchaseManagerTests()
	{
		PurchaseManager.PurchaseCompleted = (result, product) => reported = result;
		Store.Paid = false;
	}

	[Fact]
	public void TheAppIsFullOnlyOncePaid()
	{
		var manager = new PurchaseManager();
		manager.PurchaseApp();
		Assert.False(reported);
		Assert.False(PurchaseManager.IsFull);
		Store.Paid = true;
		manager.PurchaseApp();
		Assert.True(reported);
		Assert.True(PurchaseManager.IsFull);
	}

	[Fact]
	public void PricesComeFromTheStoreOrTheFallback()
	{
		Store.Prices["coins"] = "$1";
		Assert.Equal("$1", PurchaseManager.GetPrice("coins", "?"));
		Assert.Equal("?", PurchaseManager.GetPrice("gems", "?"));
	}

	[Fact]
	public void ProductsSoldAreActiveAndConsumablesFulfilledOnce()
	{
		var fulfilled = new List<string>();
		PurchaseManager.FulfilledConsumableNeedEnable = fulfilled.Add;
		Store.Paid = true;
		var manager = new PurchaseManager();
		manager.PurchaseProduct("noads");
		manager.PurchaseProduct("coins", true);
		manager.ReportUnfulfilledConsumables();
		Assert.True(reported);
		Assert.True(PurchaseManager.isProductActive("noads"));
		Assert.Equal(new[] { "coins" }, fulfilled);
		Assert.Empty(Store.Unfulfilled);
	}
}

public class NotificationManagerTests : Host
{
	[Fact]
	public void AReminderShowsAtItsTimeAndRefusesAPastTimeOrAPendingName()
	{
		Assert.True(NotificationManager.CreateNewReminder("Reminder test", "Come back", DateTime.Now.AddMilliseconds(300), "r"));
		Assert.False(NotificationManager.CreateNewReminder("Reminder test", "Again", DateTime.Now.AddHours(1), "r"));
		Assert.False(NotificationManager.CreateNewReminder("Reminder test", "Past", DateTime.Now.AddHours(-1), "s"));
		var window = Window("Reminder test");
		window.Invoke((Action)window.Close);
	}

	[Fact]
	public void APendingAlarmIsCancelledOnce()
	{
		Assert.True(NotificationManager.CreateNewAlarm("Wake up", DateTime.Now.AddHours(1), "a"));
		Assert.True(NotificationManager.CanselAlarm("a"));
		Assert.False(NotificationManager.CanselAlarm("a"));
	}

	[Fact]
	public void APushPostedReachesRecieveWinPush()
	{
		string received = null;
		NotificationManager.RecieveWinPush = push => received = push;
		NotificationManager.Init();
		new WebClient().UploadString(NotificationManager.pushChannelUri, "news");
		Assert.Equal("news", received);
	}
}
