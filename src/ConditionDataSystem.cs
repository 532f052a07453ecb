/*
 * Loads visibility conditions and evaluates them against the live game state in GameLogic. A
 * condition string holds clauses separated by '|', each written as kind:id or kind:role:threshold.
 * The row's type decides whether every clause must hold or whether any single one is enough.
 * ChooseItem looks a condition up by id and calls IsMeetCondition whenever it needs a fresh
 * answer.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConditionDataSystem : Singleton<ConditionDataSystem>
{

    public Dictionary<int, ConditionItem> conditionDatas = new Dictionary<int, ConditionItem>();

    public void InitJsonData()
    {
        JsonData j_date = Singleton<JsonTools>.Instance.GetJsonItemList("tb_z_client_condition");
        for (int i = 0; i < j_date.Count; i++)
        {
            ConditionItem conditionItem = new ConditionItem();
            conditionItem.id = System.Convert.ToInt32(j_date[i]["id"].ToString());
            conditionItem.type = System.Convert.ToInt32(j_date[i]["type"].ToString());
            conditionItem.conditionStr = j_date[i]["condition_str"].ToString();
            PutData(conditionItem);
        }
    }

    public void PutData(ConditionItem conditionItem)
    {
        if (!conditionDatas.ContainsKey(conditionItem.id))
        {
            conditionDatas.Add(conditionItem.id, conditionItem);
        }
    }

    public ConditionItem GetDataById(int id)
    {
        if (conditionDatas.TryGetValue(id, out ConditionItem conditionItem))
        {
            return conditionItem;
        }
        Debug.LogError("未找到id为" + id + "的条件数据");
        return null;
    }

}

public class ConditionItem
{
    public int id;
    public int type;
    public string conditionStr;

    /// <summary>
    /// Kind 0 means the evidence is owned, 1 means it is not, 2 means the role's favorite is at
    /// least the threshold, and any other kind means the favorite is below it.
    /// </summary>
    public bool IsMeetCondition()
    {
        try
        {
            string[] splitArray = conditionStr.Split('|');
            // Type 0 is an AND, where the first failing clause returns false; any other type is an
            // OR, where the first passing clause returns true. For "0:12|2:3:50", type 0 needs
            // evidence 12 and role 3 at 50 or more, while type 1 accepts either.
            if (type == 0)
            {
                foreach (var item in splitArray)
                {
                    var conditionArray = item.Split(':');
                    if (int.Parse(conditionArray[0]) == 0)
                    {
                        if (!Singleton<GameLogic>.Instance.IsHaveEvidence(int.Parse(conditionArray[1])))
                        {
                            return false;
                        }
                    }
                    else if (int.Parse(conditionArray[0]) == 1)
                    {
                        if (Singleton<GameLogic>.Instance.IsHaveEvidence(int.Parse(conditionArray[1])))
                        {
                            return false;
                        }
                    }
                    else if (int.Parse(conditionArray[0]) == 2)
                    {
                        if(Singleton<GameLogic>.Instance.GetRoleFavorite(int.Parse(conditionArray[1])) < int.Parse(conditionArray[2]))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (Singleton<GameLogic>.Instance.GetRoleFavorite(int.Parse(conditionArray[1])) >= int.Parse(conditionArray[2]))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                // Each check here is the mirror of the branch above: a clause passes exactly when
                // the AND branch would not reject it.
                foreach (var item in splitArray)
                {
                    var conditionArray = item.Split(':');
                    if (int.Parse(conditionArray[0]) == 0)
                    {
                        if (Singleton<GameLogic>.Instance.IsHaveEvidence(int.Parse(conditionArray[1])))
                        {
                            return true;
                        }
                    }
                    else if (int.Parse(conditionArray[0]) == 1)
                    {
                        if (!Singleton<GameLogic>.Instance.IsHaveEvidence(int.Parse(conditionArray[1])))
                        {
                            return true;
                        }
                    }
                    else if (int.Parse(conditionArray[0]) == 2)
                    {
                        if (Singleton<GameLogic>.Instance.GetRoleFavorite(int.Parse(conditionArray[1])) >= int.Parse(conditionArray[2]))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (Singleton<GameLogic>.Instance.GetRoleFavorite(int.Parse(conditionArray[1])) < int.Parse(conditionArray[2]))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        catch (Exception e)
        {
            // Any parse or lookup failure is logged and treated as met, so malformed data leaves
            // the item visible. An empty conditionStr ends here too, because it splits into one
            // empty clause that int.Parse rejects.
            Debug.LogError(e);
            return true;
        }

    }
}
