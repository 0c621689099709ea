using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void IntroLoads()
	{
		Play.Start("Intro");
		Assert.Equal("Intro", Application.loadedLevelName);
	}
}
