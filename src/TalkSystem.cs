/*
 * Loads the talk table into memory as one TalkItem per row, keyed by id, and serves lookups by id.
 * InitJsonData must run before GetDataById can return anything.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class TalkSystem : Singleton<TalkSystem>
{
    public Dictionary<int, TalkItem> allDatas = new Dictionary<int, TalkItem>();

    public void PutData(TalkItem item)
    {
        // The first item for an id is kept; later rows with the same id are dropped.
        if (!allDatas.ContainsKey(item.id))
        {
            allDatas.Add(item.id, item);
        }
    }

    /// <summary>
    /// 根据id返回一个剧情数据
    /// </summary>
    /// <param name="id">剧情id</param>
    public TalkItem GetDataById(int id)
    {
        
        try
        {
            // For an unknown id the indexer throws KeyNotFoundException, which is caught and
            // logged. Both that case and a stored null reach the null return.
            if (allDatas[id] != null)
            {
                return allDatas[id];
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        Debug.Log("未找到id为" + id + "的对话数据");
        return null;
    }

    public void InitJsonData()
    {
        // The rows are read from JsonTools under this table name.
        JsonData jsonData = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_talk");
        for (int i = 0; i < jsonData.Count; i++)
        {
            TalkItem talkItem = new TalkItem();
            // Each numeric field goes through ToString and Convert.ToInt32. That call throws on a
            // value that is not an integer, which stops the load at that row. Text fields are
            // stored as given.
            talkItem.id = Convert.ToInt32(jsonData[i]["id"].ToString());
            talkItem.sceneId = Convert.ToInt32(jsonData[i]["scene_id"].ToString());
            talkItem.showScenePresent = Convert.ToInt32(jsonData[i]["show_scene_present"].ToString());
            talkItem.sceneShowType = Convert.ToInt32(jsonData[i]["scene_show_type"].ToString());
            talkItem.roleId = Convert.ToInt32(jsonData[i]["role_id"].ToString());
            talkItem.role_1_TextureId = Convert.ToInt32(jsonData[i]["role_1_texture_id"].ToString());
            talkItem.role_2_TextureId = Convert.ToInt32(jsonData[i]["role_2_texture_id"].ToString());
            talkItem.content = jsonData[i]["content"].ToString();
            talkItem.textCenterType = Convert.ToInt32(jsonData[i]["text_center"].ToString());
            talkItem.haveTextAudio = Convert.ToInt32(jsonData[i]["have_text_audio"].ToString());
            talkItem.blackType = Convert.ToInt32(jsonData[i]["black_type"].ToString());
            talkItem.showItem = jsonData[i]["show_item"].ToString();
            talkItem.showTexture = jsonData[i]["show_texture"].ToString();
            talkItem.music = jsonData[i]["music"].ToString();
            talkItem.effectMusic = jsonData[i]["effect_music"].ToString();
            talkItem.type = Convert.ToInt32(jsonData[i]["type"].ToString());
            talkItem.shake = Convert.ToInt32(jsonData[i]["shake"].ToString());
            talkItem.stageType = jsonData[i]["stage_type"].ToString();
            talkItem.nextTalkId = jsonData[i]["next_talk_id"].ToString();
            talkItem.chooseId = Convert.ToInt32(jsonData[i]["choose_id"].ToString());
            talkItem.favorite = jsonData[i]["favorite"].ToString();
            talkItem.getEvidence = Convert.ToInt32(jsonData[i]["get_evidence"].ToString());
            talkItem.deleteEvidence = Convert.ToInt32(jsonData[i]["delete_evidence"].ToString());
            talkItem.questionTargetId = Convert.ToInt32(jsonData[i]["question_target_id"].ToString());
            talkItem.produceTargetData = jsonData[i]["produce_target_id"].ToString();
            talkItem.isForceProduce = Convert.ToInt32(jsonData[i]["force_produce"].ToString());
            talkItem.isMemory = Convert.ToInt32(jsonData[i]["is_memory"].ToString());
            talkItem.lastTalkId = Convert.ToInt32(jsonData[i]["last_talk_id"].ToString());
            talkItem.end = Convert.ToInt32(jsonData[i]["end"].ToString());
            PutData(talkItem);
        }
    }
}
