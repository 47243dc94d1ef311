using System.ComponentModel;
using System.Threading;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

public class ColumnLayoutTests
{
	[Fact]
	public void LayoutSavedAtExitIsRestoredWhenColumnsAreBuilt()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputListView list = host.List;
			list.Columns[3].Width = 333;
			list.Columns[1].DisplayIndex = 3;
			host.Events["ApplicationExit"].Fire(host, new CancelEventArgs());

			using (OutputListView rebuilt = new OutputListView())
			{
				Assert.Equal(333, rebuilt.Columns[3].Width);
				for (int i = 0; i < 4; i++)
				{
					Assert.Equal(list.Columns[i].DisplayIndex, rebuilt.Columns[i].DisplayIndex);
					Assert.Equal(list.Columns[i].Width, rebuilt.Columns[i].Width);
				}
				Assert.Equal(3, rebuilt.Columns[1].DisplayIndex);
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
			Assert.Null(service.GetSetting(CustomizationTypes.CurrentUser, "OUTPUTVIEWCOLUMNS_" + Thread.CurrentThread.CurrentUICulture.Name, true));

			host.Config.SilentMode = false;
			host.Events["ApplicationExit"].Fire(host, new CancelEventArgs());
			Assert.IsType<ListViewSettings>(service.GetSetting(CustomizationTypes.CurrentUser, "OUTPUTVIEWCOLUMNS_" + Thread.CurrentThread.CurrentUICulture.Name, true));
		}
	}
}
