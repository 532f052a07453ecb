/*
 * Loads a named JSON table and returns its RECORDS array, which the data systems walk by index.
 * The table comes from the hot-update loader when HotUpdate.useUpdateMode is set, and otherwise
 * from the TextAsset at JsonData/<name> in Resources.
 */
using LitJson;
using UnityEngine;

public class JsonTools:Singleton<JsonTools>
{
        // 获取json数据列表
        public JsonData GetJsonItemList(string jsonName)
        {
                JsonData data;
                // 判断是否使用热更新更新模式
                if(MonoSingleton<HotUpdate>.Instance.useUpdateMode){
                        data = JsonMapper.ToObject(LoadResources.LoadJsonText(jsonName));
                }else{
                        // 加载unity内部数据
                        data = JsonMapper.ToObject((Resources.Load("JsonData/"+jsonName) as TextAsset).text);
                }
                // 返回id数据集合
               return data["RECORDS"];
        }
}
