/*
 * Loads the case-closing option table into a dictionary keyed by id and serves lookups by id.
 * CloseCaseItem resolves its false-time ids into these options.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class CaseChooseDataSystem : Singleton<CaseChooseDataSystem>
{
    public Dictionary<int, CaseOptionItem> caseChooseDatas = new Dictionary<int, CaseOptionItem>();

    public void InitJsonData()
    {
        JsonData j_date = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_choose_case");
        for (int i = 0; i < j_date.Count; i++)
        {
            CaseOptionItem caseChooseItem = new CaseOptionItem();
            // The id must be an integer string, or Convert.ToInt32 throws and the load stops.
            caseChooseItem.id = System.Convert.ToInt32(j_date[i]["id"].ToString());
            caseChooseItem.content = j_date[i]["content"].ToString();
            PutData(caseChooseItem);
        }
    }

    public void PutData(CaseOptionItem caseChooseItem)
    {
        // When ids repeat, the first row wins and later rows are dropped silently.
        if (!caseChooseDatas.ContainsKey(caseChooseItem.id))
        {
            caseChooseDatas.Add(caseChooseItem.id, caseChooseItem);
        }
    }

    public CaseOptionItem GetDataById(int id)
    {
        if (caseChooseDatas.TryGetValue(id, out CaseOptionItem caseOption))
        {
            return caseOption;
        }
        // An unknown id logs an error and returns null instead of throwing.
        Debug.LogError("未找到id为" + id + "的结案选项数据");
        return null;
    }
}


public class CaseOptionItem
{
    public int id;

    public string content;
}
