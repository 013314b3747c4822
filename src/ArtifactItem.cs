/*
 * Represents one artifact slot. Awake looks up the slot's static definition and the player's owned
 * record by kind, then UpdateUI draws the icon: faded to 0.3 alpha when unowned, with go_effect on
 * only when owned and equipped. OnClick passes the item to SelectAction.
 */
using UnityEngine;
using System;

public class ArtifactItem : MonoBehaviour {
	public Action<ArtifactItem> SelectAction;

	public UISprite icon_artifact;
	public GameObject go_effect;

	public ArtifactBase.KIND kind;
	public ArtifactBase base_data {get;set;}
	public ArtifactData data {get;set;}

	void Awake() {
		base_data = CSVData.ArtifactList.Find(delegate(ArtifactBase ArtifactBase) { return ArtifactBase.GetKind()==kind; } );
		data = UserData.Instance.artifactList.Find(delegate(ArtifactData ArtifactData) { return ArtifactData.kind==kind; } );

		UpdateUI();
	}

	private void OnClick() {
		KiwiDefines.PlaySFX(KiwiDefines.SFX_NAME.Artifact);

		if(SelectAction!=null) {
			SelectAction(this);
		}
	}

	public void UpdateUI() {
		int grade = 1;


		// data is null when the player does not own this kind; grade 2 marks that case for the
		// faded icon.
		if(data==null) {
			grade = 2;
			go_effect.SetActive(false);
		} else {
			go_effect.SetActive(data.isEquip);
		}

		icon_artifact.spriteName = string.Format("{0}-{1}", base_data.Texture, 1);

		if(grade==2) {
			icon_artifact.alpha = 0.3f;
		} else {
			icon_artifact.alpha = 1f;
		}

		icon_artifact.MakePixelPerfect();
	}
}
