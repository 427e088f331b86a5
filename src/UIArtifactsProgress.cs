using UnityEngine;

/// <summary>
/// Artifact pieces collected toward the next game, shown on that game's lobby item.
/// </summary>
public class UIArtifactsProgress : MonoBehaviour
{
	public UILabel countLabel;

	public void Init(Transform statusSprite, int count)
	{
		transform.SetParent(statusSprite);
		transform.localPosition = Vector3.zero;
		countLabel.text = count.ToString();
	}
}
