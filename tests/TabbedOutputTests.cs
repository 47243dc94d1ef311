/*
 * Exercises the tab control inside a bare OutputControl, which supplies the category texts for the
 * tabs. Initialize makes one tab titled with category 0. A category 1 message lands on that tab,
 * while a category 5 message gets a new tab that becomes selected. Show, remove and clear then act
 * on the expected pages, and the order of Initialize and placement is checked both ways.
 */
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

public class TabbedOutputTests
{
	/// <summary>
	/// Sets an explicit id on each message, so messages within a test are distinct.
	/// </summary>
	private static OutputMessage Msg(long id, int cat)
	{
		OutputMessage msg = LoadedHost.Msg(MessageLevels.Information, cat, "text " + id);
		msg.Id = id;
		return msg;
	}

	[Fact]
	public void MessagesGoToTheTabOfTheirCategory()
	{
		using (OutputControl control = new OutputControl())
		{
			OutputTabControl tabs = new OutputTabControl();
			control.Controls.Add(tabs);
			tabs.Initialize();
			Assert.Single(tabs.TabPages);
			OutputTabPage info = (OutputTabPage)tabs.TabPages[0];
			Assert.Equal(control.GetCatText(0), info.Text);

			OutputMessage compiled = Msg(1, 1);
			tabs.AddMessage(compiled);
			// The category 1 message lands on the first tab, but its row still shows category 1's
			// text.
			Assert.Single(info.outputList.Items);
			Assert.Equal(control.GetCatText(1), info.outputList.Items[0].SubItems[2].Text);

			OutputMessage stored = Msg(2, 5);
			tabs.AddMessage(stored);
			OutputTabPage database = (OutputTabPage)tabs.SelectedTab;
			Assert.Equal(2, tabs.TabCount);
			Assert.Equal(control.GetCatText(5), database.Text);
			Assert.Single(database.outputList.Items);

			tabs.ShowMessage(compiled);
			Assert.Same(info, tabs.SelectedTab);
			Assert.True(tabs.RemoveMessage(stored));
			Assert.Empty(database.outputList.Items);
			// Clearing category 2 is expected to empty the first tab as well, even though its only
			// row was category 1.
			tabs.ClearCategory(2);
			Assert.Empty(info.outputList.Items);
		}
	}

	[Fact]
	public void InitializeBeforeTheControlIsPlacedMakesTheInfoTab()
	{
		using (OutputControl control = new OutputControl())
		{
			OutputTabControl tabs = new OutputTabControl();
			tabs.Initialize();
			control.Controls.Add(tabs);
			tabs.AddMessage(Msg(1, 0));
			Assert.Single(tabs.TabPages);
			Assert.Single(((OutputTabPage)tabs.TabPages[0]).outputList.Items);
		}
	}

	[Fact]
	public void PagesFollowTheParentsSize()
	{
		using (OutputControl control = new OutputControl())
		{
			OutputTabControl tabs = new OutputTabControl();
			control.Controls.Add(tabs);
			tabs.Initialize();
			control.Size = new System.Drawing.Size(500, 300);
			tabs.Size = new System.Drawing.Size(480, 280);
			// Pages are expected to take the parent control's width minus 4 pixels on each side,
			// so 500 - 8 = 492, not the tab control's own 480.
			Assert.Equal(500 - 2 * 4, tabs.TabPages[0].Width);
		}
	}

	[Fact]
	public void RemovedCategoryHasNoTextAgain()
	{
		using (OutputControl control = new OutputControl())
		{
			control.RegisterCategory(new MultiLanguageString("Scripts"), 42);
			control.RemoveCategory(42);
			// A removed category reads back as empty text, and its number can be registered again
			// under a new name.
			Assert.Equal("", control.GetCatText(42));
			control.RegisterCategory(new MultiLanguageString("Scripts again"), 42);
			Assert.Equal("Scripts again", control.GetCatText(42));
		}
	}
}
