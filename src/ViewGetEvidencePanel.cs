/*
 * Shows one newly obtained clue. SetEvidenceId must be called before the panel is shown, because
 * ShowSubLogic reads evidenceId to fill the description and large image and then plays a sound.
 * Awake makes the confirm button close the panel.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
public class ViewGetEvidencePanel : UIItem {
	public static ViewGetEvidencePanel instance;
	public GameObject itemParent;
	public UITexture evidenceSprite;
	public UILabel desc;
	public GameObject btnSure;
	public int evidenceId;


	void Awake() {
		instance = this;
		uiName = "ViewGetEvidencePanel";
		itemParent = transform.Find ("Bg").gameObject;
		evidenceSprite = itemParent.transform.Find ("evidenceSp").GetComponent<UITexture>();
		desc = itemParent.transform.Find ("desc").GetComponent<UILabel>();
		btnSure = itemParent.transform.Find ("btnSure").gameObject;
		ToolsManager.Instance.SetOnHover (btnSure,null);
		ToolsManager.Instance.SetButton (btnSure, CloseThis);
	}
	public void SetTitle(string text) {

	}
	public void SetEvidenceId(int id) {
		evidenceId = id;
	}
	public override void ShowEffect ()
	{
		// Starts 1200 units below the centre and slides up over 0.8 s, with snapping on.
		itemParent.transform.localPosition = new Vector3 (0, -1200, 0);
		itemParent.transform.DOLocalMove (Vector3.zero, 0.8f, true);
	}
	public override void ShowSubLogic ()
	{
		EvidenceItem item = EvidenceDataSystem.Instance.GetDataById (evidenceId);
		desc.text = item.desc;
		evidenceSprite.mainTexture = LoadResources.Load<Texture>("Texture/evidence/"+item.bigTexture);
		ToolsManager.Instance.PlayLongEffectAudio ("get_item");
	}
}
