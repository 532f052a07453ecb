/*
 * Loads chapter rows from the tb_z_client_chapter JSON table into a dictionary keyed by chapter
 * id, and answers lookups by id. InitJsonData converts every field through its string form, tracks
 * the largest id as endChapterId and hands each item to PutData. A lookup for an id that was never
 * loaded logs a message and returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class ChapterSystem : Singleton<ChapterSystem>
{
    /// <summary>
    /// Highest chapter id read by InitJsonData. It starts at 0, so it stays 0 if every id is 0 or
    /// negative.
    /// </summary>
    public int endChapterId;
    public Dictionary<int, ChapterItem> chapterDatas = new Dictionary<int, ChapterItem>();

    public void PutData(ChapterItem chapter)
    {
        // Duplicate ids are ignored, so the first row with a given id is the one kept.
        if (!chapterDatas.ContainsKey(chapter.id))
        {
            chapterDatas.Add(chapter.id, chapter);
        }
    }

    public ChapterItem GetChapterDataById(int id)
    {
        ChapterItem value;
        if (chapterDatas.TryGetValue(id, out value))
        {
            return value;
        }
        Debug.Log("查找章节id为" + id + "的章节不存在");
        return null;
    }

    public void InitJsonData()
    {
        JsonData chapterData = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_chapter");
        for (int i = 0; i < chapterData.Count; i++)
        {
            ChapterItem chapterItem = new ChapterItem();
            // Each field goes through ToString and then Convert.ToInt32, so a non-numeric value
            // throws FormatException and stops the load.
            chapterItem.id = Convert.ToInt32(chapterData[i]["id"].ToString());
            chapterItem.index = Convert.ToInt32(chapterData[i]["index"].ToString());
            chapterItem.chapterName = (string)chapterData[i]["chapters_name"].ToString();
            chapterItem.startRole = (string)chapterData[i]["start_role"].ToString();
            chapterItem.openType = Convert.ToInt32(chapterData[i]["open_type"].ToString());
            chapterItem.startTalkId = Convert.ToInt32(chapterData[i]["start_talk_id"].ToString());
            chapterItem.desc = (string)chapterData[i]["desc"].ToString();
            chapterItem.texturePath = (string)chapterData[i]["texture"].ToString();
            chapterItem.moveNeedPower = Convert.ToInt32(chapterData[i]["move_need_power"].ToString());
            chapterItem.talkNeedPower = Convert.ToInt32(chapterData[i]["talk_need_power"].ToString());
            chapterItem.produceNeedPower = Convert.ToInt32(chapterData[i]["produce_need_power"].ToString());
            chapterItem.questionNeedPower = Convert.ToInt32(chapterData[i]["question_need_power"].ToString());
            chapterItem.nextId = Convert.ToInt32(chapterData[i]["next_id"].ToString());
            chapterItem.isFinal = Convert.ToInt32(chapterData[i]["is_final"].ToString());
            chapterItem.totalEvidence = Convert.ToInt32(chapterData[i]["total_evidence"].ToString());
            chapterItem.addPowerNum = Convert.ToInt32(chapterData[i]["add_power_num"].ToString());
            // This check runs before PutData, so a duplicate row still counts toward endChapterId.
            if (chapterItem.id > endChapterId) {
                endChapterId = chapterItem.id;
            }
            PutData(chapterItem);
        }
    }
}
