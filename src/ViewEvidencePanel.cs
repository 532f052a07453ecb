/*
 * Drives a tabbed browser of the current game's roles, scenes and evidence. Init wires child
 * widgets, buttons and arrow keys. ShowSubLogic sets the buttons for the open mode and picks a
 * starting tab. SelectTagPanel switches the tab state and restarts the InitLeftData coroutine that
 * fills the cells. The Click*ItemLogic methods clamp an index, highlight a cell and fill the left
 * panel. They also share curSelectIndex and curSelectId with the arrow keys, the detail button and
 * ShowEvidenceLogic. Role and evidence cells share bagItemObjectBuffer, and scene rows use
 * sceneObjectBuffer, both parented under itemRoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
public class ViewEvidencePanel : UIItem {
	/// <summary>
	/// Set in Init; the detail button code and the arrow-key handlers reach the panel through it,
	/// and the key handlers test it for null before acting.
	/// </summary>
	public static ViewEvidencePanel instance;
	public string titleText;

	public Transform bg;
	public GameObject titleSprite;
	public UIRollLabel titleLabel;//显示标题
	public UISprite btnTagRole;//人物选项卡
	public UISprite btnTagScene;//场景选项卡
	public UISprite btnTagEvidence;//证据选项卡
	public GameObject roleDataPanel; //存放角色信息的panel
	public UITexture roleSprite;//角色头像
	public UILabel roleBigName;//角色大名字
	public UILabel roleName;

	public UILabel roleAge;
	public UILabel roleSex;
	public UILabel roleBloodType;
	public UILabel roleHigh;

	public UITexture evidenceItemTexture;//大图
	public UITexture sceneTexture;//大场景大图
	public UILabel desc;//描述
	public GameObject btnShowEvidence;
	public GameObject btnSelectEvidence;
	public UIPanel itemRoot;//存放所有格子的panel
	public GameObject bagItem;//格子预制体
	public GameObjectBuffer sceneObjectBuffer = new GameObjectBuffer();//充当场景格子列表
	public GameObjectBuffer bagItemObjectBuffer = new GameObjectBuffer();//充当格子列表
	public GameObject sceneBtnItem;//场景选项卡预制体
	public UIScrollBar scrollBar;
	public GameObject btnBack;
	public GameObject detailBtn;//取证：大图点击查看其按钮
	public UILabel itemNameLabel;
	/// <summary>
	/// Holds the running InitLeftData enumerator so StopInitFun stops that same instance; it is
	/// null when nothing is running.
	/// </summary>
	public IEnumerator curInitDataFun;
	public ItemTagType curSelectType;//当前选项卡类型
	public ShowEvidencePanelType showPanelType;//打开界面的类型，0是主界面的查看，1是生成证据或选择证据的
	public int curSelectId;//当前选中的道具ID
	/// <summary>
	/// Index into the current tab's cells. Role and evidence cells form a three-wide grid, so
	/// vertical keys move it by 3 there but by 1 in the single-column scene list.
	/// </summary>
	public int curSelectIndex;//当前选中的道具下标
	/// <summary>
	/// Holds at most three ids in the order they were picked; ClickSelectEvidenceItemLogic drops
	/// the oldest when a fourth is added.
	/// </summary>
	public List<int> curSelectIds = new List<int>();//选择证据时使用的当前选中的道具ID


	void Awake() {
		Init ();
	}
	/// <summary>
	/// Every widget is found by a fixed child path, so renaming or moving a node in the prefab
	/// makes that Find return null and the chained GetComponent throw.
	/// </summary>
	public void Init() {
		instance = this;
		bg = transform.Find ("Bg").transform;
		titleLabel = transform.Find ("topleft/Label").GetComponent<UIRollLabel>();
		titleSprite = transform.Find ("topleft/title").gameObject;
		btnTagRole = transform.Find ("Bg/tag/tagRole").GetComponent<UISprite>();
		btnTagScene = transform.Find ("Bg/tag/tagScene").GetComponent<UISprite>();
		btnTagEvidence = transform.Find ("Bg/tag/tagevidenceItem").GetComponent<UISprite>();
		roleDataPanel = transform.Find ("Bg/leftPanel/roleData").gameObject;
		roleSprite = roleDataPanel.transform.Find ("roleSprite").GetComponent<UITexture>();
		roleName = roleDataPanel.transform.Find ("roleName").GetComponent<UILabel>();
		roleAge = roleDataPanel.transform.Find ("roleAge").GetComponent<UILabel>();
		roleSex = roleDataPanel.transform.Find ("roleSex").GetComponent<UILabel>();
		roleBloodType = roleDataPanel.transform.Find ("roleBlood").GetComponent<UILabel>();
		roleHigh = roleDataPanel.transform.Find ("roleHigh").GetComponent<UILabel>();
		roleBigName = roleDataPanel.transform.Find ("bigname/Label").GetComponent<UILabel>();
		evidenceItemTexture = transform.Find ("Bg/leftPanel/itemSprite").GetComponent<UITexture>();
		sceneTexture = transform.Find ("Bg/leftPanel/sceneTexture").GetComponent<UITexture>();
		desc = transform.Find ("Bg/leftPanel/desc").GetComponent<UILabel>();
		btnShowEvidence = transform.Find ("Bg/leftPanel/btnShowEvidence").gameObject;
		btnSelectEvidence = transform.Find ("Bg/leftPanel/btnSelectEvidence").gameObject;
		itemRoot = transform.Find ("Bg/rightPanel/itemRoot").GetComponent<UIPanel>();
		sceneBtnItem = transform.Find ("Bg/rightPanel/sceneBtnItem").gameObject;
		scrollBar = transform.Find ("Bg/rightPanel/barBg").GetComponent<UIScrollBar>();
		itemNameLabel = transform.Find ("Bg/leftPanel/itemSprite/Label").GetComponent<UILabel>();
		detailBtn = transform.Find ("Bg/leftPanel/itemSprite/detailBtn").gameObject;
		// Hover turns the detail label pure red; leaving restores the RGB (229, 32, 54) red.
		ToolsManager.Instance.SetOnHoverNoScaleChange(detailBtn,state=>{
			if (state) {
				detailBtn.transform.Find("Label").GetComponent<UILabel>().color = Color.red;
			} else {
				detailBtn.transform.Find("Label").GetComponent<UILabel>().color = new Color(229/255.0f,32/255.0f,54/255.0f);
			}
		});
		// Looks up the clue in curSelectId, which the last evidence click set; the button is only
		// activated when that clue's detailTexture is not "-1".
		ToolsManager.Instance.SetClick(detailBtn,()=>{
			EvidenceItem item = EvidenceDataSystem.Instance.GetDataById(curSelectId);
			MonoSingleton<UIManage>.Instance.CreatePrefab("ViewDetailPanel");
			ViewDetailPanel.instance.SetDetailTexture(item.detailTexture);
			ViewDetailPanel.instance.BeginShow();
		});
		btnBack = transform.Find ("Bg/btnBack").gameObject;
		// The buffers call these factories whenever they need a new cell, so both must be set
		// before any fill asks for CreateNewItem.
		bagItemObjectBuffer.SetCreateFun (CreateBagItem);
		sceneObjectBuffer.SetCreateFun (CreateSceneItem);
		// Loaded here because CreateBagItem clones it for every new grid cell.
		bagItem = LoadResources.Load<GameObject> ("Prefab/bagItem");
		ToolsManager.Instance.SetOnHover (btnShowEvidence, null);
		ToolsManager.Instance.SetOnHover (sceneBtnItem, null);
		ToolsManager.Instance.SetOnHover (btnBack, null);
		ToolsManager.Instance.SetButton (btnShowEvidence, ShowEvidenceLogic);
		ToolsManager.Instance.SetButton (btnBack, ()=> {
			CloseThis();
		});
		BindKey ();
		ToolsManager.Instance.SetClick(btnTagRole.gameObject, delegate {
			SelectTagPanel(ItemTagType.Role);
		});
		ToolsManager.Instance.SetClick(btnTagEvidence.gameObject, delegate {
			SelectTagPanel(ItemTagType.Evidence);
		});
		ToolsManager.Instance.SetClick(btnTagScene.gameObject, delegate {
			SelectTagPanel(ItemTagType.Scene);
		});
	}
	public void SetTitle(string title) {
		titleText = title;
	}
	/// <summary>
	/// A non-empty list toggles each id through the multi-selection, so an id already picked is
	/// removed rather than kept; an empty list just selects evidence cell 0.
	/// </summary>
	public void SetCurSelectIndexs(List<int> ids) {
		if (ids.Count > 0) {
			foreach(var v in ids) {
				ClickSelectEvidenceItemLogic (v);
			}
		} else {
			ClickEvidenceItemLogic (0);
		}

	}
	/// <summary>
	/// Out-of-range indexes are not checked here: the Click*ItemLogic methods clamp them and write
	/// the result back to curSelectIndex. Example: on role cell 1, Up gives -2, which is clamped to
	/// 0. Left and right do nothing on the scene tab.
	/// </summary>
	public void BindKey() {
		BindKeyCode.Instance.SetKeyDownFun (KeyCode.UpArrow,delegate {
			if (instance != null) {
				if (curSelectType == ItemTagType.Scene) {
					curSelectIndex--;
					ClickSceneItemLogic(curSelectIndex);
				} else if (curSelectType == ItemTagType.Role) {
					curSelectIndex-=3;
					ClickRoleItemLogic(curSelectIndex);
				} else {
					curSelectIndex-=3;
					ClickEvidenceItemLogic(curSelectIndex);
				}
			}
		});
		BindKeyCode.Instance.SetKeyDownFun (KeyCode.DownArrow,delegate {
			if (instance != null) {
				if (curSelectType == ItemTagType.Scene) {
					curSelectIndex++;
					ClickSceneItemLogic(curSelectIndex);
				} else if (curSelectType == ItemTagType.Role) {
					curSelectIndex+=3;
					ClickRoleItemLogic(curSelectIndex);
				} else {
					curSelectIndex+=3;
					ClickEvidenceItemLogic(curSelectIndex);
				}
			}
		});
		BindKeyCode.Instance.SetKeyDownFun (KeyCode.LeftArrow,delegate {
			if (instance != null) {
				if (curSelectType == ItemTagType.Evidence) {
					curSelectIndex--;
					ClickEvidenceItemLogic(curSelectIndex);
				} else if (curSelectType == ItemTagType.Role) {
					curSelectIndex--;
					ClickRoleItemLogic(curSelectIndex);
				}
			}
		});
		BindKeyCode.Instance.SetKeyDownFun (KeyCode.RightArrow,delegate {
			if (instance != null) {
				if (curSelectType == ItemTagType.Evidence) {
					curSelectIndex++;
					ClickEvidenceItemLogic(curSelectIndex);
				}  else if (curSelectType == ItemTagType.Role) {
					curSelectIndex++;
					ClickRoleItemLogic(curSelectIndex);
				}
			}
		});
	}
	public void SetShowType(ShowEvidencePanelType panelType) {
		showPanelType = panelType;
	}
	/// <summary>
	/// Shows exactly one of the present and select buttons.
	/// </summary>
	public void SetShowEvidenceBtn(bool yn) {
		btnShowEvidence.SetActive (yn);
		btnSelectEvidence.SetActive (!yn);
	}
	public override void ShowEffect ()
	{
		// Starts from zero scale; height reaches full size in 0.15 s, slightly before width at 0.2
		// s.
		bg.transform.localScale = new Vector3 (0, 0, 1);
		bg.transform.DOScaleX (1, 0.2f);
		bg.transform.DOScaleY (1, 0.15f);
	}
	public override void ShowSubLogic ()
	{
		// Normal mode hides both action buttons and ProduceEvidence shows the present button. Any
		// other mode leaves buttons and title as they were last set.
		if (showPanelType == ShowEvidencePanelType.Normal) {
			btnTagRole.GetComponent<BoxCollider> ().enabled = true;
			btnTagScene.GetComponent<BoxCollider> ().enabled = true;
			btnTagEvidence.GetComponent<BoxCollider> ().enabled = true;
			btnShowEvidence.SetActive (false);
			btnSelectEvidence.SetActive (false);
			titleSprite.SetActive (true);
			titleLabel.gameObject.SetActive (false);
		} else if (showPanelType == ShowEvidencePanelType.ProduceEvidence) {
			btnTagRole.GetComponent<BoxCollider> ().enabled = true;
			btnTagScene.GetComponent<BoxCollider> ().enabled = true;
			btnTagEvidence.GetComponent<BoxCollider> ().enabled = true;
			SetShowEvidenceBtn (true);
			titleSprite.SetActive (true);
			titleLabel.gameObject.SetActive (false);
		}
		// Falls back to the role tab when no evidence is shown, because SelectTagPanel would only
		// raise a notice for an empty evidence tab.
		curSelectType = ItemTagType.Evidence;
		if (GameLogic.Instance.curGameDataItem.GetAllShowEvidence ().Count == 0) {
			curSelectType = ItemTagType.Role;
		}
		SelectTagPanel (curSelectType);
		// Resets the scroll position after the tab fill has started.
		ResetItemRoot ();
	}
	public override void HideSubLogic ()
	{
		// Clearing the picks means a reopened panel starts with no selected evidence.
		curSelectIds.Clear ();
		StopInitFun ();
	}
	public void ResetItemRoot() {
		// Clip offset, panel position and scrollbar are reset together so the clipped view and the
		// bar agree.
		itemRoot.clipOffset = new Vector2 (0, 0);
		itemRoot.transform.localPosition = new Vector3 (420, 0, 0);
		scrollBar.value = 0;
	}
	/// <summary>
	/// With an empty tab it shows a notice and returns before any state but the scrollbar changes,
	/// so the previous tab and its cells stay on screen.
	/// </summary>
	public void SelectTagPanel(ItemTagType tagType) {
		scrollBar.value = 0;
		if (tagType == ItemTagType.Evidence) {
			if (GameLogic.Instance.curGameDataItem.GetAllShowEvidence ().Count == 0) {
				MonoSingleton<UIManage>.Instance.CreatePrefab ("ViewBeSurePanel");
				ViewBeSurePanel.instance.ShowPanel ("提示", "未找到任何物品");
				ViewBeSurePanel.instance.HideButton ();
				return;
			}
			btnTagEvidence.spriteName = "itemTag_1";
			btnTagScene.spriteName = "sceneTag_0";
			btnTagRole.spriteName = "roleTag_0";
			evidenceItemTexture.gameObject.SetActive (true);
			roleDataPanel.SetActive (false);
			sceneTexture.gameObject.SetActive (false);
			// Scene rows sit under the same itemRoot as the grid cells, so they are cleared when
			// another tab opens.
			sceneObjectBuffer.RemoveAll ();
		} else if (tagType == ItemTagType.Scene) {
			if (GameLogic.Instance.curGameDataItem.GetAllShowScene ().Count == 0) {
				MonoSingleton<UIManage>.Instance.CreatePrefab ("ViewBeSurePanel");
				ViewBeSurePanel.instance.ShowPanel ("提示", "未找到任何场景");
				ViewBeSurePanel.instance.HideButton ();
				return;
			}
			btnTagEvidence.spriteName = "itemTag_0";
			btnTagScene.spriteName = "sceneTag_1";
			btnTagRole.spriteName = "roleTag_0";
			evidenceItemTexture.gameObject.SetActive (false);
			roleDataPanel.SetActive (false);
			sceneTexture.gameObject.SetActive (true);
			bagItemObjectBuffer.RemoveAll ();
		} else if (tagType == ItemTagType.Role) {
			if (GameLogic.Instance.curGameDataItem.GetAllShowRoleId().Count == 0) {
				MonoSingleton<UIManage>.Instance.CreatePrefab ("ViewBeSurePanel");
				ViewBeSurePanel.instance.ShowPanel ("提示", "未找到任何出场人物");
				ViewBeSurePanel.instance.HideButton ();
				return;
			}
			btnTagEvidence.spriteName = "itemTag_0";
			btnTagScene.spriteName = "sceneTag_0";
			btnTagRole.spriteName = "roleTag_1";
			evidenceItemTexture.gameObject.SetActive (false);
			roleDataPanel.SetActive (true);
			sceneTexture.gameObject.SetActive (false);
			sceneObjectBuffer.RemoveAll ();
		}
		curSelectType = tagType;
		// Runs for every tab, so grid cells are cleared even between the role and evidence tabs,
		// which both use this buffer.
		bagItemObjectBuffer.RemoveAll ();
		ToolsManager.Instance.PlayShortEffectAudio ("knock");
		// A coroutine runs at once up to its first yield, which comes after the ninth grid cell or
		// the seventh scene row. So the click below already finds cell 0.
		StartInitFun ();
		// Kept hidden until an evidence click finds a clue with a detail image.
		detailBtn.SetActive (false);
		if (tagType == ItemTagType.Scene) {
			ClickSceneItemLogic (0);
		} else if (tagType == ItemTagType.Evidence) {
			ClickEvidenceItemLogic (0);
		} else {
			ClickRoleItemLogic (0);
		}
	}
	/// <summary>
	/// Reuses existing buffer cells by index, creates only the extra ones and then trims any
	/// surplus. The grid is padded to at least nine cells, with RemoveData on the blanks, so a
	/// short list still fills three rows. Example: cell 4 sits at x = 4 % 3 * 260 - 260 = 0 and y =
	/// 270 - 4 / 3 * 270 = 0.
	/// </summary>
	IEnumerator InitLeftData() {
		int count = 0;
		int size = 0;
		int itemCount = 0;
		GameObject newItem;
		ViewBagItem viewBagItem;
		switch (curSelectType) {
		case ItemTagType.Evidence:
			size = bagItemObjectBuffer.GetCurListSize ();
			List<int> evidenceIds = GameLogic.Instance.curGameDataItem.GetAllShowEvidence ();
			itemCount = evidenceIds.Count > 9 ? evidenceIds.Count : 9;
			for (int i = 0; i < itemCount; i++) {
				count++;
				// Only cells after the ninth wait 0.02 s each, so the first screen appears at once
				// and longer lists fill in afterwards.
				if (count > 9) {
					yield return new WaitForSeconds (0.02f);
				}
				if (i < size) {
					newItem = bagItemObjectBuffer.GetGoOfIndex (i);
				} else {
					newItem = bagItemObjectBuffer.CreateNewItem ();
				}
				newItem.SetActive (true);
				viewBagItem = newItem.GetComponent<ViewBagItem> ();
				viewBagItem.SetDimensions (176, 172);
				viewBagItem.SetSelect_1 (false);
				viewBagItem.SetSelect_2 (false);
				viewBagItem.SetPostion (i % 3 * 260 - 260, 270 - i / 3 * 270);
				if (i >= evidenceIds.Count) {
					viewBagItem.RemoveData ();
				} else {
					viewBagItem.SetEvidenceData (evidenceIds [i]);
					// Copies i because a for-loop variable is shared by all closures; without the
					// copy every cell would report the loop's final index.
					int temp = i;
					viewBagItem.SetClickLogic (()=>{
						ClickEvidenceItemLogic(temp);
					});
				}
			}
			// count equals the cells filled in this pass. The loop removes at index count size -
			// count times; with 12 old cells and 9 new, index 9 is removed three times.
			if (count < size) {
				for (int i = count; i < size; i++) {
					bagItemObjectBuffer.RemoveGoOfIndex (count);
				}
			}
			break;
		case ItemTagType.Role:
			size = bagItemObjectBuffer.GetCurListSize ();
			List<int> roleItems = GameLogic.Instance.curGameDataItem.GetAllShowRoleId();
			itemCount = roleItems.Count > 9 ? roleItems.Count : 9;
			for (int i = 0; i < itemCount; i++) {
				count++;
				if (count > 9) {
					yield return new WaitForSeconds (0.02f);
				}
				if (i < size) {
					newItem = bagItemObjectBuffer.GetGoOfIndex (i);
				} else {
					newItem = bagItemObjectBuffer.CreateNewItem ();
				}
				newItem.SetActive (true);
				viewBagItem = newItem.GetComponent<ViewBagItem> ();
				viewBagItem.SetDimensions (176, 172);
				viewBagItem.SetSelect_1 (false);
				viewBagItem.SetSelect_2 (false);
				viewBagItem.SetPostion (i % 3 * 260 - 260, 270 - i / 3 * 270);
				if (i >= roleItems.Count) {
					viewBagItem.RemoveData ();
				} else {
					viewBagItem.SetRoleData(roleItems [i]);
					int temp = i;
					viewBagItem.SetClickLogic (()=>{
						ClickRoleItemLogic(temp);
					});
				}
			}
			if (count < size) {
				for (int i = count; i < size; i++) {
					bagItemObjectBuffer.RemoveGoOfIndex (count);
				}
			}
			break;
		case ItemTagType.Scene:
			size = sceneObjectBuffer.GetCurListSize ();
			List<SceneItem> sceneItems = GameLogic.Instance.curGameDataItem.GetAllShowScene ();
			// Scene rows have no padding and stack 100 units apart from y = 294, so row 2 sits at
			// y = 94.
			for (int i = 0; i < sceneItems.Count; i++) {
				count++;
				if (count > 7) {
					yield return new WaitForSeconds (0.02f);
				}
				if (i < size) {
					newItem = sceneObjectBuffer.GetGoOfIndex (i);
				} else {
					newItem = sceneObjectBuffer.CreateNewItem ();
				}
				newItem.SetActive (true);
				newItem.transform.Find ("Label").GetComponent<UILabel> ().text = sceneItems [i].sceneName;
				newItem.transform.localPosition = new Vector3 (0, 294 - i * 100, 0);
				// Names the row after its scene id.
				newItem.name = sceneItems [i].id.ToString ();
				int temp = i;
				ToolsManager.Instance.SetButton (newItem, () => {
					ClickSceneItemLogic (temp);
				});
			}
			if (count < size) {
				for (int i = count; i < size; i++) {
					sceneObjectBuffer.RemoveGoOfIndex (count);
				}
			}
			break;
		}
	}
	/// <summary>
	/// Toggles id in the multi-selection, which is capped at three with the oldest pick dropped
	/// first. Example: picks [4, 7, 9] plus 2 give [7, 9, 2]. Every cell loses the single-cursor
	/// highlight and shows the second highlight if its itemId is picked. The left panel shows the
	/// clicked clue even when the click removed it.
	/// </summary>
	public void ClickSelectEvidenceItemLogic(int id) {
		if (curSelectIds.Contains(id)) {
			curSelectIds.Remove (id);
		} else {
			int maxSelectId = 3;
			if (curSelectIds.Count == maxSelectId) {
				curSelectIds.RemoveAt (0);
				curSelectIds.Add (id);
			} else {
				curSelectIds.Add (id);
			}
		}
		foreach (GameObject go in bagItemObjectBuffer.curItemList) {
			ViewBagItem viewBag = go.GetComponent<ViewBagItem>();
			viewBag.SetSelect_1(false);
			if (curSelectIds.Contains (viewBag.itemId)) {
				viewBag.SetSelect_2 (true);
			} else {
				viewBag.SetSelect_2 (false);
			}
		}
		curSelectId = id;
		EvidenceItem item = EvidenceDataSystem.Instance.GetDataById(id);
		evidenceItemTexture.mainTexture = LoadResources.Load<Texture>("Texture/evidence/"+item.bigTexture);
		itemNameLabel.text = item.name;
		desc.text = item.desc;
		// "-1" marks a clue with no detail image, so the detail button only appears when there is
		// one to open.
		if (item.detailTexture != "-1") {
			detailBtn.SetActive (true);
		} else {
			detailBtn.SetActive (false);
		}
	}
	/// <summary>
	/// Clamps the index into the filled cells, so arrow keys stop at the first and the last clue
	/// instead of wrapping or landing on a blank cell. With no cells the index still ends at 0.
	/// </summary>
	public void ClickEvidenceItemLogic(int index) {
		if (index >= GameLogic.Instance.curGameDataItem.GetAllShowEvidence ().Count)
			index = GameLogic.Instance.curGameDataItem.GetAllShowEvidence ().Count - 1;
		if (index >= bagItemObjectBuffer.curItemList.Count)
			index = bagItemObjectBuffer.curItemList.Count - 1;
		if (index < 0)
			index = 0;
		curSelectIndex = index;
		ViewBagItem viewBag = bagItemObjectBuffer.curItemList [index].GetComponent<ViewBagItem> ();
		// The cell's itemId becomes curSelectId, which the detail button and ShowEvidenceLogic
		// use.
		curSelectId = viewBag.itemId;
		foreach (GameObject go in bagItemObjectBuffer.curItemList) {
			go.GetComponent<ViewBagItem> ().SetSelect_1 (false);
		}
		viewBag.SetSelect_1 (true);
		EvidenceItem item = EvidenceDataSystem.Instance.GetDataById(viewBag.itemId);
		evidenceItemTexture.mainTexture = LoadResources.Load<Texture>("Texture/evidence/"+item.bigTexture);
		itemNameLabel.text = item.name;
		desc.text = item.desc;
		if (item.detailTexture != "-1") {
			detailBtn.SetActive (true);
		} else {
			detailBtn.SetActive (false);
		}
	}
	/// <summary>
	/// Clamps against both the shown role count and the grid cell count, then fills the role card.
	/// Example: index 11 with 5 roles becomes 4. Portraits load from Texture/role/role_ followed by
	/// the role id.
	/// </summary>
	public void ClickRoleItemLogic(int index) {
		if (index >= GameLogic.Instance.curGameDataItem.GetAllShowRoleId ().Count)
			index = GameLogic.Instance.curGameDataItem.GetAllShowRoleId ().Count - 1;
		if (index >= bagItemObjectBuffer.curItemList.Count)
			index = bagItemObjectBuffer.curItemList.Count - 1;
		if (index < 0)
			index = 0;
		curSelectIndex = index;
		ViewBagItem viewBag = bagItemObjectBuffer.curItemList [index].GetComponent<ViewBagItem> ();
		curSelectId = viewBag.itemId;
		foreach (GameObject go in bagItemObjectBuffer.curItemList) {
			go.GetComponent<ViewBagItem> ().SetSelect_1 (false);
		}
		viewBag.SetSelect_1 (true);
		RoleItem item = RoleDataSystem.Instance.GetDataById(viewBag.itemId);
		roleSprite.mainTexture = LoadResources.Load<Texture>("Texture/role/role_"+item.id);
		roleName.text = item.roleName;
		// [b] is NGUI's bold markup, so the big name shows in bold.
		roleBigName.text = "[b]" + item.roleName;
		roleAge.text = item.GetRoleAge ();
		roleSex.text = item.GetRoleSex ();
		roleBloodType.text = item.GetRoleBloodType ();
		roleHigh.text = item.GetRoleHigh ();
		desc.text = item.roleDesc;
	}
	/// <summary>
	/// Clamps only against the row count, then reads the shown scene list at the same index. Rows
	/// therefore must keep the order GetAllShowScene returns, which InitLeftData does. Each row's
	/// select child is its highlight.
	/// </summary>
	public void ClickSceneItemLogic(int index) {
		if (index >= sceneObjectBuffer.curItemList.Count)
			index = sceneObjectBuffer.curItemList.Count - 1;
		if (index < 0)
			index = 0;
		curSelectIndex = index;
		List<SceneItem> items = GameLogic.Instance.curGameDataItem.GetAllShowScene ();
		foreach (GameObject go in sceneObjectBuffer.curItemList) {
			go.transform.Find ("select").gameObject.SetActive (false);
		}
		sceneObjectBuffer.curItemList [index].transform.Find ("select").gameObject.SetActive (true);
		SceneItem item = SceneDataSystem.Instance.GetDataById(items [index].id);
		curSelectId = items [index].id;
		sceneTexture.mainTexture = LoadResources.Load<Texture>("Texture/scene/"+item.sceneTexture);
		desc.text = item.sceneDesc;
	}

	/// <summary>
	/// Grid cells and scene rows are both children of itemRoot, so they scroll and clip together.
	/// </summary>
	public GameObject CreateBagItem() {
		return NGUITools.AddChild (itemRoot.gameObject, bagItem);
	}
	public GameObject CreateSceneItem() {
		return NGUITools.AddChild (itemRoot.gameObject, sceneBtnItem);
	}
	/// <summary>
	/// The running coroutine is kept so a close or the next tab can stop it before it touches cells
	/// of a hidden panel or of another tab.
	/// </summary>
	public void StartInitFun() {
		// Stopping first means at most one fill runs at a time.
		StopInitFun ();
		curInitDataFun = InitLeftData ();
		StartCoroutine (curInitDataFun);
	}
	public void StopInitFun() {
		if (curInitDataFun != null) {
			StopCoroutine (curInitDataFun);
			curInitDataFun = null;
		}
	}

	/// <summary>
	/// Presents the selected evidence only from the evidence tab and when the power system accepts
	/// the chapter's cost; otherwise the panel stays open and nothing changes.
	/// </summary>
	public void ShowEvidenceLogic() {
		if (curSelectType != ItemTagType.Evidence)
			return;
		// The cost comes from the current chapter. Only when ReducePower returns true is the clue
		// produced, the main UI told to reread its data and the panel closed.
		int cost = GameLogic.Instance.GetCurChapterItem().produceNeedPower;
		bool canCreate = PowerSystem.Instance.ReducePower (cost, 3);
		if (canCreate) {
			GameLogic.Instance.ProduceEvidenceId (curSelectId);
			ViewMainUI.instance.ReadData ();
			CloseThis ();
		}
	}

	public void SelectEvidenceId() {
	}
}
