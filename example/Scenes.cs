/*
 * Builds the whole object tree of either game in code and hands back its root. The private
 * constructor lays out the parts both games share: managers, the coin bar and the flying-coin
 * parts. It keeps root, the hidden Prefabs holder and the CurrencyManager in fields. JieLong or
 * Quiz then add their own manager, main panel, lists, stage and category data through the shared
 * builder methods. Overlays runs last, adding the panels that sit above the rest and activating
 * root. Templates go under Prefabs, whose inactive state keeps them off the screen and out of
 * Player.Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.DiffuseX;
using TeltaNix.Http;
using TeltaNix.JieLong;
using TeltaNix.Localization;
using TeltaNix.Manager;
using TeltaNix.Quiz;
using TeltaNix.Utils;
using TeltaNix.Window;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Each game's scene, built in code as the scene file would hold it, under an inactive root
    /// that is then activated at once, as a scene loads. Art and sounds are blank placeholders.
    /// </summary>
    public class Scenes
    {
        /// <summary>
        /// The date server's address: DATE_SERVER_URL, or the stand-in's loopback default.
        /// </summary>
        public static string DateServerUrl
        {
            // The variable is read on each access, so a change to the environment takes effect the
            // next time a scene is built.
            get { return Environment.GetEnvironmentVariable("DATE_SERVER_URL") ?? "http://127.0.0.1:8765/"; }
        }

        /// <summary>
        /// Assigned to currency.newbieGiftCode below; being public and const, other code can refer
        /// to the same value.
        /// </summary>
        public const string GiftCode = "NEWBIE2026";

        /// <summary>
        /// The scene root, created inactive; Overlays activates it and returns it.
        /// </summary>
        readonly GameObject root;
        /// <summary>
        /// Holder for prefab templates; its inactive state keeps every template out of the running
        /// scene.
        /// </summary>
        readonly Transform prefabs;
        /// <summary>
        /// Kept so Overlays and Quiz can hand it the shop, gift and sign-in panels they build.
        /// </summary>
        readonly CurrencyManager currency;

        Scenes()
        {
            // Root starts inactive so that everything below is wired while nothing in the tree is
            // active; Overlays activates it as its last step.
            root = Node("Scene", null, false);
            // Prefabs must be root's first child and Managers its second: JieLong and Quiz find
            // Managers with root.transform.GetChild(1), so adding any child to root before these
            // two would hand them the wrong object.
            prefabs = Node("Prefabs", root.transform, false).transform;
            Transform managers = Node("Managers", root.transform).transform;

            Add<LocalizationManager>("LocalizationManager", managers);
            Add<PlayerPrefsManager>("PlayerPrefsManager", managers);
            GameObject audio = Node("AudioPlayer", managers);
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioPlayer>().clickClip = new AudioClip("click");
            Add<BridgeManager>("BridgeManager", managers);
            Add<GameServicesManager>("GameServicesManager", managers).googlePlay = true;
            Add<WWWManager>("WWWManager", managers);
            Add<AndroidBackQuit>("AndroidBackQuit", managers);
            // Tagged MainCamera so the usual camera lookup by tag finds it; the separate
            // OffsetCamera below goes to the currency manager instead.
            Node("Main Camera", managers).AddComponent<Camera>().gameObject.tag = "MainCamera";

            currency = Add<CurrencyManager>("CurrencyManager", managers);
            currency.currencyPrefsKey = "COINS";
            currency.currencyInitial = 500;
            currency.offsetCamera = Add<Camera>("OffsetCamera", managers);
            currency.coinBurstClip = new AudioClip("coin burst");
            currency.coinRollingClip = new AudioClip("coin rolling");
            currency.coinSpendClip = new AudioClip("coin spend");
            currency.freeCoinCheckCycle = 5f;
            currency.freeCoinCollectCycle = 60f;
            // Both language variants of the date address take the same value, so either language
            // setting reaches one server.
            currency.serverDateUrlEn = currency.serverDateUrlCn = DateServerUrl;
            // The gift code and its 300-coin reward; the code is the public GiftCode constant.
            currency.newbieGiftCode = GiftCode;
            currency.newbieGiftCoin = 300;
            currency.newbieGiftFacebookUrl = "https://example.com/gift-code";
            // The three strings are given as keys, in the same upper-case form the labels pass to
            // LocalizedText: the prompt's message and its confirm and cancel labels.
            currency.promptWindow = new CustomWindow { textKey = "NOT_ENOUGH_COINS", confirmKey = "GOTO_SHOP", cancelKey = "CANCEL" };

            // The coin bar, with the icon the coins fly to.
            currency.titleBar = Node("CoinBar", root.transform);
            Button coins = Add<Button>("Coins", currency.titleBar.transform);
            // The CurrencyBarController is added inside the listener call, so the component and
            // its click hookup are made together; bar below fetches that same component back with
            // GetComponent.
            coins.onClick.AddListener(coins.gameObject.AddComponent<CurrencyBarController>().OnClicked);
            // No key is passed, so no LocalizedText overwrites this label; it shows 0 until
            // something assigns currencyText.text.
            currency.currencyText = Label("Amount", coins.transform, "0");
            currency.currencyIcon = Node("CoinIcon", currency.titleBar.transform);
            currency.currencyIcon.transform.localPosition = new Vector3(900, 1850, 0);
            CurrencyBarController bar = coins.GetComponent<CurrencyBarController>();
            bar.freeCoinObject = Flag("FreeCoin", currency.titleBar.transform, "FREE_COIN");
            bar.nextFreeObject = Node("NextFree", currency.titleBar.transform);
            bar.freeCoinCollectTimer = Label("Timer", bar.nextFreeObject.transform, string.Empty);

            currency.spawnPoint = Node("SpawnPoint", managers);
            currency.spawnPoint.transform.localPosition = new Vector3(540, 960, 0);
            currency.receiver = Node("Receiver", managers);
            currency.receiver.AddComponent<CircleCollider2D>().radius = 60;
            currency.receiver.AddComponent<CoinReceiver>().coinReceived = new AudioClip("coin received");
            // The coin template lives under the inactive Prefabs holder, so it never appears on
            // its own.
            currency.coinPrefab = Node("Coin", prefabs);
            // Kinematic, so physics forces never move the coin; only code positions it.
            currency.coinPrefab.AddComponent<Rigidbody2D>().isKinematic = true;
            currency.coinPrefab.AddComponent<CircleCollider2D>().radius = 20;
            currency.coinPrefab.AddComponent<CoinManager>().floatingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        }

        /// <summary>
        /// Shop, newbie gift, the maker's panels, the store mask and the window: built last, so
        /// they show over the screens.
        /// </summary>
        GameObject Overlays(Transform managers)
        {
            // Panel creates the shop inactive; it is stored on the currency manager, whose
            // ShowNewbieGift and CloseShop are wired to the shop's buttons below.
            GameObject shop = currency.shopPanel = Panel("Shop", root.transform, "SHOP");
            StoreManager store = Add<StoreManager>("StoreManager", managers);
            store.iapProducts = new List<IAPProduct>();
            // Each amount makes both a store product and a shop item with the same id, coins_500
            // or coins_1200; 500 is priced $0.99 and any other amount $1.99.
            foreach (int amount in new[] { 500, 1200 })
            {
                store.iapProducts.Add(new IAPProduct { productId = "coins_" + amount, price = amount == 500 ? "$0.99" : "$1.99" });
                Button item = Add<Button>("Coins" + amount, shop.transform);
                GoodsManager goods = item.gameObject.AddComponent<GoodsManager>();
                goods.productId = "coins_" + amount;
                goods.amount = amount;
                // The amount label has no key, so it keeps its literal text, for example "500
                // coins"; the price label starts empty and is only reachable through
                // goods.priceText.
                Label("Amount", item.transform, amount + " coins");
                goods.priceText = Label("Price", item.transform, string.Empty);
                item.onClick.AddListener(goods.OnPurchased);
            }
            Button("Gift", shop.transform, "GIFT", currency.ShowNewbieGift);
            Button("CloseShop", shop.transform, "CLOSE", currency.CloseShop);

            // The gift controller starts inactive; inside it the claim panel is built active, so
            // it is what shows once the controller is switched on, while both tutorials start
            // hidden.
            NewbieGiftController gift = currency.newbieGiftController = Add<NewbieGiftController>("NewbieGift", root.transform, false);
            gift.claimPanel = Panel("Claim", gift.transform, "GIFT_TITLE", true);
            gift.giftCodeInputField = Add<InputField>("GiftCode", gift.claimPanel.transform);
            Button("ClaimGift", gift.claimPanel.transform, "CLAIM", gift.OnClaimButtonClicked);
            Button("GetCode", gift.claimPanel.transform, "GET_CODE", gift.OnGetCode);
            Button("CloseGift", gift.claimPanel.transform, "CLOSE", gift.OnCloseNewbieGift);
            gift.tutorialPanelEn = Panel("TutorialEn", gift.transform, "TUTORIAL_EN");
            Button("OpenPage", gift.tutorialPanelEn.transform, "OPEN_PAGE", gift.OnGotoFacebookPage);
            Button("CloseTutorial", gift.tutorialPanelEn.transform, "CLOSE", gift.OnCloseTutorial);
            // The second tutorial holds two steps: step 1 active and step 2 inactive inside a
            // hidden parent, and its single CloseTutorial button sits on the parent, so it shows
            // on either step.
            gift.tutorialPanelCn = Node("TutorialCn", gift.transform, false);
            gift.tutorialCnStep1 = Panel("Step1", gift.tutorialPanelCn.transform, "TUTORIAL_CN_1", true);
            Button("NextStep", gift.tutorialCnStep1.transform, "NEXT_STEP", gift.OnTutorialCnNextStep);
            gift.tutorialCnStep2 = Panel("Step2", gift.tutorialPanelCn.transform, "TUTORIAL_CN_2");
            Button("PrevStep", gift.tutorialCnStep2.transform, "PREV_STEP", gift.OnTutorialCnPrevStep);
            Button("OpenPage", gift.tutorialCnStep2.transform, "OPEN_PAGE", gift.OnGotoFacebookPage);
            Button("CloseTutorial", gift.tutorialPanelCn.transform, "CLOSE", gift.OnCloseTutorial);

            DiffuseManager diffuse = Add<DiffuseManager>("DiffuseManager", managers);
            diffuse.moreGameUrl = "https://example.com/more-games";
            diffuse.panels = new GameObject[5];
            // panels is indexed by PanelType: slot i gets a panel named ((PanelType)i).ToString()
            // with key keys[i]. keys has the same five entries as the array; index 3 is null, so
            // that slot gets no panel and stays null.
            string[] keys = { "ABOUT_TEXT", "LIKE_TEXT", "RATE_TEXT", null, "INTERSTITIAL_TEXT" };
            for (int i = 0; i < keys.Length; i++)
            {
                if (keys[i] == null)
                    continue;
                GameObject panel = diffuse.panels[i] = Panel(((PanelType)i).ToString(), root.transform, keys[i]);
                // panel is declared inside the loop body, so each lambda captures its own panel
                // and each Close button hides only that one.
                Button("Close" + (PanelType)i, panel.transform, "CLOSE", () => panel.SetActive(false));
            }

            // The store mask starts hidden and hides itself again when tapped; its Text is handed
            // to the store manager.
            store.maskButton = Add<Button>("StoreMask", root.transform, false);
            store.text = Label("Text", store.maskButton.transform, string.Empty);
            store.maskButton.onClick.AddListener(() => store.maskButton.gameObject.SetActive(false));

            Transform windowManager = Add<WindowManager>("WindowManager", root.transform).transform;
            // The window's tap-to-close and confirm buttons both call Confirm, while cancel and
            // close both call Cancel; the message and button labels start empty with no key.
            CustomWindowController window = Add<CustomWindowController>("Window", windowManager);
            window.messageText = Label("Message", window.transform, string.Empty);
            window.tapButton = Add<Button>("TapToClose", window.transform).gameObject;
            window.tapButton.GetComponent<Button>().onClick.AddListener(window.Confirm);
            window.confirmButton = Add<Button>("Confirm", window.transform).gameObject;
            window.confirmButton.GetComponent<Button>().onClick.AddListener(window.Confirm);
            window.confirmButtonText = Label("Label", window.confirmButton.transform, string.Empty);
            window.cancelButton = Add<Button>("Cancel", window.transform).gameObject;
            window.cancelButton.GetComponent<Button>().onClick.AddListener(window.Cancel);
            window.cancelButtonText = Label("Label", window.cancelButton.transform, string.Empty);
            window.closeButton = Add<Button>("Close", window.transform).gameObject;
            window.closeButton.GetComponent<Button>().onClick.AddListener(window.Cancel);

            // Activating root turns on the whole tree at once, after every field above has been
            // assigned; the caller gets root back.
            root.SetActive(true);
            return root;
        }

        /// <summary>
        /// A main panel that leaves with an Animator, and its buttons.
        /// </summary>
        GameObject MainPanel(string titleKey, string logoEn, string logoCn, params (string name, string key, UnityEngine.Events.UnityAction onClick)[] buttons)
        {
            GameObject main = Node("MainPanel", root.transform);
            main.AddComponent<Animator>();
            Text title = Label("Title", main.transform, string.Empty, titleKey);
            title.gameObject.AddComponent<LocalizedFont>().textType = LocalizedFont.TextType.TITLE;
            LocalizedObject logo = main.AddComponent<LocalizedObject>();
            logo.enObject = Label("LogoEn", main.transform, logoEn).gameObject;
            // The two logo labels carry literal text with no key; LocalizedObject receives both,
            // as enObject and cnObject.
            logo.cnObject = Label("LogoCn", main.transform, logoCn).gameObject;
            // Buttons follow Title, LogoEn and LogoCn as children, in the order given; Quiz counts
            // back from the last child to find SignIn, so this order matters.
            foreach (var button in buttons)
                Button(button.name, main.transform, button.key, button.onClick);
            return main;
        }

        GameObject SettingPanel(UnityEngine.Events.UnityAction close)
        {
            // Passing true creates the settings panel active, unlike the other panels, which Panel
            // creates hidden.
            GameObject settings = Panel("Settings", root.transform, "SETTINGS_TEXT", true);
            Button("CloseSettings", settings.transform, "CLOSE", close);
            return settings;
        }

        /// <summary>
        /// Builds the category screen for a game's manager type T and a button prefab of type
        /// TButton; wire lets each game hook the prefab's click before the prefab is stored as
        /// buttonPrefab.
        /// </summary>
        T Categories<T, TButton>(Action<TButton> wire) where T : CategoryManager where TButton : CategoryButton
        {
            T categories = Add<T>("CategoryPanel", root.transform);
            Label("Title", categories.transform, string.Empty, "CHOOSE_CATEGORY");
            categories.content = Node("Categories", categories.transform).transform;
            Button("Back", categories.transform, "BACK", categories.OnLeave);
            Button prefab = Add<Button>("CategoryButton", prefabs);
            TButton button = prefab.gameObject.AddComponent<TButton>();
            button.text = Label("Name", prefab.transform, string.Empty);
            wire(button);
            categories.buttonPrefab = prefab.gameObject;
            return categories;
        }

        /// <summary>
        /// A paged list whose pages are slidePrefab, one screen width apart.
        /// </summary>
        T Slider<T>(string name, string titleKey, GameObject slidePrefab) where T : SliderManager
        {
            T slider = Add<T>(name, root.transform);
            // slideWidth equals the screen width, the same width Player.OnScreen halves: a page
            // one slideWidth from the centre fails |x| < width / 2 and drops out of Show.
            slider.slideWidth = Screen.width;
            Label("Title", slider.transform, string.Empty, titleKey);
            slider.content = Node("Content", slider.transform);
            GameObject ui = Node("UI", slider.transform);
            ui.AddComponent<CanvasGroup>();
            slider.uiFader = ui.AddComponent<Fader>();
            slider.progressText = Label("Page", ui.transform, string.Empty);
            slider.prevIndicator = Flag("PrevPage", ui.transform, "PREV_PAGE");
            slider.nextIndicator = Flag("NextPage", ui.transform, "NEXT_PAGE");
            // Flag makes both indicators active; they are switched off here so neither shows at
            // first.
            slider.prevIndicator.SetActive(false);
            slider.nextIndicator.SetActive(false);
            slider.slideClip = new AudioClip("slide");
            slider.slidePrefab = slidePrefab;
            Button("Back", slider.transform, "BACK", slider.OnLeaveSlider);
            return slider;
        }

        /// <summary>
        /// A list button prefab with its flags; a scene sets the fields that Awake does not.
        /// </summary>
        T ListButtonPrefab<T>(string name) where T : ListButton
        {
            Button prefab = Add<Button>(name, prefabs);
            T button = prefab.gameObject.AddComponent<T>();
            button.text = Label("Name", prefab.transform, string.Empty);
            button.doneFlag = Flag("DoneFlag", prefab.transform, "DONE");
            button.doingFlag = Flag("DoingFlag", prefab.transform, "DOING");
            button.lockFlag = Flag("LockFlag", prefab.transform, "LOCKED");
            button.purchaseFlag = Flag("PurchaseFlag", prefab.transform, "PURCHASE_FLAG");
            prefab.onClick.AddListener(button.OnClicked);
            return button;
        }

        /// <summary>
        /// The stage screen: target, game, pause, winning and losing panels.
        /// </summary>
        T Stage<T, TGame, TWinning>(bool showTargetPanel) where T : StageManager where TGame : GameManager where TWinning : WinningManager
        {
            T stage = Add<T>("Stage", root.transform);
            // JieLong passes true and Quiz false; the target panel itself is always built,
            // inactive, with its Go button.
            stage.showTargetPanel = showTargetPanel;
            stage.targetPanel = Panel("Target", stage.transform, "TARGET_TEXT");
            Button("Go", stage.targetPanel.transform, "GO", stage.OnTargetConfirmed);

            // Added as TGame but stored in the base-typed field, so each game casts it back to its
            // own type to fill the fields only that type has.
            stage.gameManager = Add<TGame>("Game", stage.transform);
            Button("Pause", stage.gameManager.transform, "PAUSE", stage.OnStagePaused);

            stage.pausePanel = Panel("PausePanel", stage.transform, "PAUSED");
            Button("Resume", stage.pausePanel.transform, "RESUME", stage.OnStageResumed);
            Button("LeaveStage", stage.pausePanel.transform, "LEAVE", () => stage.OnLeaveStage());

            TWinning winning = Add<TWinning>("Winning", stage.transform);
            stage.winningManager = winning;
            winning.leavingAnimate = true;
            winning.winningClip = new AudioClip("winning");
            winning.particle = winning.gameObject.AddComponent<ParticleSystem>();
            Label("Title", winning.transform, string.Empty, "YOU_WIN");
            winning.award = Node("Award", winning.transform);
            winning.awardAmoutText = Label("AwardAmount", winning.award.transform, string.Empty);
            winning.rewardedVideoButton = Button("Double", winning.transform, "DOUBLE", stage.OnDoubleReward).gameObject;
            // The description button gets no listener here; JieLong and Quiz each add
            // ShowDescription afterwards.
            Button description = Button("Description", winning.transform, "DESCRIPTION", null);
            winning.descriptionButton = description.gameObject;
            winning.descriptionPriceText = Label("Price", description.transform, string.Empty);
            Button("Next", winning.transform, "NEXT", stage.OnNextStage);
            Button("LeaveStage", winning.transform, "LEAVE", () => stage.OnLeaveStage());
            // The panel's children are, in order, Text from Panel, DescriptionTitle,
            // DescriptionText and CloseDescription; JieLong relies on index 1 being
            // DescriptionTitle.
            GameObject panel = Panel("DescriptionPanel", winning.transform, "DESCRIPTION");
            Label("DescriptionTitle", panel.transform, string.Empty);
            winning.descriptionText = Label("DescriptionText", panel.transform, string.Empty);
            Button("CloseDescription", panel.transform, "CLOSE", winning.HideDescription);
            // Each bound name gets an action on the description panel: ShowDescription shows it,
            // while HideDescription and Leave both hide it.
            Animator animator = winning.gameObject.AddComponent<Animator>();
            animator.Bind("ShowDescription", () => panel.SetActive(true));
            animator.Bind("HideDescription", () => panel.SetActive(false));
            animator.Bind("Leave", () => panel.SetActive(false));

            stage.losingPanel = Panel("Losing", stage.transform, "YOU_LOSE");
            Button("Retry", stage.losingPanel.transform, "RETRY", stage.OnRetryStage);
            Button("LeaveStage", stage.losingPanel.transform, "LEAVE", () => stage.OnLeaveStage());
            return stage;
        }

        /// <summary>
        /// The idiom-chain game, started by JieLongManager.
        /// </summary>
        public static GameObject JieLong()
        {
            Scenes scene = new Scenes();
            // Index 1 is Managers, since the constructor makes Prefabs first.
            Transform managers = scene.root.transform.GetChild(1);
            JieLongManager game = Add<JieLongManager>("JieLongManager", managers);
            Add<JLNoteBook>("JLNoteBook", managers).prefKey = "NOTEBOOK";

            game.mainPanel = scene.MainPanel("TITLE", "Chain the idioms", "一条龙接到底",
                ("Start", "START", game.OnStartGame), ("NoteBook", "NOTEBOOK", game.OnOpenNoteBook),
                ("Settings", "SETTINGS", game.OnShowSetting), ("Leaderboard", "LEADERBOARD", game.OnShowLeaderboard),
                ("MoreGames", "MORE_GAMES", game.OnShowMoreGame), ("LikeUs", "LIKE_US", game.OnShowLikeUs),
                ("AboutUs", "ABOUT_US", game.OnShowAboutUs));
            game.settingPanel = scene.SettingPanel(game.OnLeaveSetting);
            // Each category button's click calls its own OnSelected.
            game.categoryManager = scene.Categories<JLCategoryManager, JLCategoryButton>(b => b.GetComponent<Button>().onClick.AddListener(b.OnSelected));

            game.sliderManager = scene.Slider<JLSliderManager>("StageList", "STAGES", Node("Slide", scene.prefabs).AddComponent<Slide>().gameObject);
            JLStageButton stageButton = scene.ListButtonPrefab<JLStageButton>("StageButton");
            // JieLong stage buttons carry an extra Progress label on top of the shared flags.
            stageButton.progressText = Label("Progress", stageButton.transform, string.Empty);

            JLStageManager stage = scene.Stage<JLStageManager, JLGameManager, JLWinningManager>(true);
            game.stageManager = stage;
            // The cast holds because Stage added a JLGameManager as Game.
            JLGameManager jl = (JLGameManager)stage.gameManager;
            jl.questionText = Label("Question", jl.transform, string.Empty);
            jl.explain = Node("Explain", jl.transform);
            jl.explainText = Label("ExplainText", jl.explain.transform, string.Empty);
            jl.answerWordResults = Node("Slots", jl.transform).transform;
            jl.buttonAnimator = jl.answerWordResults.gameObject.AddComponent<Animator>();
            jl.answerWordOptions = Node("Tiles", jl.transform).transform;
            jl.rightAudio = new AudioClip("right");
            jl.wrongAudio = new AudioClip("wrong");
            Button("Hint", jl.transform, "HINT", jl.OnHintClicked);
            // Slot and tile templates put a Text on the button object itself; the slot also has a
            // FillMark child showing ▼.
            Button slot = Add<Button>("Slot", scene.prefabs);
            slot.gameObject.AddComponent<Text>();
            WordResultController result = slot.gameObject.AddComponent<WordResultController>();
            result.fillMark = Label("FillMark", slot.transform, "▼").gameObject;
            slot.onClick.AddListener(result.OnClicked);
            jl.wordResultPrefab = slot.gameObject;
            Button tile = Add<Button>("Tile", scene.prefabs);
            tile.gameObject.AddComponent<Text>();
            tile.onClick.AddListener(tile.gameObject.AddComponent<WordOptionController>().OnClicked);
            jl.wordOptionPrefab = tile.gameObject;
            JLWinningManager winning = (JLWinningManager)stage.winningManager;
            // The description panel's child 1 is DescriptionTitle, so its Text becomes
            // descriptionTitle; the Quiz scene leaves that label unassigned.
            winning.descriptionTitle = winning.descriptionText.transform.parent.GetChild(1).GetComponent<Text>();
            winning.descriptionButton.GetComponent<Button>().onClick.AddListener(winning.ShowDescription);

            JLNoteBookManager noteBook = scene.Slider<JLNoteBookManager>("NoteBook", "NOTEBOOK", Node("NoteSlide", scene.prefabs).AddComponent<JLNoteBookSlide>().gameObject);
            game.noteBookManager = noteBook;
            // The note view starts hidden inside the notebook and has its own close button.
            noteBook.noteObject = Node("Note", noteBook.transform, false);
            noteBook.title = Label("NoteTitle", noteBook.noteObject.transform, string.Empty);
            noteBook.description = Label("NoteText", noteBook.noteObject.transform, string.Empty);
            Button("CloseNote", noteBook.noteObject.transform, "CLOSE", noteBook.OnLeaveNote);
            Button note = Add<Button>("NoteButton", scene.prefabs);
            Label("Name", note.transform, string.Empty);
            note.onClick.AddListener(note.gameObject.AddComponent<JLNoteBookButton>().OnClicked);
            noteBook.noteBookButtonPrefab = note.gameObject;

            JLCategoryLibrary library = Add<JLCategoryLibrary>("JLCategoryLibrary", managers);
            library.purchaseWindow = new CustomWindow { textKey = "PURCHASE_STAGE", confirmKey = "BUY", cancelKey = "CANCEL" };
            // Two categories: the first has six stages, a purchase price of 100 and purchaseStages
            // {2}; the second has two stages and no purchase settings. Both show four per page and
            // cost 5 for a description.
            library.categories = new[]
            {
                new JLCategory { name = "Idiom chains", prefKey = "JL_CATEGORY_0", itemCount = 6, itemPerPage = 4, configFile = "jielong_0.json", stageAward = 10, descriptionPrice = 5, purchasePrice = 100, purchaseStages = new[] { 2 } },
                new JLCategory { name = "Long chains", prefKey = "JL_CATEGORY_1", itemCount = 2, itemPerPage = 4, configFile = "jielong_1.json", stageAward = 20, descriptionPrice = 5 },
            };
            // Both categories share the one JLStageButton template, assigned after the array is
            // built.
            foreach (JLCategory category in library.categories)
                category.listButtonPrefab = stageButton.gameObject;

            return scene.Overlays(managers);
        }

        /// <summary>
        /// The plain quiz game, started by FlowManager, with the daily sign-in.
        /// </summary>
        public static GameObject Quiz()
        {
            Scenes scene = new Scenes();
            Transform managers = scene.root.transform.GetChild(1);
            FlowManager flow = Add<FlowManager>("FlowManager", managers);

            flow.mainPanel = scene.MainPanel("QUIZ_TITLE", "Test what you know", "考考你",
                ("Start", "START", flow.OnStartGame), ("Settings", "SETTINGS", flow.OnShowSetting),
                ("SignIn", "SIGN_IN", flow.OnShowLeaderboard), ("MoreGames", "MORE_GAMES", flow.OnShowMoreGame),
                ("LikeUs", "LIKE_US", flow.OnShowLikeUs), ("AboutUs", "ABOUT_US", flow.OnShowAboutUs));
            // Counting back 4 from the end finds SignIn: the main panel's children are Title,
            // LogoEn, LogoCn and six buttons, so childCount is 9 and GetChild(5) is the sixth
            // child, SignIn.
            Transform signIn = flow.mainPanel.transform.GetChild(flow.mainPanel.transform.childCount - 4);
            // The (!) mark is a child of the SignIn button and is handed to its Notifier as flag.
            signIn.gameObject.AddComponent<Notifier>().flag = Label("Mark", signIn, "(!)").gameObject;
            flow.settingPanel = scene.SettingPanel(flow.OnLeaveSetting);
            flow.categoryManager = scene.Categories<CategoryManager, CategoryButton>(b => b.GetComponent<Button>().onClick.AddListener(b.OnSelected));
            flow.sliderManager = scene.Slider<SliderManager>("LevelList", "LEVELS", Node("Slide", scene.prefabs).AddComponent<Slide>().gameObject);
            ListButton levelButton = scene.ListButtonPrefab<ListButton>("LevelButton");

            StageManager stage = scene.Stage<StageManager, QuizManager, WinningManager>(false);
            flow.stageManager = stage;
            QuizManager quiz = (QuizManager)stage.gameManager;
            quiz.questionText = Label("Question", quiz.transform, string.Empty);
            // Four choices, each a button with a Text on itself and two Image children labelled ✔
            // and ✘, stored in order as choiceControllers.
            quiz.choiceControllers = new ChoiceController[4];
            for (int i = 0; i < 4; i++)
            {
                Button choice = Add<Button>("Choice" + (i + 1), quiz.transform);
                choice.gameObject.AddComponent<Text>();
                ChoiceController controller = quiz.choiceControllers[i] = choice.gameObject.AddComponent<ChoiceController>();
                controller.rightIcon = Add<Image>("RightIcon", choice.transform);
                Label("Label", controller.rightIcon.transform, "✔");
                controller.wrongIcon = Add<Image>("WrongIcon", choice.transform);
                Label("Label", controller.wrongIcon.transform, "✘");
                choice.onClick.AddListener(controller.OnClicked);
            }
            stage.winningManager.descriptionButton.GetComponent<Button>().onClick.AddListener(stage.winningManager.ShowDescription);

            CategoryLibrary library = Add<CategoryLibrary>("CategoryLibrary", managers);
            // One category of five levels; unlike JieLong, it sets listButtonPrefab inside the
            // initializer.
            library.categories = new[]
            {
                new Category { name = "General knowledge", prefKey = "QUIZ_CATEGORY_0", itemCount = 5, itemPerPage = 4, listButtonPrefab = levelButton.gameObject, configFile = "quiz_0.json", stageAward = 20, descriptionPrice = 5 },
            };

            // The sign-in panel starts hidden and is handed to the currency manager.
            SigninPanelController signin = scene.currency.signinPanel = Add<SigninPanelController>("Signin", scene.root.transform, false);
            Label("Title", signin.transform, string.Empty, "DAILY_SIGNIN");
            // One controller per award: seven days, from 10 on day 1 to 100 on day 7; the array's
            // length sets how many days are built.
            int[] awards = { 10, 20, 30, 40, 50, 60, 100 };
            signin.dailyControllers = new SigninDailyController[awards.Length];
            for (int i = 0; i < awards.Length; i++)
            {
                SigninDailyController day = signin.dailyControllers[i] = Add<SigninDailyController>("Day" + (i + 1), signin.transform);
                day.award = awards[i];
                day.dayText = Label("Day", day.transform, string.Empty);
                day.awardText = Label("Award", day.transform, string.Empty);
                // Each day gets three flags, CLAIMED, OPEN and LOCKED, all created active.
                day.claimedFlag = Flag("Claimed", day.transform, "CLAIMED");
                day.activeFlag = Flag("Active", day.transform, "OPEN");
                day.deactiveFlag = Flag("Deactive", day.transform, "LOCKED");
            }
            // The claim button is kept on the controller; the close button just calls OnClose.
            signin.claimButton = Button("Claim", signin.transform, "CLAIM", signin.OnClaimClicked);
            Button("CloseSignin", signin.transform, "CLOSE", signin.OnClose);

            return scene.Overlays(managers);
        }
    }
}
