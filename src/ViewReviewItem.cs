/*
 * One line of the dialogue log: Init caches its two labels, and SetData then fills them from the
 * TalkSystem entry for a talk id.
 */
using UnityEngine;
using DG.Tweening;
using Object = UnityEngine.Object;

public class ViewReviewItem : MonoBehaviour
{
    public UILabel roleName;
    public UILabel content;

    public void Init()
    {
        roleName = transform.Find("roleName").GetComponent<UILabel>();
        content = transform.Find("Label").GetComponent<UILabel>();
    }

    public void SetData(int id)
    {
        TalkItem talkItem = Singleton<TalkSystem>.Instance.GetDataById(id);
        // Aside and unknown lines get fixed speaker labels; every other type looks up the speaker
        // name by roleId.
        if (talkItem.type == (int)TalkType.Aside)//旁白
        {
            roleName.text = "旁白";
        }
        else if (talkItem.type == (int)TalkType.Unknow)//？？？
        {
            roleName.text = "？？？";
        }
        else
        {
            roleName.text = Singleton<GameLogic>.Instance.GetRoleName(talkItem.roleId);
        }
        content.text = talkItem.content;
    }

    public void SetPosition(float x, float y)
    {
        transform.localPosition = new Vector3(x, y, 0);
    }
}
