// Scene 0 (home) and the objects living across scenes: services, themes and the dialog prefabs.
using System;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Controller;
using WordCross.Dialog;
using WordCross.Model;
using WordCross.Theme;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Home builds scene 0 under its own canvas and reuses the persistent objects if they
        /// already exist.
        /// </summary>
        static void Home()
        {
            if (persist == null) Persistent();
            MainCamera();
            Transform root = Canvas("Home");
            HomeController home = root.gameObject.AddComponent<HomeController>();
            home.sceneName = "Home";
            home.uiContainer = (RectTransform)root;
            // Fill creates the Progress component's empty fields, and the filled component is
            // stored on the controller.
            home.progress = Fill(Add<Progress>("Progress", root));
            // Play starts inactive, and the five dialog buttons are its children, so they are
            // hidden with it. Their methods are "Show" plus the name plus "Dialog", except that
            // "Settings" maps to ShowSettingDialog.
            Button play = Btn("Play", root, home, "Play").Off();
            home.playButton = play.transform;
            foreach (string m in new[] { "Settings", "Rank", "Shop", "Bank", "Buff" })
                Btn(m, play.transform, home, "Show" + (m == "Settings" ? "Setting" : m) + "Dialog");
            // The Facebook button starts inactive, and its reward label is a child of it.
            home.facebookButton = Btn("Facebook", root, home, "LoginWithFacebook").Off().transform;
            home.fbRewardObject = Label("FacebookReward", home.facebookButton, "+200 coins").transform;
            // Currency places the view at (250, 600). Game then moves its copy to (250, 0) under
            // the top bar.
            home.currencyView = Currency(root).Off();
        }

        static CurrencyView Currency(Transform parent)
        {
            CurrencyView view = Add<CurrencyView>("Coins", parent, typeof(CanvasGroup), typeof(Image));
            view.At(250, 600);
            // coinTransform is the view's own transform, not a separate child.
            view.coinTransform = view.transform;
            view.coinText = Label("coinText", view.transform, "");
            return view;
        }

        // Made once, kept across scenes (DontDestroyOnLoad).
        static void Persistent()
        {
            // The persistent root is made through Canvas, so it is also listed in roots.
            persist = Canvas("Persistent").gameObject;
            Object.DontDestroyOnLoad(persist);
            Transform p = persist.transform;

            // Each audio component gets its own AudioSource, wired before Fill so that Fill leaves
            // it as it is.
            Sound sound = Add<Sound>("Sound", p, typeof(AudioSource));
            sound.audioSource = sound.GetComponent<AudioSource>();
            Fill(sound);
            Music music = Add<Music>("Music", p, typeof(AudioSource));
            music.audioSource = music.GetComponent<AudioSource>();
            Fill(music);
            GameObject services = Go("Services", p, typeof(AdMobController), typeof(PurchaseController), typeof(FacebookController), typeof(NotifyController));

            Themes themes = Add<Themes>("Themes", p);
            // There is one ThemeObject per ThemeType, stored at the enum's integer value.
            themes.themes = new ThemeObject[Enum.GetValues(typeof(ThemeType)).Length];
            for (int i = 0; i < themes.themes.Length; i++) themes.themes[i] = Theme((ThemeType)i);

            DialogController dialogs = Add<DialogController>("Dialogs", p);
            // The dialogs receive the FacebookController so that the login button in the settings
            // dialog can call it.
            dialogs.dialogPrefabs = Dialogs(services.GetComponent<FacebookController>());

            // The alert panel has a message label and an OK button that calls alert.Hide.
            AlertController alert = Add<AlertController>("Alert", p);
            alert.AdMobDisableAlert = "No video is available now, please try again later.";
            alert.panel = Go("AlertPanel", alert.transform, typeof(Image));
            alert.message = Label("message", alert.panel.transform, "");
            Btn("OK", alert.panel.transform, alert, "Hide");

            ScreenFader fader = Add<ScreenFader>("Fader", p);
            // The fade image starts inactive.
            fader.fadeImage = Add<Image>("fadeImage", fader.transform).Off();
        }

        static ThemeObject Theme(ThemeType type)
        {
            // The theme's name suffixes every prefab and sprite name, for example "BackGround"
            // plus the name.
            string n = type.ToString();
            var theme = new ThemeObject
            {
                prefebBackGround = Prefab<Image>("BackGround" + n),
                prefebWoodBackGround = Prefab<Image>("WoodBackGround" + n),
                prefebDecorate = Prefab("Decorate" + n, typeof(Image)),
                stir1 = new Sprite { name = "stir1" + n },
                stir2 = new Sprite { name = "stir2" + n },
                starbuf = new Sprite { name = "starbuf" + n },
            };

            // The letter is built without a parent, with its text under the Face child, and it
            // becomes a prefab only after its children exist.
            PanLetter letter = Add<PanLetter>("Letter", null);
            letter.panLetterTransform = Go("Face", letter.transform, typeof(Image), typeof(Animator)).transform;
            letter.rText = Label("Text", letter.panLetterTransform, "");
            StandIns.Player.MakePrefab(letter.gameObject);
            theme.prefebPanLetter = letter;

            // At 102x102 the cell matches the word region's size of 102.
            Cell cell = Add<Cell>("Cell", null, typeof(Image), typeof(Button));
            ((RectTransform)cell.transform).sizeDelta = new Vector2(102, 102);
            cell.letterText = Label("Letter", cell.transform, "");
            // The four mark fields are set through reflection by their exact names; each one holds
            // the game object of an inactive Image.
            foreach (string m in new[] { "hintMark", "selectedMark", "specMark", "guideMark" })
                typeof(Cell).GetField(m).SetValue(cell, Add<Image>(m, cell.transform).Off().gameObject);
            StandIns.Player.MakePrefab(cell.gameObject);
            theme.prefebCell = cell;
            return theme;
        }

        // One prefab per DialogType that some line shows, each with a Close button unless its flow closes it.
        static Dialog[] Dialogs(FacebookController fb)
        {
            var d = new Dialog[Enum.GetValues(typeof(DialogType)).Length];

            ShopDialog shop = Dlg<ShopDialog>(d, DialogType.SHOP);
            shop.productContainer = Go("Products", shop.transform).transform;
            // Each product prefab has an Image, a Button and a child label. The promotion panel
            // sits inside the shop and has its own Buy button.
            shop.productButtonPrefeb = Prefab<ProductButton>("Product", typeof(Image), typeof(Button));
            Label("Label", shop.productButtonPrefeb.transform, "");
            shop.promotionPanel = Promotion(Add<PromotionPanel>("Promotion", shop.transform));
            Btn("Buy", shop.promotionPanel.transform, shop.promotionPanel, "Buy");

            ExtraWordDialog extra = Dlg<ExtraWordDialog>(d, DialogType.EXTRA_WORD);
            Fill(extra);

            // THEME, SETTING and RANK use the base Dialog and hold the shared panels as children.
            // In SETTING the login button calls fb.LoginWithFacebook.
            Dialog theme = Dlg<Dialog>(d, DialogType.THEME);
            ThemeList(theme.transform);

            Dialog setting = Dlg<Dialog>(d, DialogType.SETTING);
            Settings(setting.transform, fb, "LoginWithFacebook");

            Dialog rank = Dlg<Dialog>(d, DialogType.RANK);
            Rank(rank.transform);

            // With closable false the dialog gets no Close button; confirmButton has no listener
            // here, and Back calls confirm.Back.
            FBConfirmProgressDialog confirm = Dlg<FBConfirmProgressDialog>(d, DialogType.FB_CONFIRM_PROGRESS, false);
            confirm.confirmButton = Btn("Confirm", confirm.transform, null, null);
            Btn("Back", confirm.transform, confirm, "Back");
            Fill(confirm);

            FBSelectProgressDialog select = Dlg<FBSelectProgressDialog>(d, DialogType.FB_SELECT_PROGRESS, false);
            select.localButton = Btn("UseLocal", select.transform, select, "ShowConfirmProgressWithLocalData");
            select.facebookButton = Btn("UseFacebook", select.transform, select, "ShowConfirmProgressWithFacebookData");
            Fill(select);

            // The three balance dialogs go through the same Balance setup, and only BALANCE also
            // gets the SetRankData event.
            Balance(Dlg<BalanceDialog2>(d, DialogType.BALANCE, false), true);
            Balance(Dlg<BalanceDialogForTheme3>(d, DialogType.BALANCE_FOR_THEME_3, false), false);
            Balance(Dlg<BalanceDialogForTheme5>(d, DialogType.BALANCE_FOR_THEME_5, false), false);

            PromotionDialog promo = Dlg<PromotionDialog>(d, DialogType.PROMOTION);
            promo.promotionView = Promotion(Add<PromotionView>("PromotionView", promo.transform));
            Btn("Buy", promo.promotionView.transform, promo.promotionView, "Buy");
            Fill(promo);

            BankDialog bank = Dlg<BankDialog>(d, DialogType.BANK);
            bank.bankPanel = Add<BankPanel>("BankPanel", bank.transform);
            // The bank panel's values are 0, 250 and 500.
            bank.bankPanel.min = 0; bank.bankPanel.mid = 250; bank.bankPanel.max = 500;
            bank.bankPanel.pigAnimatorController = Add<Animator>("Pig", bank.bankPanel.transform);
            Btn("BuyPig1", bank.bankPanel.transform, bank.bankPanel, "BuyPig1");
            Btn("BuyPig3", bank.bankPanel.transform, bank.bankPanel, "BuyPig3");
            Fill(bank.bankPanel);

            BuffDialog buff = Dlg<BuffDialog>(d, DialogType.BUFF);
            Fill(buff);

            Dialog ligh = Dlg<Dialog>(d, DialogType.GUIDE_LIGH);
            Label("Text", ligh.transform, "Lightning is locked: collect it from the daily reward to unlock it.");

            Dialog how = Dlg<Dialog>(d, DialogType.HOWTOPLAY);
            // The content is set on both HowtoPlayScroll and its ScrollRect, and vertical
            // scrolling is turned off.
            HowtoPlayScroll scroll = Add<HowtoPlayScroll>("Pages", how.transform, typeof(ScrollRect));
            scroll.content = Add<RectTransform>("Content", scroll.transform);
            scroll.GetComponent<ScrollRect>().content = scroll.content;
            scroll.GetComponent<ScrollRect>().vertical = false;
            string[] pages = { "Swipe letters to make words.", "Bonus words fill the book.", "A hint shows one letter.",
                "The dictionary reveals a word you choose.", "Lightning shows the first letter of every word.", "Shuffle turns the wheel." };
            // Page i+1 sits at x = i·delta, so Page3 is at 2·delta. Fill only creates objects, so
            // it does not change delta.
            for (int i = 0; i < pages.Length; i++) Label("Page" + (i + 1), scroll.content, pages[i]).At(i * scroll.delta, 0);
            Fill(scroll);

            // The spin dialog has no Close button. Its reward item is created and filled, and
            // Claim calls OnClickClaim.
            SpinDialog spin = Dlg<SpinDialog>(d, DialogType.SPIN, false);
            spin.spinItem = Fill(Add<SpinItem>("Reward", spin.transform, typeof(Image)));
            Btn("Claim", spin.transform, spin, "OnClickClaim");

            RateDialog rate = Dlg<RateDialog>(d, DialogType.RATE);
            rate.t1 = Go("Choose", rate.transform);
            // Stars are one-based: Star1On to Star5On are images, and the Star1 to Star5 buttons
            // call OnRate with 1 to 5.
            rate.stars = new Image[5];
            for (int i = 0; i < 5; i++)
            {
                rate.stars[i] = Add<Image>("Star" + (i + 1) + "On", rate.t1.transform);
                Btn("Star" + (i + 1), rate.t1.transform, rate, "OnRate", i + 1);
            }
            Btn("Sure", rate.t1.transform, rate, "OnClickSure");
            // t2 and t3 are the follow-up states with their own buttons, and t4 is the game object
            // of a label.
            rate.t2 = Go("Thanks", rate.transform);
            Btn("RateNow", rate.t2.transform, rate, "OnClickRateNow");
            rate.t3 = Go("Sorry", rate.transform);
            Btn("Feedback", rate.t3.transform, rate, "OnClickFeedback");
            rate.t4 = Label("Done", rate.transform, "Thank you for your feedback!").gameObject;

            ExtraWordRewardDialog reward = Dlg<ExtraWordRewardDialog>(d, DialogType.EXTRA_WORD_REWARD, false);
            // GetComponentInChildren finds the "[Collect]" label that Btn adds, since the button
            // object has no Text of its own.
            reward.coinText = Btn("Collect", reward.transform, reward, "OnClickCollect").GetComponentInChildren<Text>();
            reward.coinWithAdsText = Btn("CollectWithAds", reward.transform, reward, "OnClickCollectWithAds").GetComponentInChildren<Text>();

            // Each dialog that was built becomes a prefab only after all of its children and
            // bindings exist.
            foreach (Dialog x in d) if (x != null) StandIns.Player.MakePrefab(x.gameObject);
            return d;
        }

        /// <summary>
        /// Each dialog root has no parent and carries Image, Animator and CanvasGroup. It is stored
        /// at the enum's integer value, so a second dialog of the same type would overwrite the
        /// first.
        /// </summary>
        static T Dlg<T>(Dialog[] all, DialogType type, bool closable = true) where T : Dialog
        {
            T dialog = Add<T>(type.ToString(), null, typeof(Image), typeof(Animator), typeof(CanvasGroup));
            Label("Title", dialog.transform, type.ToString());
            if (closable) Btn("Close", dialog.transform, dialog, "Close");
            all[(int)type] = dialog;
            return dialog;
        }

        // The result dialog: its Start clip runs the rank and progress events, its Close clip pays and continues.
        static void Balance(BalanceDialog2 b, bool rankEvent)
        {
            b.nextLevel = Btn("NextLevel", b.transform, b, "OnClickNextLevel");
            b.nextChapter = Btn("NextChapter", b.transform, b, "OnClickNextChapter");
            b.nextChapterWithAds = Btn("NextChapterWithAds", b.transform, b, "OnClickNextChapterWithAds");
            // The CanvasGroup read here is the one that Dlg added.
            b.canvasGroup = b.GetComponent<CanvasGroup>();
            b.rankPlayerItemPrefeb = Prefab<RankPlayerItem>("RankPlayer");
            // The filled rank player prefab gets a Mask on its head object.
            Fill(b.rankPlayerItemPrefeb).head.gameObject.AddComponent<Mask>();
            ScoreTrack score = Add<ScoreTrack>("Score", b.transform);
            score.goldText = Add<TextMesh>("Gold", score.transform);
            score.starText = Add<TextMesh>("Stars", score.transform);
            Fill(Add<ProgressTrack>("Bank", b.transform));
            // Fill runs after the buttons and prefab are set, so it only creates the dialog's
            // remaining empty fields.
            Fill(b);
            Animator anim = b.GetComponent<Animator>();
            // Within the Start clip the events run in time order: SetRankData at 0.1 (only when
            // rankEvent is true), ShowRankAnim at 0.2, then the chapter progress event at 0.3.
            if (rankEvent) anim.AddEvent("Start", b, "SetRankData", 0.1f);
            anim.AddEvent("Start", b, "ShowRankAnim", 0.2f);
            anim.AddEvent("Start", b, "HandleOnChapterProgressAnimEvent", 0.3f);
            anim.AddEvent("Close", b, "AnimRewardCoin", 0.1f);
            anim.AddEvent("Close", b, "HandleOnClose", 0.5f);
        }

        // The promotion panel/view: its item objects hold a count text.
        static T Promotion<T>(T panel) where T : Component
        {
            // Each of the four fields is set through reflection on the panel's actual type and
            // gets a GameObject with an Image and a child Text. Fill then fills the rest.
            foreach (string m in new[] { "times", "coin", "hint", "noAds" })
            {
                GameObject go = Go(m, panel.transform, typeof(Image));
                Label("Text", go.transform, "");
                panel.GetType().GetField(m).SetValue(panel, go);
            }
            return Fill(panel);
        }

        static ThemePanel ThemeList(Transform parent)
        {
            // The "(selected)" label is kept as a transform in panel.selected.
            ThemePanel panel = Add<ThemePanel>("ThemePanel", parent);
            panel.selected = Label("Selected", panel.transform, "(selected)").transform;
            panel.items = new ThemePanelItem[Enum.GetValues(typeof(ThemeType)).Length];
            for (int i = 0; i < panel.items.Length; i++)
            {
                ThemePanelItem item = Add<ThemePanelItem>(((ThemeType)i).ToString(), panel.transform, typeof(Image), typeof(Button));
                item.theme = (ThemeType)i;
                // Each item's Button is bound to the item's own OnClick, and the item knows its
                // theme through item.theme.
                item.GetComponent<Button>().onClick.AddPersistentListener(item, "OnClick");
                Label("Label", item.transform, "[" + item.theme + "]");
                item.lockObject = Label("Locked", item.transform, "locked").gameObject;
                panel.items[i] = item;
            }
            return panel;
        }

        // Music, sound and notification switches and the Facebook sign-in button.
        static Transform Settings(Transform parent, Object fbTarget, string fbMethod)
        {
            // SettingSwitches sits on the panel object, and each switch button calls SwitchMusic,
            // SwitchSound or SwitchNotification.
            SettingPanel panel = Add<SettingPanel>("SettingPanel", parent);
            SettingSwitches sw = panel.gameObject.AddComponent<SettingSwitches>();
            foreach (string m in new[] { "Music", "Sound", "Notification" })
            {
                Button b = Btn(m, panel.transform, sw, "Switch" + m);
                // The field name is the lowercased name plus "On", so "Notification" sets
                // notificationOn to that button's "on" label object.
                typeof(SettingSwitches).GetField(m.ToLowerInvariant() + "On").SetValue(sw, Label("On", b.transform, "on").gameObject);
            }
            // The menu passes menu and "FacebookLogin" here, and the settings dialog passes the
            // FacebookController and "LoginWithFacebook".
            panel.facebookLoginButton = Btn("FacebookLogin", panel.transform, fbTarget, fbMethod);
            return panel.transform;
        }

        static RankPanel Rank(Transform parent)
        {
            RankPanel panel = Add<RankPanel>("RankPanel", parent);
            panel.container = Go("List", panel.transform).transform;
            panel.rankItemPrefeb = Prefab<RankItem>("RankItem", typeof(Image));
            // The filled item prefab's headBack gets a Mask, and both rank colours are set to
            // white.
            Fill(panel.rankItemPrefeb).headBack.gameObject.AddComponent<Mask>();
            panel.rankItemPrefeb.topRankColor = panel.rankItemPrefeb.normalRankColor = Color.white;
            return panel;
        }
    }
}
