/*
 * Drives the update screen: it wires up the confirm dialog and progress bar, registers what
 * happens when updating ends, and starts the check once the panel has settled. HotUpdate reaches
 * back through the static instance to call OpenSurePanel and StartDownload and to write the
 * progress widgets.
 */
using UnityEngine;
using DG.Tweening;

public class ViewHotUpdatePanel : MonoBehaviour
{
    public static ViewHotUpdatePanel instance;



    public GameObject beSurePanel;
    public UILabel infoLabel;
    public GameObject beSureBtn;


    public UISlider downloadProgress;
    public UILabel progressLabel;
    public UILabel progressValue;

    public UILabel verLabel;

    private void Awake()
    {
        // Set in Awake so HotUpdate can reach the panel before any check starts in Start.
        instance = this;
        beSurePanel = transform.Find("beSurePanel").gameObject;
        infoLabel = transform.Find("beSurePanel/Label").GetComponent<UILabel>();
        beSureBtn = transform.Find("beSurePanel/btnSure").gameObject;

        //热更新进度条.
        downloadProgress = transform.Find("sliderBg").GetComponent<UISlider>();
        progressLabel = transform.Find("sliderBg/progressLabel").GetComponent<UILabel>();
        progressValue = transform.Find("sliderBg/value").GetComponent<UILabel>();
        verLabel = transform.Find("verLabel").GetComponent<UILabel>();
        // Shows the last saved version, or ver:0.01 before any update has finished.
        verLabel.text = Singleton<SaveGameTools>.Instance.GetPlayerStringData(SaveConstant.LASTVERSION, "ver:0.01");
        // Registered here, ahead of Start, because each completing or failing path of the check
        // ends in this callback.
        MonoSingleton<HotUpdate>.Instance.SetDownloadCompleteFun(() => 
        {
            beSurePanel.SetActive(false);
            //更新结束后开启游戏初始化
            Singleton<GameManager>.Instance.InitGame();
        });

        MonoSingleton<CursorManager>.Instance.SetNormalCursor();
    }

    /// <summary>
    /// 提示是否显示热更新确定框
    /// </summary>
    /// <param name="desc">提示信息</param>
    /// <param name="action">确定后调用对应方法</param>
    public void OpenSurePanel(string desc,System.Action action = null)
    {
        infoLabel.text = desc;
        // A null action hides the button, leaving a message the player cannot dismiss.
        if (action != null)
        {
            beSureBtn.SetActive(true);
            Singleton<ToolsManager>.Instance.SetButton(beSureBtn, action);
        }
        else
        {
            beSureBtn.SetActive(false);
        }
    }

    private void Start()
    {
        //当没有网络时不执行更新.
        if (Application.internetReachability == NetworkReachability.NotReachable )
        {
            // Without a network the check is skipped entirely, and confirming loads the Load scene
            // instead of running the callback.
            OpenSurePanel("检测到您未打开网络，游戏更新需要联网操作，点击确定以当前版本进行游戏",
                () =>
                {
                    MonoSingleton<SceneChangeManager>.Instance.ChangeScene("Load");
                });

            return;
        }

        OpenSurePanel("检查更新");
        downloadProgress.gameObject.SetActive(false);
        // The check starts only after this 1-second tween finishes.
        transform.DOScale(1, 1).OnComplete(() =>
        {
            //检查线上的文件的md5和本地的md5值有无不一致，如果不一致，应该下载线上文件.通过md5文件修改.
            MonoSingleton<HotUpdate>.Instance.CheckUpdateFile();
        });
    }

    public void StartDownload()
    {
        // Swaps the dialog for the progress bar before the queue starts writing to it.
        beSurePanel.SetActive(false);
        downloadProgress.gameObject.SetActive(true);

        MonoSingleton<HotUpdate>.Instance.BeginDownload();
    }







}
