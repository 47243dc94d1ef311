/*
 * Checks that category names, column headers and level icons come from the resources and the image
 * list. Strings are compared against those read by HostTests.GetString.
 */
using System;
using System.Drawing;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;
using static HostTests;

public class ResourceTests
{
	[Fact]
	public void BuiltInCategoriesComeFromTheResources()
	{
		using (OutputControl control = new OutputControl())
		{
			Assert.False(string.IsNullOrEmpty(control.GetCatText(1)));
			Assert.Equal(GetString(typeof(OutputControl), "compiler"), control.GetCatText(1));
			Assert.Equal(GetString(typeof(OutputControl), "export"), control.GetCatText(8));
		}
	}

	[Fact]
	public void ColumnHeadersComeFromTheResources()
	{
		using (OutputListView list = new OutputListView())
		{
			// Column 0 has an empty header. Columns 1 to 3 are time, category and description, and
			// each must have non-empty text.
			Assert.Equal(new[] { "", GetString(typeof(OutputListView), "ListViewTime"), GetString(typeof(OutputListView), "ListViewCategory"), GetString(typeof(OutputListView), "ListViewDescription") },
				new[] { list.Columns[0].Text, list.Columns[1].Text, list.Columns[2].Text, list.Columns[3].Text });
			Assert.All(new[] { 1, 2, 3 }, i => Assert.False(string.IsNullOrEmpty(list.Columns[i].Text)));
		}
	}

	[Fact]
	public void GetIconGivesEachLevelsImage()
	{
		using (LoadedHost host = new LoadedHost())
		{
			foreach (MessageLevels level in new[] { MessageLevels.None, MessageLevels.Information, MessageLevels.Warning, MessageLevels.Failure })
			{
				Bitmap icon = host.SnapIn.GetIcon(level);
				// The image list is indexed by the level's numeric value. Each icon is compared
				// with that image at the centre pixel of its 16x16 bitmap, and exactly 4 images
				// are expected.
				Bitmap expected = (Bitmap)host.SnapIn.GetImageList().Images[(int)level];
				Assert.Equal(new Size(16, 16), icon.Size);
				Assert.Equal(expected.GetPixel(8, 8), icon.GetPixel(8, 8));
			}
			Assert.Equal(4, host.SnapIn.GetImageList().Images.Count);
		}
	}
}
