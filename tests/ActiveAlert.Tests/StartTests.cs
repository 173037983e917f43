using System;
using System.IO;
using Xunit;

public unsafe class StartTests
{
	[Fact]
	public void StartShowsTabsAndCloseEnds()
	{
		Console.SetOut(new StringWriter());
		Console.SetIn(new StringReader("close\n"));
		Assert.Equal(0, Module1.Main(new[] { Program.Config() }));
	}
}
