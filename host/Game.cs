// Scene 1 (game): MainController and everything it and its parts reference.
using System;
using UnityEngine;
using UnityEngine.UI;
using WordCross.Controller;
using WordCross.Model;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        // Guide levels (one-based): where each button and guide first shows.
        public static readonly GuideConfig GuideLevels = new GuideConfig
        { adMissionLevel = 6, hintMissionLevel = 2, stirMissionLevel = 3, specMissionLevel = 4, lighMissionLevel = 5 };

        static void Game()
        {
            // The persistent objects are built by whichever scene is built first after a Reset,
            // because both Home and Game make this check; the other scene then reuses them.
            if (persist == null) Persistent();
            MainCamera();
            // MainController lives on the canvas root object itself, and every later part is
            // parented under either that canvas or its Main container.
            Transform canvas = Canvas("Game");
            MainController mc = canvas.gameObject.AddComponent<MainController>();
            mc.canvas = canvas;
            mc.mainContainer = Add<RectTransform>("Main", canvas);
            Transform main = mc.mainContainer;
            // Positions are local to the 720x1280 canvas, whose half height is 640, so y 560 puts
            // the top bar near the upper edge.
            mc.top = Go("Top", main).At(0, 560);
            mc.title = Label("Title", mc.top, "");
            mc.currency = Currency(mc.top);
            mc.currency.At(250, 0);
            // The currency view gets a RewardButton, and Fill then creates whatever fields of it
            // are still empty.
            mc.currency.gameObject.AddComponent<RewardButton>();
            Fill(mc.currency.GetComponent<RewardButton>());
            mc.menuButton = Btn("Menu", mc.top, mc, "ShowMenu");
            mc.menuButton.At(-300, 0);
            Fill(mc.menuButton.gameObject.AddComponent<RewardButton>());

            // The region's size of 102 matches the 102x102 Cell prefab that each theme builds, and
            // the region itself is 640x440.
            mc.wordRegionLayer = Go("Board", main).At(0, 250);
            mc.rWordRegion = Add<WordRegion>("WordRegion", mc.wordRegionLayer);
            ((RectTransform)mc.rWordRegion.transform).sizeDelta = new Vector2(640, 440);
            mc.rWordRegion.size = 102;
            // The Guide and Highlight objects are siblings of the region under the Board layer,
            // not children of the region.
            mc.rWordRegion.temp1 = Go("Guide", mc.wordRegionLayer).transform;
            mc.rWordRegion.temp2 = Go("Highlight", mc.wordRegionLayer).transform;
            mc.rWordRegion.starbufSprite = Add<StarbufAnimScript>("Stars", mc.wordRegionLayer);
            // Image and Animator are added before StarbufItem; sub2 starts inactive and stays
            // referenced.
            StarbufItem star = Prefab<StarbufItem>("Star", typeof(Image), typeof(Animator));
            star.sub1 = Add<Image>("sub1", star.transform);
            star.sub2 = Add<Image>("sub2", star.transform).Off();
            Label("Text", star.transform, "*");
            mc.rWordRegion.starbufSprite.starbufPrefeb = star;

            // buttom and bottom are separate fields: buttom is the control area at y -330, and
            // bottom is a banner space at the origin of Main.
            mc.buttom = Go("Buttom", main).At(0, -330);
            mc.bottom = Add<RectTransform>("BannerSpace", main);
            // PanWheel parents the wheel under mc.buttom, so this call has to come after buttom is
            // set.
            mc.rPan = PanWheel(mc);
            mc.textPreview = Add<TextPreview>("Preview", main, typeof(Image));
            mc.textPreview.At(0, 30);
            mc.textPreview.size = 60;
            mc.textPreview.prefebText = Prefab<Text>("PreviewLetter");

            // The button calls mc.ShowExtraDialog. The waypoint is placed under buttom rather than
            // under the button, at (-200, 350).
            ExtraWordsButton extra = Btn("Extra", mc.buttom, mc, "ShowExtraDialog").gameObject.AddComponent<ExtraWordsButton>();
            extra.At(-300, 230);
            extra.extraText = Label("Count", extra.transform, "");
            extra.extraWordWaypoint = Go("Waypoint", mc.buttom).At(-200, 350);
            // Fill only creates fields that are still empty, so it runs after extraText and
            // extraWordWaypoint are set and leaves them as they are.
            Fill(extra);
            mc.extraWordButton = extra;
            mc.extraText = extra.extraText;
            // This is set before Fill(mc.textPreview), so the preview keeps the extra button as
            // its target and Fill does not replace it.
            mc.textPreview.hiddenWordsTransform = extra.transform;
            Fill(mc.textPreview);

            // With no method given, Item binds the button to a method named after it, so Hint
            // calls mc.Hint; Dict and Lightning pass ShowDict and Ligh.
            mc.hintButton = Item("Hint", mc, mc.buttom, 300, 100);
            mc.specButton = Item("Dict", mc, mc.buttom, 300, -100, "ShowDict");
            mc.lighButton = Item("Lightning", mc, mc.buttom, -300, -100, "Ligh");
            // The video button is a plain Btn without the BaseMainButton face, and it is stored as
            // a GameObject.
            mc.adButton = Btn("Video", mc.buttom, mc, "VideoWithReward").At(-300, 100).gameObject;

            // DictLayer reads mc.rWordRegion and mc.specButton, so it must come after both of them
            // are built.
            mc.dict = DictLayer(mc, main);
            // The menu and guide layers are added after Main as later siblings of the canvas, so
            // they are drawn over the board.
            mc.menuContainer = Add<RectTransform>("MenuLayer", canvas);
            mc.menuController = Menu(mc, mc.menuContainer);

            mc.guideContainer = Add<RectTransform>("GuideLayer", canvas);
            GuideController guide = Add<GuideController>("Guide", mc.guideContainer);
            // The HINT and DICT guide items take their levels from the same GuideLevels as the
            // config, so a guide and its button first show on the same level.
            guide.config = GuideLevels;
            guide.items = new[] {
                new GuideItem { type = GuideType.PLAY, level = 1, text = "Swipe the letters to make the marked word." },
                new GuideItem { type = GuideType.EXTRA_WORD, level = 1, text = "A bonus word! Collect enough of them for coins." },
                new GuideItem { type = GuideType.HINT, level = GuideLevels.hintMissionLevel, text = "Stuck? The hint button shows a letter." },
                new GuideItem { type = GuideType.DICT, level = GuideLevels.specMissionLevel, text = "Choose a word to reveal with the dictionary." },
                new GuideItem { type = GuideType.NO_AD_REMIND, level = 13, text = "Tired of ads? Remove them in the shop." },
            };
            // The guide text panel is itself a button bound to guide.Close, and it starts hidden.
            guide.panel = Btn("GuideText", guide.transform, guide, "Close").gameObject;
            guide.panel.SetActive(false);
            guide.text = Label("text", guide.panel.transform, "");
            guide.finger = Add<Image>("Finger", guide.transform).Off().transform;
            mc.guideController = guide;

            Transform fx = Go("Effects", canvas).transform;
            RewardAnimController rewards = Add<RewardAnimController>("Rewards", fx);
            rewards.coinPrefeb = Prefab("Coin", typeof(Image));
            EncourageController encourage = Add<EncourageController>("Encourage", fx);
            encourage.text = Label("text", encourage.transform, "").Off();
            encourage.words = new[] { "Good!", "Great!", "Excellent!", "Amazing!", "Unbelievable!" };
            StarbufController starbufs = Add<StarbufController>("Starbufs", fx);
            // There is one view per RewardType value, stored at the enum's integer value. Index i
            // is cast back to the enum to build the name, for example "Starbuf" followed by the
            // value's name.
            starbufs.starbufs = new StarbufView[Enum.GetValues(typeof(RewardType)).Length];
            for (int i = 0; i < starbufs.starbufs.Length; i++)
            {
                // COIN and COIN_AD share StarbufCoinView with a coin text. Their OK button is
                // bound to OnClose first and then to Close; the other views bind OK to Close only.
                bool coin = i == (int)RewardType.COIN || i == (int)RewardType.COIN_AD;
                StarbufView v = coin ? Prefab<StarbufCoinView>("StarbufCoin") : Prefab<StarbufView>("Starbuf" + (RewardType)i);
                v.gameObject.AddComponent<Animator>();
                if (coin) ((StarbufCoinView)v).coinText = Label("Coins", v.transform, "");
                Button ok = Btn("OK", v.transform, v, coin ? "OnClose" : "Close");
                if (coin) ok.onClick.AddPersistentListener(v, "Close");
                starbufs.starbufs[i] = v;
            }
            // The bank effect starts inactive. Its Image is added and wired before Fill, and a
            // frameTime of 0.05 seconds gives 20 frames a second.
            mc.bankEffectSprite = Add<BankEffectSpriteAnimScript>("BankEffect", fx).Off();
            mc.bankEffectSprite.image = mc.bankEffectSprite.gameObject.AddComponent<Image>();
            mc.bankEffectSprite.frameTime = 0.05f;
            Fill(mc.bankEffectSprite);
            mc.animMask = Add<Image>("AnimMask", fx).Off();
            mc.lPosition = Go("LPosition", fx).transform;
            mc.temp = Add<RectTransform>("Temp", fx);
            // There is one skin prefab per ThemeType, named "Skin" plus the theme name and stored
            // at the enum's integer value.
            mc.skinPrefebs = new GameObject[Enum.GetValues(typeof(WordCross.Theme.ThemeType)).Length];
            for (int i = 0; i < mc.skinPrefebs.Length; i++) mc.skinPrefebs[i] = Prefab("Skin" + (WordCross.Theme.ThemeType)i, typeof(Image));
            mc.bankPrefeb = Prefab("Bank", typeof(Image));
        }

        // Hint, dictionary and lightning: face (count, price, half-price time, lock), reward fly target, idle shake.
        static BaseMainButton Item(string name, MainController mc, Transform parent, float x, float y, string method = null)
        {
            // When method is null the button's own name is used, for example "Hint" calls mc.Hint.
            Button b = Btn(name, parent, mc, method ?? name);
            b.At(x, y);
            BaseMainButton face = b.gameObject.AddComponent<BaseMainButton>();
            face.countText = Label("Free", b.transform, "");
            face.priceText = Label("Price", b.transform, "");
            face.halfObject = Go("Half", b.transform);
            face.halfTimeText = Label("HalfTime", face.halfObject.transform, "");
            // The lock is a label reading "locked", kept as its game object.
            face.lockObject = Label("Locked", b.transform, "locked").gameObject;
            Fill(b.gameObject.AddComponent<RewardButton>());
            return face;
        }

        static Pan PanWheel(MainController mc)
        {
            Pan pan = Add<Pan>("Pan", mc.buttom, typeof(CircleCollider2D));
            pan.GetComponent<CircleCollider2D>().radius = 250;
            pan.mask = Go("PanMask", pan.transform, typeof(Image));
            pan.rCenterPoint = Go("Hub", pan.transform, typeof(CircleCollider2D), typeof(CanvasGroup)).transform;
            pan.rCenterPoint.GetComponent<CircleCollider2D>().radius = 70;
            // StirButton is looked up by its full name in Pan's assembly and added by Type rather
            // than through the generic AddComponent.
            Type stirType = typeof(Pan).Assembly.GetType("WordCross.Controller.StirButton");
            // The Shuffle button gets no listener here. The same object is shared as pan.stir and
            // mc.stirButton.
            Button stir = Btn("Shuffle", pan.transform, null, null);
            stir.gameObject.AddComponent(stirType);
            stir.gameObject.AddComponent<CanvasGroup>();
            pan.stir = mc.stirButton = stir.gameObject;
            pan.stir1 = Add<Image>("stir1", stir.transform);
            pan.stir2 = Add<Image>("stir2", stir.transform);
            pan.rLineDrawer = Add<LineDrawer>("Line", pan.transform, typeof(LineRenderer));
            return pan;
        }

        static Dict DictLayer(MainController mc, Transform parent)
        {
            // The dictionary layer reaches the board through mc.rWordRegion and the Dict button
            // through mc.specButton.
            Dict dict = Add<Dict>("Dict", parent);
            dict.wordRegion = mc.rWordRegion;
            dict.dictButton = mc.specButton.transform;
            // The background is a full button that calls TapToContinue and starts hidden. Confirm
            // and Cancel are its children, so they hide with it.
            dict.background = Btn("DictLayer", dict.transform, dict, "TapToContinue").gameObject;
            dict.background.SetActive(false);
            dict.confirmButton = Btn("Confirm", dict.background.transform, dict, "ConfirmWordWithDict");
            dict.cancelsButton = Btn("Cancel", dict.background.transform, dict, "CancelOperate");
            dict.description = Label("Description", dict.background.transform, "");
            dict.temp = Go("DictTop", dict.transform).transform;
            return dict;
        }

        // The side menu slides in from the left (x -750 is off screen); one MenuButton per MenuType.
        static MenuController Menu(MainController mc, RectTransform layer)
        {
            layer.localPosition = new Vector3(-750, 0);
            MenuController menu = Add<MenuController>("Menu", layer);
            // The CloseMenu mask is built with a null target, so it gets no persistent listener
            // here.
            menu.mask = Btn("CloseMenu", menu.transform, null, null).gameObject;

            // The settings login button calls menu.FacebookLogin. The seven entries below call mc,
            // and each button's name is derived from its method name: "ShowHowtoPlayDialog"
            // becomes "HowtoPlay", "BackToHomeScene" becomes "Home", and "RateGame" stays as it
            // is.
            Transform setting = Settings(menu.transform, menu, "FacebookLogin");
            foreach (string m in new[] { "BackToHomeScene", "ShowHowtoPlayDialog", "RateGame", "ContactUs", "AskFriends", "ShowThemeDialog", "ShowBankDialog" })
                Btn(m.Replace("Show", "").Replace("Dialog", "").Replace("BackToHomeScene", "Home"), setting, mc, m);
            Btn("FacebookInvite", setting, menu, "FacebookInvite");
            Btn("FacebookShare", setting, menu, "FacebookShare");
            // The SettingPanel component is read back from the transform that Settings returns.
            menu.settingPanel = setting.GetComponent<SettingPanel>();
            menu.rankPanel = Rank(menu.transform);
            menu.themePanel = ThemeList(menu.transform);

            DailyRewardPanel daily = Add<DailyRewardPanel>("DailyPanel", menu.transform);
            ScrollRect scroll = Add<ScrollRect>("Scroll", daily.transform);
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(500, 700);
            // The same RectTransform is both the ScrollRect content and the daily panel's
            // container, and Column lays out its children.
            daily.container = scroll.content = Add<RectTransform>("Days", scroll.transform, typeof(Column));
            // There are three day prefabs: later and claimed show a status label in place of
            // Claim, and today keeps its Claim button.
            daily.dailyRewardItemPrefeb1 = Day("DayLater", "later");
            daily.dailyRewardItemPrefeb2 = Day("DayToday", null);
            daily.dailyRewardItemPrefeb3 = Day("DayClaimed", "claimed");
            Fill(daily);
            menu.dailyRewardPanel = daily;

            menu.facebookLoginPanel = Add<FacebookLoginPanel>("FacebookLoginPanel", menu.transform);
            Label("Text", menu.facebookLoginPanel.transform, "Sign in with Facebook to see your friends.");
            Btn("Login", menu.facebookLoginPanel.transform, menu, "FacebookLogin");

            // clicks and panels line up by index with MenuType: button i is named (MenuType)i, so
            // both arrays must follow the enum's order.
            string[] clicks = { "ClickSettingPanel", "ClickRankPanel", "ClickThemePanel", "ClickDailyRewardPanel" };
            Transform[] panels = { menu.settingPanel.transform, menu.rankPanel.transform, menu.themePanel.transform, daily.transform };
            menu.buttons = new MenuButton[clicks.Length];
            for (int i = 0; i < clicks.Length; i++)
            {
                Button b = Btn(((MenuType)i).ToString(), menu.transform, menu, clicks[i]);
                // Menu buttons start at zero scale.
                b.transform.localScale = Vector3.zero;
                MenuButton mb = b.gameObject.AddComponent<MenuButton>();
                mb.relatePanel = panels[i];
                mb.selectBk = new Sprite { name = "selected" };
                mb.normalBk = new Sprite { name = "normal" };
                menu.buttons[i] = mb;
                // Every panel starts hidden, and the login panel is hidden after the loop.
                panels[i].gameObject.SetActive(false);
            }
            menu.facebookLoginPanel.gameObject.SetActive(false);
            return menu;
        }

        static DailyRewardItem Day(string name, string status)
        {
            DailyRewardItem day = Prefab<DailyRewardItem>(name);
            day.dayText = Label("Day", day.transform, "");
            day.draw = Btn("Claim", day.transform, null, null);
            if (status != null) { day.draw.gameObject.SetActive(false); Label("Status", day.transform, status); }
            // Fill runs after dayText and draw are set, so it only creates the remaining empty
            // fields.
            return Fill(day);
        }
    }

    // Unity's vertical layout group: the children stand in a column, one 140-unit row apart from the top of a 700-unit view.
    public class Column : MonoBehaviour
    {
        /// <summary>
        /// Children are placed at y = 280 - 140·i, so child 0 is at 280, child 2 at 0 and child 5
        /// at -420. x is forced to 0, and because this runs every frame, children added later are
        /// placed too.
        /// </summary>
        void Update() { for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).localPosition = new Vector3(0, 280 - 140 * i); }
    }
}
