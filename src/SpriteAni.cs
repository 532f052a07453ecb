/*
 * Plays a frame animation on the NGUI sprite of the same GameObject by stepping its spriteName
 * through mainName_1 to mainName_N, where N is aniSpriteNum, while isRun is set.
 */
using UnityEngine;

public class SpriteAni : MonoBehaviour
{
    public string mainName = "";

    public int aniSpriteNum;

    private int curSpriteNum = 1;//当前贴图的序列

    public float delayTime = 0.02f;

    private UISprite playSprite;
    private float curTime;

    public bool isRun = true;

    public bool isRepeat = true;

    public float speed = 3.0f;



    void Awake()
    {
        playSprite = this.GetComponent<UISprite>();
        playSprite.spriteName = mainName + "_" + curSpriteNum;
    }




    void Update()
    {
        if (isRun)
        {
            RunAni();
        }
    }

    public void RunAni()
    {
        // Advances at most one frame per Update, once speed-scaled time passes delayTime.
        // Resetting curTime to 0 drops any excess. At speed 3 and delay 0.02, a frame advances
        // after just over 0.0067 seconds of real time.
        curTime = curTime + Time.deltaTime * speed;
        if (curTime > delayTime)
        {
            curSpriteNum = curSpriteNum + 1;
            if (curSpriteNum > aniSpriteNum)
            {
                if (isRepeat)
                {
                    curSpriteNum = 1;
                }
                else
                {
                    // Without repeat, the animation stops and stays on the last frame.
                    isRun = false;
                    curSpriteNum = aniSpriteNum;
                }
            }

            playSprite.spriteName = mainName + "_" + curSpriteNum;
            curTime = 0;
        }
    }












}
