/*
 * Drives the startup scene through a fixed chain of coroutines. After a four-second wait it starts
 * config loading and the Facebook and Firebase plugins. It then polls each until initialized,
 * reloads the game managers, and runs login and data loading in turn, stopping with an alert if
 * either reports a nonzero code. On success it starts audio and settings, then either jumps
 * straight into play for the starting mission or reveals the home UI. The Facebook-login handler
 * runs both from the account event while enabled and directly at load completion, setting button
 * and reward visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using Firebase.Auth;
using UnityEngine;
using UnityEngine.UI;
using WordCross;
using WordCross.Common;
using WordCross.Config;
using WordCross.Dialog;
using WordCross.Entity;
using WordCross.Model;
using WordCross.Plugin;
using Debug = UnityEngine.Debug;
using User = Firebase.Auth.FirebaseUser;

public class HomeController : BaseController {

    /// <summary>
    /// Assigned in Awake, so it refers to whichever HomeController awoke last.
    /// </summary>
    public static HomeController instance;

    public string sceneName;
    public Progress progress;
    public Transform playButton;
    public Transform facebookButton;
    public CurrencyView currencyView;
    public Transform fbRewardObject;
    public RectTransform uiContainer;


    protected override void Awake() {
        base.Awake();
        instance = this;
    }

    void ScreenResolution() {
        bool useTopHole = false;
        if (useTopHole) {
            float offset = 72.28571f;
            uiContainer.offsetMax = new Vector2(0, -offset);
            uiContainer.offsetMin = new Vector2(0, offset);
        }
    }

	public void Start () {
        Debug.LogWarning("====[Start]Task with Reload");
        // StartCoroutine returns at Reload's first yield, so the following log prints immediately,
        // not after loading ends.
        StartCoroutine(Reload());
        Debug.LogWarning("====[Close]Task with Reload");

	}

	// Update is called once per frame
	public void Update () {
        
        // Pressing the 0 key starts a Facebook login and logs the returned token.
        if (Input.GetKeyUp("0"))
        {
            FacebookPlugin.GetInstance().Login(
                delegate (AccessToken token) {
             
                    Debug.Log(token);
                });
        }

    }

    public IEnumerator Reload() {

        yield return new WaitForSeconds(4);
        
        progress.Preview(100);

        Debug.LogWarning("====[Start]Load ConfigManager");
        
        // Config loading runs as its own coroutine and is not awaited here; Enter instead waits
        // until ConfigManager reports Inited.
        StartCoroutine(ConfigManager.GetInstance().Reload());

        Debug.LogWarning("====[Close]Load ConfigManager");
        // Each yield null spreads a step onto a new frame before the next plugin is reloaded.
        yield return null;

        Debug.LogWarning("====[Start]Load Plugin");

        FacebookPlugin.GetInstance().Reload();
        yield return null;

        FirebasePlugin.GetInstance().Reload();

        Debug.LogWarning("====[Close]Load Plugin");

        // Yielding the IEnumerator runs Enter as a nested coroutine, so Reload finishes only when
        // Enter does.
        yield return Enter();
    }

    public IEnumerator Enter() {

        // Polls once per frame with no timeout; if any Inited check never becomes true, startup
        // waits here indefinitely.
        while (!ConfigManager.GetInstance().Inited()) {
            yield return null;
        }

        while (!FacebookPlugin.GetInstance().Inited()) {
            yield return null;
        }

        while (!FirebasePlugin.GetInstance().Inited()) {
            yield return null;
        }

        // Called only to obtain the singleton before the manager reloads that follow; the result
        // is discarded.
        AccountManager.GetInstance();

        WordCross.Storage.StorageManager.GetInstance();

        PlayerManager.GetInstance().Reload();

        MissionManager.GetInstance().Reload();
        SettingManager.GetInstance().Reload();
        StarbufManager.GetInstance().Reload();
        PlayerRelationManager.GetInstance().Reload();
        PurchaseManager.GetInstance().Reload();

        // Login runs as a separate coroutine, so Enter returns as soon as it is started.
        StartCoroutine(Login());
    }

    IEnumerator Login() {
        LoginCoroutine loginCoroutine = new LoginCoroutine();
        StartCoroutine(loginCoroutine.Execute());

        // LoginCoroutine signals completion by clearing Processing; a Code of 0 means success.
        while (loginCoroutine.Processing) {
            yield return null;
        }

        // On failure the alert is shown and loading stops, leaving the progress bar visible and
        // the play button hidden.
        if (loginCoroutine.Code != 0) {
            Debug.LogWarning("====[Error]Login Error:" + loginCoroutine.Code);
            AlertController.instance.Show("login with facebook error:" + loginCoroutine.Code);
            yield break;
        }
      
        Debug.LogWarning("====账号登录完成!");
        Debug.Log("================="+ Time.frameCount);

        WordCross.Storage.LoadDataCoroutine loadDataCoroutine = new WordCross.Storage.LoadDataCoroutine();
        StartCoroutine(loadDataCoroutine.Execute());
        while (loadDataCoroutine.Processing) {
            yield return null;
        }

        // Same completion and error-code pattern as login, for the storage data load.
        if (loadDataCoroutine.GetErrorCode() != 0) {
            Debug.LogWarning("====[Error]loadData Error:" + loadDataCoroutine.GetErrorCode());
            AlertController.instance.Show("loadData error:" + loadDataCoroutine.GetErrorCode());
            yield break;
        }

        progress.Set(100);

        HandleLoadingComplete();

    }

    


    public void Play() {
        Debug.Log("HomeController Play the button!");

        // The mission is loaded before the fader switches to scene index 1.
        MissionManager.GetInstance().LoadMission();
        ScreenFader.instance.GotoScene(1);
    }


    public void OnEnable() {
        // Pairing subscription here with removal in OnDisable keeps the static events from calling
        // this controller while it is disabled.
        PlayerManager.OnReloadPlayerEvent += HandleOnReloadPlayerEvent;
        AccountManager.OnFacebookLoginCompleteEvent += HandleOnFacebookLoginCompleteEvent;
    }

    public void OnDisable() {
        PlayerManager.OnReloadPlayerEvent -= HandleOnReloadPlayerEvent;
        AccountManager.OnFacebookLoginCompleteEvent -= HandleOnFacebookLoginCompleteEvent;
    }

    void HandleOnReloadPlayerEvent(PlayerEntity playerEntity) {
    }


    /// <summary>
    /// With a Facebook id present, the Facebook button is hidden and a NormalLogin event is logged.
    /// Otherwise the button is shown and a FacebookLogin event is logged; either way the current
    /// mission index is passed. The reward marker stays visible until the Facebook reward has been
    /// drawn.
    /// </summary>
    void HandleOnFacebookLoginCompleteEvent() {

        int missionIndex = MissionManager.GetInstance().GetCurrMissionIndex();
        if (!string.IsNullOrEmpty(FacebookPlugin.GetInstance().GetFacebookId())) {
            facebookButton.gameObject.SetActive(false);

            FirebaseEventPlugin.NormalLogin(missionIndex);
        }
        else {
            facebookButton.gameObject.SetActive(true);
            FirebaseEventPlugin.FacebookLogin(missionIndex);
        }

        bool drawedReward = PlayerManager.GetInstance().IsDrawFacebookReward();
        if (drawedReward) {
            fbRewardObject.gameObject.SetActive(false);
        }
        else {
            fbRewardObject.gameObject.SetActive(true);
        }

        PlayerEntity playerEntity = PlayerManager.GetInstance().GetPlayer();
        // Requests the first-login reward whenever the player has a Firebase id, each time this
        // handler runs.
        if (!string.IsNullOrEmpty(playerEntity.firebaseId)) {
            PlayerManager.GetInstance().DrawFbFirstLoginReward();
        }
    }

    

    public void ShowSettingDialog() {
        DialogController.instance.ShowDialog(DialogType.SETTING, DialogShow.REPLACE_CURRENT);
    }

    public void ShowRankDialog() {
        DialogController.instance.ShowDialog(DialogType.RANK, DialogShow.REPLACE_CURRENT);
    }

    public void ShowShopDialog() {
        DialogController.instance.ShowDialog(DialogType.SHOP, DialogShow.REPLACE_CURRENT);
    }

    public void ShowBalanceDialog() {
        DialogController.instance.ShowDialog(DialogType.BALANCE, DialogShow.REPLACE_CURRENT);
    }
    
    public void ShowBankDialog() {
        DialogController.instance.ShowDialog(DialogType.BANK, DialogShow.REPLACE_CURRENT);
    }

    public void ShowBuffDialog()
    {
        // The cast expects ShowDialog to have made a BuffDialog current; with any other dialog the
        // as-cast yields null.
        DialogController.instance.ShowDialog(DialogType.BUFF, DialogShow.REPLACE_CURRENT);
        (DialogController.instance.current as BuffDialog).SetBuffItem(RewardType.HINT_FREE_COUNT);
    }

    void HandleLoadingComplete() {
        Debug.Log("初始化加载完成!");

        Music.instance.PlayMusic();
        Music.instance.UpdateSetting();

        Sound.instance.UpdateSetting();
        NotifyController.instance.UpdateSetting();


        int missionIndex = MissionManager.GetInstance().GetCurrMissionIndex();
        // A player still on the starting mission skips the home screen and goes straight into
        // play.
        if (missionIndex == Constants.START_MISSION_INDEX) {
            
            Play();
            return;
        }

        currencyView.gameObject.SetActive(true);
        currencyView.RefreshView();

        CanvasGroup currencyViewCanvasGroup = currencyView.GetComponent<CanvasGroup>();
        // Alpha starts at 0 so the tween below fades the currency view from 0 to 1 over 2 seconds
        // through the getter and setter lambdas.
        currencyViewCanvasGroup.alpha = 0f;

        DOTween.To(() => {
            return currencyViewCanvasGroup.alpha;
        }, (x) => {
            currencyViewCanvasGroup.alpha = x;

        }, 1, 2);

        playButton.gameObject.SetActive(true);

        // Applies Facebook button and reward visibility now, in addition to the event
        // subscription.
        HandleOnFacebookLoginCompleteEvent();
        
        progress.gameObject.SetActive(false);

    }

    public void LoginWithFacebook() {
        FacebookController.instance.LoginWithFacebook();
    }


    /// <summary>
    /// Logs the time, then yields Temp2 inline, producing three timestamps about one second apart.
    /// </summary>
    public IEnumerator Temp1()
    {
        Debug.Log(DateTime.Now);
        
        yield return Temp2();
    }

    public IEnumerator Temp2()
    {
        yield return new WaitForSeconds(1);
        Debug.Log(DateTime.Now);

        yield return new WaitForSeconds(1);
        Debug.Log(DateTime.Now);


    }

}
