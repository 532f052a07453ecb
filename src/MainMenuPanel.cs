/*
 * Drives an in-game menu panel that slides its background in from above and sends four buttons to
 * other panels or back to the "Start" scene. Awake stores the instance in the static field and
 * runs Init, which finds child objects by fixed paths and registers hover and click handlers
 * through ToolsManager. Each button handler first calls AdManager's PlayNative1, then creates a
 * prefab through UIManage and reads that panel's static instance on the next line, so it relies on
 * the instance being set by then. Clicking the mask closes the panel, and both showing and
 * returning call ViewMainUI's StopAuto.
 */
using UnityEngine;
using DG.Tweening;

public class MainMenuPanel : UIItem
{
   public  static MainMenuPanel instance;
   public Transform mainBg;
   public GameObject btnSave;
   public GameObject btnReadStore;
   public GameObject btnSetting;
   public GameObject btnBack;
   public GameObject closeMask;
   public Vector3 mainBgPos;
   void Awake()
   {
      instance = this;
      uiName = "MainMenuPanel";
      // The open mode is set in Awake before Init, so it is already in place when any button
      // handler calls OpenNewUI.
      this.openNextType = OpenNextType.OpenNextHideThis;
      Init();
   }

   public void Init()
   {
      // These child paths are fixed; Transform.Find returns null for a missing path, so a renamed
      // child makes the following .gameObject access throw.
      mainBg = transform.Find("Bg");
      btnSave = transform.Find("Bg/btnSave").gameObject;
      btnReadStore = transform.Find("Bg/btnReadStore").gameObject;
      btnSetting = transform.Find("Bg/btnSetting").gameObject;
      btnBack = transform.Find("Bg/btnBackStart").gameObject;
      closeMask = transform.Find("mask").gameObject;
      // Each hover lambda passes its own button, so OnHoverLogic recolours only the button being
      // hovered.
      ToolsManager.Instance.SetOnHover(btnSave, (bool state) =>
      {
         OnHoverLogic(btnSave,state);
      });
      ToolsManager.Instance.SetOnHover(btnReadStore, (bool state) =>
      {          
         OnHoverLogic(btnReadStore,state);
      });
      ToolsManager.Instance.SetOnHover(btnSetting, (bool state) =>
      {
         OnHoverLogic(btnSetting,state);
      });
      ToolsManager.Instance.SetOnHover(btnBack, (bool state) =>
      {
         OnHoverLogic(btnBack,state);
      });
      
      ToolsManager.Instance.SetButton(btnSetting, () =>
      {
         
         SingletonMonoBehaviour<AdManager>.Get().PlayNative1();
         UIManage.Instance.CreatePrefab("ViewSettingPanel");
         OpenNewUI(ViewSettingPanel.instance);
      });
                            
      ToolsManager.Instance.SetButton(btnBack, () =>
      {
         SingletonMonoBehaviour<AdManager>.Get().PlayNative1();
         UIManage.Instance.CreatePrefab("ViewBeSurePanel");
         // The callback runs only when the dialog is confirmed; until then this panel stays as it
         // is.
         ViewBeSurePanel.instance.ShowPanel("提示", "确定返回主界面吗？", () =>
         {
            //修改数据的最后访问时间并写入
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
               // The server time is saved only when some network is reachable; offline, it is
               // skipped and the scene change still happens.
               TimeTools.SaveCurServerTime();
            }

            SceneChangeManager.Instance.ChangeSceneAsync("Start", "ViewMainPanel");
         });
      });
      ToolsManager.Instance.SetButton(btnSave, () =>
      {
         SingletonMonoBehaviour<AdManager>.Get().PlayNative1();
         // Save and read share one panel prefab, and SetPanelType is called before OpenNewUI so
         // the panel is already in the right mode when shown.
         UIManage.Instance.CreatePrefab("ViewReadAndSavePanel");
         ViewReadAndSavePanel.instance.SetPanelType(ViewReadAndSavePanel.PanelType.Save);
         OpenNewUI(ViewReadAndSavePanel.instance);
      });
      ToolsManager.Instance.SetButton(btnReadStore, () =>
      {
         
         SingletonMonoBehaviour<AdManager>.Get().PlayNative1();
         UIManage.Instance.CreatePrefab("ViewReadAndSavePanel");
         ViewReadAndSavePanel.instance.SetPanelType(ViewReadAndSavePanel.PanelType.Read);
         OpenNewUI(ViewReadAndSavePanel.instance);
      });
      
      ToolsManager.Instance.SetClick(closeMask, () =>
      {
         CloseThis();
      });
   }
   
   public void OnHoverLogic(GameObject gameObject,bool state)
   {
      // Each hovered button must have children named "Sprite" and "Label" carrying UISprite and
      // UILabel.
      var sprite= gameObject.transform.Find("Sprite").GetComponent<UISprite>();
      var label = gameObject.transform.Find("Label").GetComponent<UILabel>();
      if (state)
      {
        
         // Hover on gives the label a two-colour gradient and tints the sprite red; hover off sets
         // both back to white.
         ToolsManager.Instance.SetFontColor(label,ColorConstant.mainLabelTopColor,ColorConstant.mainLabelBottomColor);
         sprite.color = Color.red;
      }
      else
      {   ToolsManager.Instance.SetFontColor(label,Color.white);
         sprite.color = Color.white;
      }
   }
   

   public override void ShowSubLogic()
   {
      ViewMainUI.instance.StopAuto();
   }

   public override void ShowEffect()
   {
      // The background starts 2000 units above its rest position and tweens its local Y to 0 over
      // 0.3 seconds.
      mainBg.transform.localPosition = new Vector3(0,2000,0);
      mainBg.transform.DOLocalMoveY(0f, 0.3f);
   }

   public override void ShowOfBackSubLogic()
   {
      // Coming back to this panel repeats the show logic, so auto mode is stopped again.
      ShowSubLogic();
   }

   public override void HideSubLogic()
   {
      
   }
}
