using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WinPlugin;
using Xunit;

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
	public void LanguageFollowsTheUICulture()
	{
		Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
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
