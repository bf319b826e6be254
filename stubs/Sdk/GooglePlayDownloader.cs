// Stand-in for the Google Play expansion-file (OBB) downloader plugin used by GameStart. It is not
// the plugin: it reports that the game does not run on Android, has no expansion paths and
// fetches nothing.
public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid()
    {
        return false;
    }

    public static string GetExpansionFilePath()
    {
        return null;
    }

    public static string GetMainOBBPath(string expansionFilePath)
    {
        return null;
    }

    public static void FetchOBB()
    {
    }
}
