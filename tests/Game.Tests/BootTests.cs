using System.IO;
using Xunit;

// Boot and the first run: the logos, the permission remembered, the saves created from the starter saves.
public class BootTests
{
	[Fact]
	public void BootsThroughTheLogosIntoTheGameAndCreatesTheSaves()
	{
		string data = GameRun.NewDataDir();
		string output = GameRun.Play(data, "show");
		Assert.Contains("CREATE FILES", output);
		Assert.DoesNotContain("Exception", output);
		foreach (string file in new[] { "nw_settings.save", "nw_save0.save", "nw_save2.save", "nw_save10.save" })
			Assert.True(File.Exists(Path.Combine(data, file)), file);
		// A second start on the same folder must find the saves and not create them again.
		string second = GameRun.Play(data, "show");
		Assert.DoesNotContain("CREATE FILES", second);
	}
}
