using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The artefact piece just won: four pieces a game, so artefacts_level 6 is the second piece of
/// game 2. The picture is the museum's. The queue goes on when it closes.
/// </summary>
public class ArtefactDialog : QueueDialog
{
	public UITexture artefactImage;
	public UILabel pieceLabel;

	public override EDialogType GetDialogType()
	{
		return EDialogType.ArtefactDialog;
	}

	// Player.artefacts_level has the new level once the reels stopped
	public override void Init(Dictionary<string, object> parameters)
	{
		int game = (Player.current.artefacts_level - 1) / 4 + 1;
		int piece = (Player.current.artefacts_level - 1) % 4 + 1;
		pieceLabel.text = piece + " / 4";
		StartCoroutine(Load(Path.Combine(Application.streamingAssetsPath, "Artifacts/") + "game" + game + "_" + piece + ".png"));
	}

	IEnumerator Load(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			artefactImage.mainTexture = www.texture;
		}
		www.Dispose();
	}
}
