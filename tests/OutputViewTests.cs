/*
 * Drives the output list's user-facing behaviour through its context menu items, the command
 * router and its protected event methods. This covers copying, jumping to a source, help, menu
 * enabling, sorting, the show command, the edition's tab, culture rebuilds, project closing and
 * detaching. Console output from the host is captured to check the edit and help actions. Mouse
 * and header clicks are simulated by invoking the non-public On... methods through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Framework;
using Siemens.Welrator.Hmi.Utah.Framework.Resources;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Xunit;
using static LoadedHost;

public class OutputViewTests
{
	/// <summary>
	/// Records the error id and user object passed to MessageActivate, so a test can check what
	/// JumpTo handed to a source that implements IErrorActivation.
	/// </summary>
	private class Activation : IErrorActivation
	{
		public string ErrorID;
		public object UserObject;

		public void MessageActivate(string errorID, object userObject)
		{
			ErrorID = errorID;
			UserObject = userObject;
		}
	}

	/// <summary>
	/// Redirects Console.Out while the action runs and returns what was written. The finally block
	/// restores the previous writer even if the action throws.
	/// </summary>
	private static string StandardOutput(Action action)
	{
		TextWriter before = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(before);
		}
		return output.ToString();
	}

	private static void Raise(Control control, string method, EventArgs args)
	{
		// Finds a non-public instance method by name and invokes it with one event argument, which
		// reaches OnMouseDown and OnColumnClick without real input.
		control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });
	}

	[Fact]
	public void CopyPutsTheSelectedMessageAndCopyAllEveryRowOnTheClipboard()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputListView list = host.Show(Msg(MessageLevels.Warning, 1, "first"), Msg(MessageLevels.Failure, 5, "second"));
			list.Items[0].Selected = true;
			host.Run("CopyToClipboard");
			// Copy writes only the level, the error id built by Msg and the description with a
			// trailing space; there is no time or category.
			Assert.Equal("Warning: E1 first ", Clipboard.GetText());

			host.Run("CopyAllToClipboard");
			// Copy all prefixes each row with its time and its category text padded to 15
			// characters. The failure level shows as "Error  ", padded to the 7 characters of
			// "Warning".
			string expected = list.Items[0].SubItems[1].Text + " " + list.Items[0].SubItems[2].Text.PadRight(15) + " Warning: E1 first " + Environment.NewLine
				+ list.Items[1].SubItems[1].Text + " " + list.Items[1].SubItems[2].Text.PadRight(15) + " Error  : E5 second " + Environment.NewLine;
			Assert.Equal(expected, Clipboard.GetText());
		}
	}

	[Fact]
	public void JumpToEditsAnObjectAndActivatesAnErrorActivation()
	{
		using (LoadedHost host = new LoadedHost())
		{
			Activation activation = new Activation();
			OutputMessage activated = Msg(MessageLevels.Failure, 0, "check", null, activation);
			// The source implements IErrorActivation, so JumpTo is expected to call it with
			// ErrorID "E0" and this UserObject instead of editing an object.
			activated.UserObject = "where";
			OutputListView list = host.Show(Msg(MessageLevels.Warning, 0, "tag", null, new HmiObject("Tag_1")), activated);

			list.Items[0].Selected = true;
			Assert.Equal("Edit: Tag_1", StandardOutput(() => host.Run("JumpTo")).Trim());

			list.Items[1].Selected = true;
			host.Run("JumpTo");
			Assert.Equal("E0", activation.ErrorID);
			Assert.Equal("where", activation.UserObject);
		}
	}

	[Fact]
	public void HelpShowsTheKeywordOfTheSelectedMessage()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputListView list = host.Show(Msg(MessageLevels.Warning, 0, "help me", "topic_1"));
			list.Items[0].Selected = true;
			// The point lies outside every row, yet the test expects the selected message's help
			// keyword.
			Assert.Equal("topic_1", list.GetHelpKey(list, new System.Drawing.Point(-1000, -1000)));
			Assert.Equal(HelpSupportType.Keyword, list.GetSupportType());
			Assert.Equal("Help: topic_1", StandardOutput(() => host.Run("ShowHelp")).Trim());
		}
	}

	[Fact]
	public void RightClickEnablesCopyButNotJumpToOrHelpForAPlainMessage()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputListView list = host.Show(Msg(MessageLevels.Information, 0, "plain"));
			MenuItemResource copy = (MenuItemResource)host.Resources.GetResource("CopyToClipboard", typeof(OutputSnapIn));
			// Disabling copy first proves that the right-click itself enables it again.
			copy.Enabled = false;
			System.Drawing.Rectangle bounds = list.Items[0].Bounds;
			// The click lands 30 pixels into the first row at its vertical middle, so it hits that
			// row and selects it before the menu opens.
			Raise(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 30, bounds.Y + bounds.Height / 2, 0));

			ContextMenuResource menu = (ContextMenuResource)host.Resources.GetResource("OutputViewContextMenu", typeof(OutputSnapIn));
			Assert.True(menu.Menu.Visible);
			Assert.True(list.Items[0].Selected);
			Assert.True(copy.Enabled);
			Assert.False(((MenuItemResource)host.Resources.GetResource("JumpTo", typeof(OutputSnapIn))).Enabled);
			Assert.False(((MenuItemResource)host.Resources.GetResource("ShowHelp", typeof(OutputSnapIn))).Enabled);
			menu.Menu.Close();
		}
	}

	[Fact]
	public void ColumnClickSortsAndASecondClickReverses()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputListView list = host.Show(Msg(MessageLevels.Information, 2, "a"), Msg(MessageLevels.Information, 1, "b"), Msg(MessageLevels.Information, 5, "c"));
			Func<string> order = () => list.Items[0].SubItems[3].Text + list.Items[1].SubItems[3].Text + list.Items[2].SubItems[3].Text;
			// Column 2 holds the category text. A second click on the same column gives the first
			// order reversed, so bca becomes acb.
			Raise(list, "OnColumnClick", new ColumnClickEventArgs(2));
			Assert.Equal("bca", order());
			Raise(list, "OnColumnClick", new ColumnClickEventArgs(2));
			Assert.Equal("acb", order());
		}
	}

	[Fact]
	public void ShowOpensAHiddenPaneUnlessTheUserSetItNotVisible()
	{
		using (LoadedHost host = new LoadedHost())
		{
			ICommandRouter router = (ICommandRouter)host.Window.Context.GetService(typeof(ICommandRouter));
			// A pane the user set to NotVisible stays hidden when the show command arrives; with
			// Default, the same command opens it.
			host.Pane.CustomVisibleState = CustomVisibleStates.NotVisible;
			router.DispatchCommand(host, new CommandArgs("OutputView.Show"));
			Assert.False(host.Pane.Visible);

			host.Pane.CustomVisibleState = CustomVisibleStates.Default;
			router.DispatchCommand(host, new CommandArgs("OutputView.Show"));
			Assert.True(host.Pane.Visible);
		}
	}

	[Fact]
	public void TheOutputViewFolderOpensTheMicroTab()
	{
		using (LoadedHost host = new LoadedHost("--edition", "Micro"))
		{
			ICommandRouter router = (ICommandRouter)host.Window.Context.GetService(typeof(ICommandRouter));
			// Any other folder goes on as a normal edit that prints its name and creates no tab.
			// Only the folder named ProjectOutputViewFolder opens the output tab.
			string edited = StandardOutput(() => router.DispatchCommand(host, new ObjectEditCommandArgs("Project.ObjectEdit", new HmiFolder("OtherFolder", FolderTypes.HmiSimple), null)));
			Assert.Equal("Edit: OtherFolder", edited.Trim());
			Assert.Empty(host.Window.EditorArea.TabPages);

			router.DispatchCommand(host, new ObjectEditCommandArgs("Project.ObjectEdit", new HmiFolder("ProjectOutputViewFolder", FolderTypes.HmiSimple), null));
			Assert.Single(host.Window.EditorArea.TabPages);
			Assert.NotNull(host.List);
		}
	}

	[Fact]
	public void CultureChangesRebuildOnceAndReloadInIdOrder()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputListView list = host.Show(Msg(MessageLevels.Information, 0, "a"), Msg(MessageLevels.Information, 0, "b"), Msg(MessageLevels.Information, 0, "c"));
			host.SnapIn.Clear();
			ColumnHeader before = list.Columns[1];
			// Two culture changes fired back to back are expected to rebuild the list once. The
			// list should end with three rows in the order a, b, c, not six rows.
			host.Events["CultureChanged"].Fire(host, new HmiObjectEventArgs());
			host.Events["CultureChanged"].Fire(host, new HmiObjectEventArgs());
			Assert.True(Pump(() => list.Items.Count == 3));
			// The extra 1200 ms gives a duplicate reload time to show up as extra rows.
			Pump(() => false, 1200);

			// A different header object in column 1 shows the columns were recreated, not just
			// renamed.
			Assert.NotSame(before, list.Columns[1]);
			Assert.Equal(3, list.Items.Count);
			Assert.Equal(new[] { "a", "b", "c" }, new[] { list.Items[0].SubItems[3].Text, list.Items[1].SubItems[3].Text, list.Items[2].SubItems[3].Text });
		}
	}

	[Fact]
	public void ProjectClosedReleasesTheMicroTabAndTheNextMessageCreatesIt()
	{
		using (LoadedHost host = new LoadedHost("--edition", "Micro"))
		{
			host.Show(Msg(MessageLevels.Information, 0, "one"));
			// Closing the project is expected to drop the tab and the list. The next message
			// recreates both, and the new list holds both messages.
			host.Events["ProjectClosed"].Fire(host, new HmiObjectEventArgs());
			Assert.Empty(host.Window.EditorArea.TabPages);
			Assert.Null(host.List);

			OutputListView list = host.Show(Msg(MessageLevels.Information, 0, "two"));
			Assert.Single(host.Window.EditorArea.TabPages);
			Assert.True(Pump(() => list.Items.Count == 2));
		}
	}

	[Fact]
	public void AfterDetachNoMessageReachesTheView()
	{
		using (LoadedHost host = new LoadedHost())
		{
			OutputListView list = host.Show(Msg(MessageLevels.Information, 0, "one"));
			// After Detach, added messages must no longer reach the list; the test waits 1200 ms
			// for a row that must not arrive.
			host.SnapIn.Detach();
			host.Handler.AddMessage(Msg(MessageLevels.Information, 0, "two"));
			Pump(() => false, 1200);
			Assert.Single(list.Items);
		}
	}
}
