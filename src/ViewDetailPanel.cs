/*
 * Detail image viewer with a static instance. SetDetailTexture loads an image from Texture/detail,
 * and showing the viewer pops the image out from zero scale.
 */
using DG.Tweening;
using UnityEngine;

public class ViewDetailPanel : UIItem
{
    public static ViewDetailPanel instance = null;

    public UITexture detailTexture;

    private void Awake()
    {
        instance = this;
        detailTexture = transform.Find("detailTexture").GetComponent<UITexture>();
    }

    public override void ShowEffect()
    {
        detailTexture.transform.localScale = new Vector3(0, 0, 1);
        detailTexture.transform.DOScaleX(1, 0.2f);
        detailTexture.transform.DOScaleY(1, 0.15f);
    }


    public void SetDetailTexture(string textureName)
    {
        detailTexture.mainTexture = LoadResources.Load<Texture>("Texture/detail/" + textureName);
    }

    /// <summary>
    /// BeginShow calls this hook before ShowEffect, which sets the scale to zero again and starts
    /// its own per-axis tweens.
    /// </summary>
    public override void ShowSubLogic()
    {
        detailTexture.transform.localScale = Vector3.zero;
        detailTexture.transform.DOScale(1, 0.15f).OnComplete(()=> {
            detailTexture.transform.localScale = Vector3.one;
        });
        Singleton<ToolsManager>.Instance.PlayShortEffectAudio("show_item");
    }

}
