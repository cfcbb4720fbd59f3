// Stand-in for the Google Play expansion-file (OBB) downloader: a desktop with no external storage.
public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath() => null;
	public static string GetMainOBBPath(string expansionFilePath) => null;
	public static string GetPatchOBBPath(string expansionFilePath) => null;
	public static void FetchOBB() { }
}
