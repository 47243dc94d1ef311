/*
 * Starts the host through LoadedHost and checks how the output snap-in joins it: service
 * registration, the pane and its caption, how a message becomes a row, clearing and removal, and
 * how the integration and edition arguments change when and where the view is created. Several
 * tests pump the loop for a fixed time with a predicate that is never true, so delayed work has
 * run before they assert that nothing appeared.
 */
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;
using static LoadedHost;

public class HostTests
{
	[Fact]
	public void StartUpRegistersTheSnapInAndCreatesThePane()
	{
		using (LoadedHost host = new LoadedHost())
		{
			// The snap-in must be the same instance whether it is looked up through the static
			// SnapInHost or through the window's service context.
			Assert.Same(host.SnapIn, SnapInHost.Get(typeof(IMessageOutput)));
			Assert.Same(host.SnapIn, host.Window.Context.GetService(typeof(IMessageOutput)));
			Assert.IsType<OutputControl>(host.Pane.AssociatedView);
			Assert.Equal("Output", GetString(typeof(OutputSnapIn), "FrameCaption"));
			Assert.Equal(GetString(typeof(OutputSnapIn), "FrameCaption"), Find<Label>(host.Window).Text);
		}
	}

	[Fact]
	public void MessageBecomesAColouredRowAndOpensThePane()
	{
		using (LoadedHost host = new LoadedHost())
		{
			Assert.False(host.Pane.Visible);
			OutputListView list = host.Show(Msg(MessageLevels.Warning, 1, "first\nsecond"));

			ListViewItem row = list.Items[0];
			// The time column is expected as hours, minutes, seconds and hundredths, for example
			// 09:41:07.25.
			Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d\.\d\d$"), row.SubItems[1].Text);
			Assert.Equal(list.Output.GetCatText(1), row.SubItems[2].Text);
			// Line breaks in the description become spaces, so "first\nsecond" shows on one line.
			// Warning rows are drawn blue.
			Assert.Equal("first second", row.SubItems[3].Text);
			Assert.Equal(System.Drawing.Color.Blue, row.SubItems[3].ForeColor);
			Assert.True(host.Pane.Visible);
		}
	}

	[Fact]
	public void EmptyDescriptionShowsTheException()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputMessage msg = Msg(MessageLevels.Failure, 0, "");
			msg.MessageException = new System.InvalidOperationException("broken");
			Assert.Equal(msg.MessageException.ToString(), host.Show(msg).Items[0].SubItems[3].Text);
			Assert.Equal(System.Drawing.Color.Red, host.List.Items[0].SubItems[3].ForeColor);
		}
	}

	[Fact]
	public void ClearAllEmptiesTheListAndTheHandler()
	{
		using (LoadedHost host = new LoadedHost())
		{
			host.Show(Msg(MessageLevels.Information, 0, "one"), Msg(MessageLevels.Information, 0, "two"));
			host.Run("ClearAll");
			Assert.Empty(host.List.Items);
			Assert.Empty(host.Handler.Messages);
		}
	}

	[Fact]
	public void ClearCategoryRemovesOneCategorysRowsAndRemoveMessageOneRow()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputMessage kept = Msg(MessageLevels.Information, 0, "kept");
			OutputListView list = host.Show(kept, Msg(MessageLevels.Information, 5, "b"), Msg(MessageLevels.Information, 5, "c"));
			list.Output.ClearCategory(5);
			Assert.Single(list.Items);
			Assert.Equal("kept", list.Items[0].SubItems[3].Text);
			// Removal by id on the snap-in is expected to return false for this message, while
			// removal by object on the control succeeds.
			Assert.False(host.SnapIn.RemoveMessage(kept.Id));
			Assert.True(list.Output.RemoveMessage(kept));
			Assert.Empty(list.Items);
		}
	}

	[Fact]
	public void SimotionIntegrationCreatesNoView()
	{
		using (LoadedHost host = new LoadedHost("--integration", "Simotion"))
		{
			host.Handler.AddMessage(Msg(MessageLevels.Information, 0, "one"));
			// The predicate is never true, so this just runs the loop for 700 ms; any delayed view
			// creation would have happened by then.
			Pump(() => false, 700);
			Assert.Null(host.List);
			Assert.Null(host.Pane);
		}
	}

	[Fact]
	public void MicroCreatesTheOutputTabOnTheFirstMessageAndShowsItOnce()
	{
		using (LoadedHost host = new LoadedHost("--edition", "Micro"))
		{
			Assert.Null(host.List);
			Assert.Empty(host.Window.EditorArea.TabPages);
			OutputListView list = host.Show(Msg(MessageLevels.Information, 0, "one"));
			Pump(() => false, 700);
			Assert.Single(list.Items);
			Assert.Single(host.Window.EditorArea.TabPages);
			Assert.Equal(GetString(typeof(OutputSnapIn), "FrameCaption"), host.Window.EditorArea.TabPages[0].Text);
		}
	}

	[Fact]
	public void MicroCreatesTheOutputTabOnTheUIThreadForAMessageFromAnotherThread()
	{
		using (LoadedHost host = new LoadedHost("--edition", "Micro"))
		{
			Thread sender = new Thread(() => host.Handler.AddMessage(Msg(MessageLevels.Information, 0, "one")));
			sender.Start();
			// The timeout on Join keeps a stuck sender from hanging the test. InvokeRequired being
			// false then shows the list was built on the UI thread.
			Assert.True(sender.Join(5000));
			Assert.True(Pump(() => host.List != null && host.List.Items.Count == 1));
			Assert.False(host.List.InvokeRequired);
		}
	}

	/// <summary>
	/// Reads a named string from the resource set of the owner type, so tests compare against the
	/// resources rather than fixed text.
	/// </summary>
	internal static string GetString(System.Type owner, string name)
	{
		return new System.Resources.ResourceManager(owner).GetString(name);
	}
}
