/*
 * Loads the evidence table row by row into a dictionary keyed by id and serves lookups by id. A
 * non-numeric id, type, talk_id or condition makes Convert.ToInt32 throw and stops the load,
 * leaving earlier rows loaded.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 证据数据表
/// </summary>
public class EvidenceDataSystem : Singleton<EvidenceDataSystem>
{

    public Dictionary<int, EvidenceItem> evidenceDatas = new Dictionary<int, EvidenceItem>();

    public void InitJsonData()
    {
        JsonData j_date = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_evidence");
        for (int i = 0; i < j_date.Count; i++)
        {
            EvidenceItem evidenceItem = new EvidenceItem();
            evidenceItem.id = System.Convert.ToInt32(j_date[i]["id"].ToString());
            evidenceItem.name = j_date[i]["name"].ToString();
            evidenceItem.type = System.Convert.ToInt32(j_date[i]["type"].ToString());
            // The size, icon and texture fields stay as raw strings; nothing here resolves them.
            evidenceItem.size = j_date[i]["size"].ToString();
            evidenceItem.desc = j_date[i]["desc"].ToString();
            evidenceItem.icon = j_date[i]["icon"].ToString();
            evidenceItem.bigTexture = j_date[i]["big_texture"].ToString();
            evidenceItem.talkId = System.Convert.ToInt32(j_date[i]["talk_id"].ToString());
            evidenceItem.conditionId = System.Convert.ToInt32(j_date[i]["condition"].ToString());
            evidenceItem.detailTexture = j_date[i]["detail_texture"].ToString();
            evidenceItem.remindDesc = j_date[i]["remind_desc"].ToString();
            PutData(evidenceItem);
        }
    }

    public void PutData(EvidenceItem evidenceItem)
    {
        // A repeated id keeps the first row and drops the later one.
        if (!evidenceDatas.ContainsKey(evidenceItem.id))
        {
            evidenceDatas.Add(evidenceItem.id, evidenceItem);
        }
    }

    public EvidenceItem GetDataById(int id)
    {
        if (evidenceDatas.TryGetValue(id, out EvidenceItem evidenceItem))
        {
            return evidenceItem;
        }
        // An unknown id logs an error and returns null, so callers must check the result.
        Debug.LogError("未找到id为" + id + "的证物");
        return null;
    }

}
