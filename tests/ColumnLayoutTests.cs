/*
 * Checks that the output list's column widths and display order are written to the settings file
 * and restored when a later host starts. It also checks that the ApplicationExit handler skips
 * writing the column setting when auto-close and silent mode are both set. The first test closes
 * one host and then starts a second host on the first host's settings file. The second test fires
 * ApplicationExit directly and reads the per-culture setting key back from the customization
 * service.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

public class ColumnLayoutTests
{
	[Fact]
	public void LayoutOfAClosedHostComesBackAtTheNextStart()
	{
		using (LoadedHost first = new LoadedHost())
		{
			OutputListView list = first.Show(LoadedHost.Msg(MessageLevels.Warning, 1, "Tag out of range"));
			list.Columns[3].Width = 333;
			list.Columns[1].DisplayIndex = 3;
			int[] widths = list.Columns.Cast<ColumnHeader>().Select(c => c.Width).ToArray();
			int[] order = list.Columns.Cast<ColumnHeader>().Select(c => c.DisplayIndex).ToArray();
			// The test relies on closing the window to write the layout. The second host then
			// reads that layout through --settings, which LoadedHost places after its own fresh
			// file so that it wins.
			first.Window.Close();

			using (LoadedHost second = new LoadedHost("--settings", first.SettingsFile))
			{
				OutputListView restored = second.Show(LoadedHost.Msg(MessageLevels.Warning, 1, "Tag out of range"));
				Assert.Equal(widths, restored.Columns.Cast<ColumnHeader>().Select(c => c.Width));
				Assert.Equal(order, restored.Columns.Cast<ColumnHeader>().Select(c => c.DisplayIndex));
				Assert.Equal(333, restored.Columns[3].Width);
				Assert.Equal(3, restored.Columns[1].DisplayIndex);
			}
		}
	}

	[Fact]
	public void NothingIsSavedWhenClosingAutomaticallyInSilentMode()
	{
		using (LoadedHost host = new LoadedHost())
		{
			host.Config.OtherArgs["AUTOCLOSE"] = "true";
			host.Config.SilentMode = true;
			host.Events["ApplicationExit"].Fire(host, new CancelEventArgs());
			ICustomizationService service = (ICustomizationService)host.Window.Context.GetService(typeof(ICustomizationService));
			// The key ends with the current UI culture name, so each culture keeps its own layout.
			// Null here means the silent auto-close exit wrote nothing.
			Assert.Null(service.GetSetting(CustomizationTypes.CurrentUser, "OUTPUTVIEWCOLUMNS_" + Thread.CurrentThread.CurrentUICulture.Name, true));

			host.Config.SilentMode = false;
			host.Events["ApplicationExit"].Fire(host, new CancelEventArgs());
			Assert.IsType<ListViewSettings>(service.GetSetting(CustomizationTypes.CurrentUser, "OUTPUTVIEWCOLUMNS_" + Thread.CurrentThread.CurrentUICulture.Name, true));
		}
	}
}
