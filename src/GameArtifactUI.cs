/*
 * On Awake, sets each artifact slot's sprite, matching slot index to artifact kind. Owned
 * artifacts use texture variant 1, at full alpha if equipped and half alpha otherwise; unowned
 * ones use variant 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameArtifactUI : MonoBehaviour
{

	public List<GameObject> artifactList = new List<GameObject>();
	public List<UISprite> spriteList = new List<UISprite>();
	// Use this for initialization
	void Awake()
	{
        // If either list is missing, every sprite keeps its scene setup.
        if (CSVData.ArtifactList == null || UserData.Instance.artifactList == null)
			return;
		for (int i = 0; i < spriteList.Count; i++)
		{
			// A kind with no CSV entry leaves that slot untouched.
			var artifact = CSVData.ArtifactList.Find(ArtifactBase => (int)(ArtifactBase.GetKind()) == i);
			
			if (artifact == null)
			{
				continue;
			}
            
			var plData = UserData.Instance.artifactList.Find(ArtifactData => (int)ArtifactData.kind == i);
			if (plData != null)
			{
				spriteList[i].spriteName = string.Format("{0}-{1}", artifact.Texture, 1);
				if (plData.isEquip)
				{
					spriteList[i].alpha = 1;
				}
				else
				{
					spriteList[i].alpha = 0.5f;
				}
			}
			else
			{
				spriteList[i].spriteName = string.Format("{0}-{1}", artifact.Texture, 2);
			}
		}
	}
}
