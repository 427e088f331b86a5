using System.IO;
using UnityEngine;

/// <summary>
/// Downloaded pictures (Facebook avatars), kept as PNG files in the temporary cache folder under a
/// name made from the url.
/// </summary>
public static class CacheManager
{
	public static bool isCached(string url)
	{
		return File.Exists(GetPath(url));
	}

	public static Texture2D LoadTexture(string url)
	{
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(GetPath(url)));
		return texture;
	}

	public static void SaveTexture(Texture2D texture, string url)
	{
		Directory.CreateDirectory(Application.temporaryCachePath);
		File.WriteAllBytes(GetPath(url), texture.EncodeToPNG());
	}

	// characters that cannot be in a file name become '_'
	private static string GetPath(string url)
	{
		foreach (char c in Path.GetInvalidFileNameChars())
		{
			url = url.Replace(c, '_');
		}
		return Path.Combine(Application.temporaryCachePath, url);
	}
}
