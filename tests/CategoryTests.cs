/*
 * Checks that a category registered under id 42 gives back its text, that id 43, never registered,
 * gives an empty string, and that registering 42 again throws ArgumentException.
 */
using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

public class CategoryTests
{
	[Fact]
	public void RegisteredCategoryGivesItsTextAndUnknownGivesEmpty()
	{
		using (OutputControl control = new OutputControl())
		{
			control.RegisterCategory(new MultiLanguageString("Scripts"), 42);
			Assert.Equal("Scripts", control.GetCatText(42));
			Assert.Equal("", control.GetCatText(43));
			Assert.Throws<ArgumentException>(() => control.RegisterCategory(new MultiLanguageString("Again"), 42));
		}
	}
}
