/*
 * Drives story progress on the current GameItemData. Every talk change goes through SetTalkId,
 * which stores the id and lets CheckStage switch the stage when the new talk's stageType string
 * asks for it. In stage 1, discoveryType is set to 2, 3 or 4 by SelectRoleToConversation,
 * MoveToScene and FindEvidence, and OnNext moves it back to 0 or 1 when a chain ends. The class
 * also registers roles, scenes and clues as they appear, keeps the last ten reviewable talks and
 * accumulates play time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : Singleton<GameLogic>
{
    public List<int> reviewTalkIds = new List<int>();
    public long startFileTime;
	public GameItemData curGameDataItem;

	/// <summary>
	/// nextTalkId is a single id, -1 for the end of a chain, or condition#metId#elseId. For
	/// example, "12#30#31" moves to 30 when condition 12 is met and to 31 otherwise. The exception
	/// is a stage other than 0 with discoveryType 4: there the talk stays put and discoveryType
	/// becomes 1.
	/// </summary>
	public void OnNext()
	{
		if (GetCurTalkItem().nextTalkId.Contains("#"))
		{
			string[] nextTalk = GetCurTalkItem().nextTalkId.Split('#');
			if (Singleton<ConditionDataSystem>.Instance.GetDataById(Convert.ToInt32(nextTalk[0])).IsMeetCondition())
			{
				SetTalkId(Convert.ToInt32(nextTalk[1]));
			}
			else if (curGameDataItem.stageType == 0)
			{
				SetTalkId(Convert.ToInt32(nextTalk[2]));
			}
			else if (curGameDataItem.discoveryType == 4)
			{
				curGameDataItem.discoveryType = 1;
			}
			else
			{
				SetTalkId(Convert.ToInt32(nextTalk[2]));
			}
		}
		else if (GetCurTalkItem().nextTalkId == "-1")
		{
			if (curGameDataItem.stageType == 1)
			{
				if (curGameDataItem.discoveryType == 4)
				{
					curGameDataItem.discoveryType = 1;
				}
				else if (curGameDataItem.discoveryType == 3)
				{
					curGameDataItem.discoveryType = 0;
				}
			}
		}
		else
		{
			SetTalkId(Convert.ToInt32(GetCurTalkItem().nextTalkId));
		}
	}

	public void OnLast()
	{
		SetTalkId(GetCurTalkItem().lastTalkId);
	}

	public void SetTalkId(int talkId)
	{
		curGameDataItem.talkId = talkId;
		CheckStage();
	}

	public void CheckStage()
	{
		// A talk whose stageType equals the current stage number, or is -1, leaves the stage and
		// the discovery state untouched.
		if (GetCurTalkItem().stageType == curGameDataItem.stageType.ToString() || GetCurTalkItem().stageType == "-1")
		{
			return;
		}
		if (GetCurTalkItem().stageType.Contains(":"))
		{
			// Discovery stage. Parts 1 and 2 of the split hold '#'-separated scene ids and clue
			// ids. For example, a scene part of "3#4" sets discoverySceneIds to [3, 4], starts the
			// player at scene 3 and resets discoveryType to 0.
			string[] stringSplit = Singleton<ToolsManager>.Instance.GetStringSplit(GetCurTalkItem().stageType, ":");
			curGameDataItem.stageType = 1;
			string[] sceneIds = stringSplit[1].Split('#');
			curGameDataItem.discoverySceneIds.Clear();
			foreach (string sceneId in sceneIds)
			{
				curGameDataItem.discoverySceneIds.Add(int.Parse(sceneId));
			}
			curGameDataItem.curDiscoverySceneId = curGameDataItem.discoverySceneIds[0];
			curGameDataItem.discoveryType = 0;
			ViewMainUI.instance.PlayEffect();
			PutOpenScene(curGameDataItem.curDiscoverySceneId);
			string[] evidenceIds = stringSplit[2].Split('#');
			curGameDataItem.remindEvidence.Clear();
			foreach (string evidenceId in evidenceIds)
			{
				curGameDataItem.remindEvidence.Add(int.Parse(evidenceId));
			}
		}
		else if (GetCurTalkItem().stageType == "2")
		{
			curGameDataItem.stageType = 2;
			ViewMainUI.instance.PlayEffect();
		}
		else
		{
			curGameDataItem.stageType = 0;
		}
	}

	public bool IsHaveEvidence()
	{
		if (curGameDataItem.GetAllShowEvidence().Count != 0)
		{
			return true;
		}
		if (curGameDataItem.GetAllShowRoleId().Count != 0)
		{
			return true;
		}
		if (curGameDataItem.GetAllShowScene().Count != 0)
		{
			return true;
		}
		return false;
	}

	public bool IsAlreadyChooseAll()
	{
		foreach (ChooseItem chooseItem in curGameDataItem.GetChooseListItem().GetChooseItems())
		{
			if (!curGameDataItem.alreadyChooseId.Contains(chooseItem.id))
			{
				return false;
			}
		}
		return true;
	}

	public void SelectRoleToConversation(int roleId)
	{
		int roleTalkId = Singleton<SceneDataSystem>.Instance.GetDataById(curGameDataItem.curDiscoverySceneId).GetRoleTalkId(roleId);
		SetTalkId(roleTalkId);
		// Set after SetTalkId because CheckStage resets discoveryType to 0 when the new talk
		// enters discovery. FindEvidence and MoveToScene keep the same order.
		curGameDataItem.discoveryType = 2;
	}

	public void FindEvidence(int evidenceId)
	{
		EvidenceItem evidenceItem = Singleton<EvidenceDataSystem>.Instance.GetDataById(evidenceId);
		if (evidenceItem != null)
		{
			SetTalkId(evidenceItem.talkId);
			curGameDataItem.discoveryType = 4;
		}
		else
		{
			Debug.LogError("线索id" + evidenceId + "的线索未找到");
		}
	}

	public void MoveToScene(int sceneId)
	{
		PutOpenScene(sceneId);
		SceneItem sceneItem = Singleton<SceneDataSystem>.Instance.GetDataById(sceneId);
		curGameDataItem.curDiscoverySceneId = sceneId;
		if (sceneItem.sceneTalkId == "-1")
		{
			curGameDataItem.discoveryType = 0;
			return;
		}
		// sceneTalkId is "talkId,flag". Flag 0 plays the talk only on the first visit, tracked in
		// alreadySceneTalkIds, and any other flag replays it on every visit. For example, "205,0"
		// plays talk 205 once, and later visits only set discoveryType to 0.
		string[] stringSplit = Singleton<ToolsManager>.Instance.GetStringSplit(sceneItem.sceneTalkId, ",");
		if (Convert.ToInt32(stringSplit[1]) == 0)
		{
			if (curGameDataItem.alreadySceneTalkIds.Contains(Convert.ToInt32(stringSplit[0])))
			{
				curGameDataItem.discoveryType = 0;
				return;
			}
			SetTalkId(Convert.ToInt32(stringSplit[0]));
			curGameDataItem.discoveryType = 3;
			curGameDataItem.alreadySceneTalkIds.Add(Convert.ToInt32(stringSplit[0]));
		}
		else
		{
			SetTalkId(Convert.ToInt32(stringSplit[0]));
			curGameDataItem.discoveryType = 3;
		}
	}

	public bool IsChoose()
	{
		return GetCurTalkItem().chooseId != -1;
	}

	public void ChallengeCurTalk()
	{
		SetTalkId(GetCurTalkItem().questionTargetId);
	}

	public void ProduceEvidenceId(int evidenceId)
	{
		// produceTargetData is a '|'-separated list of "evidenceId,talkId" pairs. An unmatched
		// clue falls back to the last pair, so with "5,101|0,103" clue 9 leads to talk 103.
		string[] entries = Singleton<ToolsManager>.Instance.GetStringSplit(GetCurTalkItem().produceTargetData, "|");
		foreach (string entry in entries)
		{
			string[] target = Singleton<ToolsManager>.Instance.GetStringSplit(entry, ",");
			if (evidenceId.ToString() == target[0])
			{
				SetTalkId(Convert.ToInt32(target[1]));
				return;
			}
		}
		string[] lastTarget = Singleton<ToolsManager>.Instance.GetStringSplit(entries[entries.Length - 1], ",");
		SetTalkId(Convert.ToInt32(lastTarget[1]));
	}

	public void SelectChoose(ChooseItem item)
	{
		// The penalty applies only the first time a choice is picked, and the score never drops
		// below 0. For example, 100 with penalty 30 gives 70, and picking the same choice again
		// leaves 70.
		if (curGameDataItem.AddAlreadyChooseId(item.id) && item.reduceScore != 0)
		{
			curGameDataItem.score -= item.reduceScore;
			if (curGameDataItem.score < 0)
			{
				curGameDataItem.score = 0;
			}
		}
		SetTalkId(item.talkId);
	}

    public void SetReviewTalkItem(TalkItem item) {
        // Talks of type 0 and talks that open discovery are not kept. The list holds at most 10
        // distinct ids and drops the oldest when full.
        if (item.type == 0 || item.stageType.Contains(":"))
            return;
        if (!reviewTalkIds.Contains(item.id)) {
            if (reviewTalkIds.Count == 10) {
                reviewTalkIds.Remove(reviewTalkIds[0]);
                reviewTalkIds.Add(item.id);
            } else {
                reviewTalkIds.Add(item.id);
            }
        }
    }

    public TalkItem GetCurTalkItem()
	{
		return curGameDataItem.GetCurTalkItem();
	}

	public void CreateNewGame()
	{
		GameItemData gameData = new GameItemData();
		SetGameData(gameData);
	}

    public GameItemData GetStartGameByChapterId(int chapterId) {
		GameItemData result = new GameItemData();
		result.SetChapter(chapterId);
		result.score = 100;
		return result;
	}

	public ChapterItem GetCurChapterItem()
	{
		return curGameDataItem.GetChapter();
	}

    public void SetGameData(GameItemData gameData)
    {
        reviewTalkIds.Clear();
        SetStartFileTime();
        curGameDataItem = gameData;
	}

    public void SetStartFileTime() {
        startFileTime = TimeTools.GetCurFileTime();
    }

    public GameItemData GetGameDataRefreshTime() {
        // Adds the time since the last start point, then moves the start point forward, so
        // repeated calls never count the same span twice. For example, start 1000 and now 1600
        // adds 600 and sets start to 1600.
        long elapsed = TimeTools.GetCurFileTime() - startFileTime;
        curGameDataItem.alreadyPlayTime += elapsed;
        startFileTime = TimeTools.GetCurFileTime();
        return curGameDataItem;
    }

	public bool IsShowRolePresent(int roleId)
	{
		// Returns true only for a role with a description texture that this very call meets for
		// the first time. RoleIsShow registers the role as a side effect, so a second call for the
		// same role returns false, and type 4 talks return before that registration.
		if (GetCurTalkItem().type == 4)
		{
			return false;
		}
		if (RoleIsShow(roleId))
		{
			return false;
		}
		RoleItem roleItem = Singleton<RoleDataSystem>.Instance.GetDataById(roleId);
		if (roleItem == null)
		{
			return false;
		}
		if (roleItem.roleDescTexture != "-1")
		{
			return true;
		}
		return false;
	}

	public SceneItem GetCurDisccoveryScene()
	{
		return Singleton<SceneDataSystem>.Instance.GetDataById(curGameDataItem.curDiscoverySceneId);
	}

	public bool IsHaveEvidence(int evidenceId)
	{
		if (curGameDataItem.haveEvidence.Contains(evidenceId))
		{
			return true;
		}
		return false;
	}

	public string GetRoleName(int roleId)
	{
		RoleItem roleItem = Singleton<RoleDataSystem>.Instance.GetDataById(roleId);
		if (roleItem != null)
		{
			return roleItem.roleName;
		}
		return "？？？";
	}

	public bool RoleIsShow(int roleId)
	{
		if (roleId == -1)
		{
			// A role id of -1, an unknown role and roleType 0 all count as already shown and are
			// never registered.
			return true;
		}
		RoleItem roleItem = Singleton<RoleDataSystem>.Instance.GetDataById(roleId);
		if (roleItem == null || roleItem.roleType == 0)
		{
			return true;
		}
		if (!curGameDataItem.alreadyShowRole.Contains(roleId))
		{
			Debug.Log("人物" + roleId + "第一次出现，放入数据");
			PutShowRole(roleId);
			return false;
		}
		return true;
	}

	public void PutShowRole(int roleId)
	{
		if (!curGameDataItem.alreadyShowRole.Contains(roleId))
		{
			curGameDataItem.alreadyShowRole.Add(roleId);
			RoleItem roleItem = Singleton<RoleDataSystem>.Instance.GetDataById(roleId);
			if (roleItem != null)
			{
				// A role's favorite value starts at its table default when the role is first
				// registered.
				curGameDataItem.roleFavorite.PutData(roleId, roleItem.defaultfavorite);
			}
		}
	}

	public void PutOpenScene(int sceneId)
	{
		if (Singleton<SceneDataSystem>.Instance.GetDataById(sceneId).type != 0 && !curGameDataItem.alreadyOpenScene.Contains(sceneId))
		{
			curGameDataItem.alreadyOpenScene.Add(sceneId);
		}
	}

	public void PutFindClue(int clueId)
	{
		if (!curGameDataItem.haveEvidence.Contains(clueId))
		{
			curGameDataItem.haveEvidence.Add(clueId);
		}
	}

	public void SetRoleFavorite(int roleId, int favoriteValue)
	{
		curGameDataItem.roleFavorite.PutData(roleId, favoriteValue);
	}

	public int GetRoleFavorite(int roleId)
	{
		return curGameDataItem.roleFavorite.GetRoleFavorite(roleId);
	}
}
