using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WinPlugin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Sets what the host app hands in, as the example does; the test classes derive from it.
/// </summary>
public class Host
{
	public Host()
	{
		WinApp.ExecuteOnUIThread = (action, wait) => { var thread = new Thread(() => action()); thread.Start(); if (wait) thread.Join(); };
		WinApp.ExecuteOnAppThread = (action, wait) => action();
		WinApp.WinPluginDebugMode = () => true;
	}

	/// <summary>
	/// Waits for the window with this caption to open.
	/// </summary>
	protected static Form Window(string caption)
	{
		for (var i = 0; i < 200; i++, Thread.Sleep(50))
		{
			var form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.Text == caption);
			if (form != null)
				return form;
		}
		throw new TimeoutException(caption);
	}
}
