/*
 * Serializable save state for one playthrough. It holds the current chapter, talk, stage and
 * discovery position, the score and play time, and the lists of choices, clues, scenes and roles
 * already met. Most getters look stored ids up in the data-system singletons instead of keeping
 * item objects. SetChapter prepares a chapter start by moving to its opening talk and registering
 * its starting roles.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class GameItemData
{
	public int chapterId = 1;

	public int talkId = -1;

	public int stageType = -1;

	public List<int> discoverySceneIds = new List<int>();

	public int curDiscoverySceneId = -1;

	public int discoveryType;

	public string saveTime = "";

	public long alreadyPlayTime;

	public int score;

	public RoleFavorite roleFavorite = new RoleFavorite();

	public List<int> alreadyChooseId = new List<int>();

	public List<int> haveEvidence = new List<int>();

	public List<int> alreadyOpenScene = new List<int>();

	public List<int> alreadyShowRole = new List<int>();
    /// <summary>
    /// 场景对话
    /// </summary>
    public List<int> alreadySceneTalkIds = new List<int>();
    /// <summary>
    /// 记忆对话
    /// </summary>
    public List<int> remindEvidence = new List<int>();

    /// <summary>
    /// Precondition: chapterId must exist in ChapterSystem, or reading startTalkId fails on null.
    /// startRole is a comma-separated list of role ids, with -1 meaning none; for example "3,5"
    /// adds roles 3 and 5 unless they are already present.
    /// </summary>
    public void SetChapter(int chapterId)
	{
		this.chapterId = chapterId;
		ChapterItem chapterItem = Singleton<ChapterSystem>.Instance.GetChapterDataById(chapterId);
		stageType = 0;
		talkId = chapterItem.startTalkId;
		if (chapterItem.startRole == "-1")
		{
			return;
		}
		foreach (string roleId in Singleton<ToolsManager>.Instance.GetStringSplit(chapterItem.startRole, ","))
		{
			if (!alreadyShowRole.Contains(Convert.ToInt32(roleId)))
			{
				alreadyShowRole.Add(Convert.ToInt32(roleId));
			}
		}
	}

	public int GetRoleFavoriteById(int roleId)
	{
		return roleFavorite.GetRoleFavorite(roleId);
	}

	public ChapterItem GetChapter()
	{
		return Singleton<ChapterSystem>.Instance.GetChapterDataById(chapterId);
	}

	public TalkItem GetCurTalkItem()
	{
		return Singleton<TalkSystem>.Instance.GetDataById(talkId);
	}

	public StageType GetStageType()
	{
		return (StageType)stageType;
	}

	/// <summary>
	/// Scenes that are missing or not visible are skipped, so the result can be shorter than
	/// discoverySceneIds.
	/// </summary>
	public List<SceneItem> GetShowSceneItems()
	{
		List<SceneItem> list = new List<SceneItem>();
		foreach (int discoverySceneId in discoverySceneIds)
		{
			SceneItem sceneItem = Singleton<SceneDataSystem>.Instance.GetDataById(discoverySceneId);
			if (sceneItem != null && sceneItem.IsVisble())
			{
				list.Add(sceneItem);
			}
		}
		return list;
	}

	public ChooseListItem GetChooseListItem()
	{
		int chooseId = GetCurTalkItem().chooseId;
		return Singleton<ChooseListDataSystem>.Instance.GetDataById(chooseId);
	}

	/// <summary>
	/// Returns true only the first time an id is added. GameLogic.SelectChoose relies on this to
	/// charge a choice's score penalty only once.
	/// </summary>
	public bool AddAlreadyChooseId(int id)
	{
		if (!alreadyChooseId.Contains(id))
		{
			alreadyChooseId.Add(id);
			return true;
		}
		return false;
	}

	public List<int> GetAllShowEvidence()
	{
		List<int> list = new List<int>();
		foreach (int evidenceId in haveEvidence)
		{
			EvidenceItem evidenceItem = Singleton<EvidenceDataSystem>.Instance.GetDataById(evidenceId);
			// Only clues of type 1 are listed; other held clues stay in haveEvidence but are not
			// returned.
			if (evidenceItem.type == 1)
			{
				list.Add(evidenceItem.id);
			}
		}
		return list;
	}

	public List<int> GetAllShowRoleId()
	{
		// Returns the stored list itself, so any change a caller makes alters the saved roles.
		return alreadyShowRole;
	}

	public List<RoleItem> GetAllShowRoleItems()
	{
		List<RoleItem> list = new List<RoleItem>();
		foreach (int roleId in alreadyShowRole)
		{
			list.Add(Singleton<RoleDataSystem>.Instance.GetDataById(roleId));
		}
		return list;
	}

	public List<SceneItem> GetAllShowScene()
	{
		List<SceneItem> list = new List<SceneItem>();
		foreach (int sceneId in alreadyOpenScene)
		{
			list.Add(Singleton<SceneDataSystem>.Instance.GetDataById(sceneId));
		}
		return list;
	}

	public SceneItem GetSceneItem()
	{
		SceneItem result;
		// In discovery stage (1) the scene comes from the player's current discovery scene; in
		// every other stage it comes from the current talk's sceneId.
		if (stageType == 1)
		{
			result = Singleton<SceneDataSystem>.Instance.GetDataById(curDiscoverySceneId);
		}
		else
		{
			result = Singleton<SceneDataSystem>.Instance.GetDataById(GetCurTalkItem().sceneId);
		}
		return result;
	}
}
