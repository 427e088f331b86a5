using System;
using System.IO;

/// <summary>
/// Downloaded game bundles, kept at the local file behind GameInfo.cacheUrl.
/// </summary>
public static class GameCache
{
	public static bool isGameCached(GameInfo info)
	{
		string path = LocalPath(info);
		return path != null && File.Exists(path);
	}

	public static void SaveGame(GameInfo info, byte[] bytes)
	{
		string path = LocalPath(info);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}

	// cacheUrl is a file:// URL except on platforms without a cache, where nothing is cached
	private static string LocalPath(GameInfo info)
	{
		Uri uri;
		if (Uri.TryCreate(info.cacheUrl, UriKind.Absolute, out uri) && uri.IsFile)
		{
			return uri.LocalPath;
		}
		return null;
	}
}
