/*
 * Loads the case-closing table, one row per case, turning comma-separated id fields into integer
 * lists during parsing. Each CloseCaseItem holds the true time, place and murderer ids, the wrong
 * time ids, the motive and full evidence id lists, and four score values. GetFalseTimeList
 * resolves the wrong time ids into option items through CaseChooseDataSystem.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关闭案件数据表
/// </summary>
public class CloseCaseDataSystem : Singleton<CloseCaseDataSystem>
{

    public Dictionary<int, CloseCaseItem> closeCaseDatas = new Dictionary<int, CloseCaseItem>();

    public void InitJsonData()
    {
        JsonData j_date = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_close_case");
        for (int i = 0; i < j_date.Count; i++)
        {
            CloseCaseItem closeCaseItem = new CloseCaseItem();
            closeCaseItem.id = System.Convert.ToInt32(j_date[i]["id"].ToString());
            closeCaseItem.victimName = j_date[i]["victim_name"].ToString();
            closeCaseItem.name = j_date[i]["name"].ToString();
            closeCaseItem.trueTimeId = System.Convert.ToInt32(j_date[i]["ture_time_id"].ToString());
            string tempSplit = j_date[i]["false_time"].ToString();
            // false_time and motive_evidence go through ToolsManager.GetStringSplit, and each
            // piece is parsed with Convert.ToInt32, so a non-numeric piece throws and stops the
            // load.
            string[] timeFalseArr = Singleton<ToolsManager>.Instance.GetStringSplit(tempSplit, ",");
            for (int l = 0; l < timeFalseArr.Length; l++)
            {
                closeCaseItem.falseTimeId.Add(System.Convert.ToInt32(timeFalseArr[l]));
            }
            closeCaseItem.truePlaceId = System.Convert.ToInt32(j_date[i]["true_place_id"].ToString());
            closeCaseItem.trueMurdererId = System.Convert.ToInt32(j_date[i]["true_murderer_id"].ToString());
            tempSplit = j_date[i]["motive_evidence"].ToString();
            string[] motiveArr = Singleton<ToolsManager>.Instance.GetStringSplit(tempSplit, ",");
            for (int l = 0; l < motiveArr.Length; l++)
            {
                closeCaseItem.motiveEvidences.Add(System.Convert.ToInt32(motiveArr[l]));
            }
            // Kept as the raw string; nothing here splits or parses it.
            closeCaseItem.roleToTalkdataId = j_date[i]["role_to_talkdata_id"].ToString();
            closeCaseItem.aScore = System.Convert.ToInt32(j_date[i]["a_score"].ToString());
            closeCaseItem.bScore = System.Convert.ToInt32(j_date[i]["b_score"].ToString());
            closeCaseItem.cScore = System.Convert.ToInt32(j_date[i]["c_score"].ToString());
            closeCaseItem.sScore = System.Convert.ToInt32(j_date[i]["s_score"].ToString());
            tempSplit = j_date[i]["all_evidence_id"].ToString();
            // all_evidence_id uses string.Split directly. "4,9,15" gives the list 4, 9, 15, while
            // an empty field gives one empty string that int.Parse rejects with a FormatException.
            string[] splitArray = tempSplit.Split(',');
            foreach (string s in splitArray)
            {
                closeCaseItem.allEvidences.Add(int.Parse(s));
            }

            // A row with a repeated id is fully parsed before it is dropped, so its parse errors
            // still stop the load.
            PutData(closeCaseItem);
        }
    }

    public void PutData(CloseCaseItem closeCaseItem)
    {
        if (!closeCaseDatas.ContainsKey(closeCaseItem.id))
        {
            closeCaseDatas.Add(closeCaseItem.id, closeCaseItem);
        }
    }

    public CloseCaseItem GetDataById(int id)
    {
        if (closeCaseDatas.TryGetValue(id, out CloseCaseItem closeCaseInfo))
        {
            return closeCaseInfo;
        }
        // An unknown id logs an error and returns null.
        Debug.LogError("未找到id为" + id + "的结案数据");
        return null;
    }

}

public class CloseCaseItem
{
    public int id;
    public string name;
    public string victimName;
    public int trueTimeId;
    public int truePlaceId;
    public int trueMurdererId;
    public string roleToTalkdataId;
    public int cScore;
    public int bScore;
    public int aScore;
    public int sScore;

    /// <summary>
    /// 虚假开案时间
    /// </summary>
    public List<int> falseTimeId = new List<int>();
    public List<CaseOptionItem> GetFalseTimeList()
    {
        var items = new List<CaseOptionItem>();
        foreach (var eId in falseTimeId)
        {
            // Order follows falseTimeId. An id missing from CaseChooseDataSystem adds a null entry
            // rather than being skipped, so the list length always equals falseTimeId.Count.
            var CaseChooseItem = Singleton<CaseChooseDataSystem>.Instance.GetDataById(eId);
            items.Add(CaseChooseItem);
        }
        return items;
    }

    /// <summary>
    /// 动机证据
    /// </summary>
    public List<int> motiveEvidences = new List<int>();

    /// <summary>
    /// 所有证据
    /// </summary>
    public List<int> allEvidences = new List<int>();
}
