// Scene 1, one slot game: the game's root (SlotRoot<Game> ContextView) and, under it, _GameCore and one object for each view
// the game's context mediates, with the children and inspector values the views read.
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts._Models;
using Assets.Scripts._Views.UIs.Buttons;
using Assets.Scripts._Views.UIs.Core;
using Assets.Scripts._Views.UIs.Dialogs;
using Assets.Scripts._Views.UIs.Labels;
using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.Mechanics;
using Assets.Scripts.Mechanics.Animations;
using Assets.Slot_Assets.Scripts._Views.UIs.Core;
using Assets.Slot_Assets.Scripts.Mechanics;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Load accepts a game from a scene name only if it appears in this list. Every entry
        /// except Base and Test must name a GameIds field. BuildScene1 also looks up a SlotRoot
        /// type from each name.
        /// </summary>
        public static readonly string[] Games = { "Alpinist", "FruitsAndStars", "HotStars", "MagicJocker", "NevadaHot", "Poker", "Pyramid", "RegularGame", "RingsMagic", "RollinDices", "Tripple7Hot", "WildWest", "Base", "Test" };
        /// <summary>
        /// Symbols is the number of symbol graphic sets and HelpRows the number of pay labels.
        /// GambleSteps is the top index of the red/black win ladder, which therefore has six steps,
        /// 0 to 5.
        /// </summary>
        const int Symbols = 14, HelpRows = 8, GambleSteps = 5;
        /// <summary>
        /// These are the heights of the two help screens. The camera receives both, and Help places
        /// its pay labels at them.
        /// </summary>
        const float FirstHelp = 10f, SecondHelp = 20f;

        // The game id (Enums.GameIds; Base and Test play as RegularGame) and the paylines each scene is set up with.
        public static int GameId(string game)
        {
            // The static field is found by reflection. An unknown name makes GetField return null,
            // and GetValue then throws. Example: "Test" reads GameIds.RegularGame.
            var field = typeof(GameIds).GetField(game == "Base" || game == "Test" ? "RegularGame" : game);
            return (int)field.GetValue(null);
        }

        /// <summary>
        /// Examples: Poker gets 1 line and every three-reel game gets 5. The reel check comes
        /// before the name check, so Alpinist or WildWest reach 20 only when they are not
        /// three-reel. All others get 10.
        /// </summary>
        public static int Lines(string game)
        {
            if (game == "Poker") return 1;
            if (Reels(game) == 3) return 5;
            return game == "Alpinist" || game == "WildWest" ? 20 : 10;
        }

        // As wide as the game's no-win matrix (MatrixModel), which fills the reels at start.
        public static int Reels(string game)
        {
            // GetLength(1), the matrix's second dimension, is taken as the reel count. Poker skips
            // the matrix and returns 5. Each call builds a new MatrixModel, so Lines plus Reels
            // build it twice per scene.
            return game == "Poker" ? 5 : new MatrixModel().NoWinMatrices[GameId(game)].GetLength(1);
        }

        public static void BuildScene1(string game)
        {
            int id = GameId(game), lines = Lines(game), reels = Reels(game);
            // For example "Game_<id>_Poker". Load splits the scene name on '_' and takes the third
            // part as the game, which holds because no name in Games contains '_'.
            EngineHost.SceneName = "Game_" + id + "_" + game;
            Common();
            var prefabs = Make(null, "Prefabs");   // templates the scripts instantiate; never shown
            // The root script is chosen by name from SlotRoot's assembly. Poker gives
            // Assets.Scripts.SlotRootPoker, while Base uses SlotRoot itself.
            var root = Make(null, "SlotRoot", typeof(SlotRoot).Assembly.GetType("Assets.Scripts.SlotRoot" + (game == "Base" ? "" : game)));

            // This camera is handed to Dialogs, where the shop and settings scripts take its
            // Camera.
            var uiCamera = Make(root, "UICamera", typeof(Camera), typeof(UICamera));
            var core = Make(root, "_GameCore", typeof(GameCoreUI));
            Set<GameCoreUI>(core, "GameId", id);
            Set<GameCoreUI>(core, "NumberOfLines", lines);
            Set<GameCoreUI>(core, "NumberOfReels", reels);
            Set<GameCoreUI>(core, "BonusMultiplier", 1);
            Set<GameCoreUI>(core, "JackpotPeriod", 3);
            Set<GameCoreUI>(core, "ShowCreditButton", true);
            Set<GameCoreUI>(core, "BlockReelsInBonus", game == "Alpinist");   // the helicopter holds reels in Alpinist's bonus
            Set<GameCoreUI>(core, "StartJackpot", true);
            Set<GameCoreUI>(core, "Language", LanguageEnum.en);
            var fade = Make(root, "Fade", typeof(FadeUI));
            // GameCoreUI gets the FadeUI component rather than its object.
            Set<GameCoreUI>(core, "Fade", fade.GetComponent<FadeUI>());

            var camera = Make(root, "Camera", typeof(Camera), typeof(CameraUI));
            Set<CameraUI>(camera, "CameraPositions", 3);
            // These are the same constants Help uses for the heights of its two screens.
            Set<CameraUI>(camera, "FirstHelp", FirstHelp);
            Set<CameraUI>(camera, "SecondHelp", SecondHelp);
            Set<CameraUI>(camera, "Enabled", true);

            var background = Make(root, "Background", typeof(BackgroundUI));
            // The multiplier child is stored as a GameObject and hidden before the root is
            // activated.
            Set<BackgroundUI>(background, "Multiplier", Make(background, "BonusMultiplier"));
            background.transform.Find("BonusMultiplier").gameObject.SetActive(false);
            Make(root, "Header").tag = "Header";
            Make(root, "EventSystem");
            Label(root, "_testInternet", "");
            Make(root, "GUI Text", typeof(GUIText));
            Make(root, "FaultMessagesHandler", typeof(FaultMessagesHandlerUI));
            Make(root, "Input", typeof(InputUI));
            Make(root, "AutoPlayer", typeof(AutoPlayerUI));
            // One named AudioClip is made per SoundTypes name, in the enum's name order. The list
            // is non-empty, so Activate's fill pass does not replace it.
            Make(root, "SoundManager", typeof(SoundManagerUI)).GetComponent<SoundManagerUI>().AudioClips =
                Enum.GetNames(typeof(SoundTypes)).Select(n => new AudioClip { name = n }).ToList();

            // Poker gets the card table in place of reels, paylines and the info line. Everything
            // built after this is shared.
            if (game == "Poker") PokerTable(root);
            else SlotMachine(root, prefabs, game, reels, lines);

            // Order matters. Interface must come before Dialogs, which finds
            // InterfaceMain/ExitButton by path. Jackpots and GameSpecific must add their templates
            // before prefabs is deactivated.
            Interface(root, game);
            Gamble(root);
            Bonus(root);
            Jackpots(root, prefabs);
            Help(root);
            Dialogs(root, uiCamera);
            GameSpecific(root, prefabs, game);
            // The inactive prefab root still has its unset fields filled, but its templates never
            // come alive themselves.
            Activate(prefabs, false);
            // The root is activated last, so every child already holds its values when the tree
            // wakes.
            Activate(root);
        }

        static void SlotMachine(GameObject root, GameObject prefabs, string game, int reels, int lines)
        {
            var reelUi = Make(root, "_Reels", typeof(ReelUI));
            // Fourteen graphic sets are made, each with an animator, sprite and material named
            // symbol0 to symbol13.
            var graphics = Enumerable.Range(0, Symbols).Select(i => new SymbolGraphics
            {
                Animator = new RuntimeAnimatorController { name = "symbol" + i },
                SymbolSprites = new[] { new Sprite { name = "symbol" + i } },
                SymbolMaterials = new[] { new Material { name = "symbol" + i } }
            }).ToArray();
            Set<ReelUI>(reelUi, "Symbols", graphics);
            // All three ids lie inside 0 to 13, the index range of the Symbols array built above.
            Set<ReelUI>(reelUi, "BonusSymbolId", 12);
            Set<ReelUI>(reelUi, "ScatterSymbolId", 11);
            Set<ReelUI>(reelUi, "SpecificBonusSymbolId", 13);
            for (int r = 1; r <= reels; r++)
            {
                var reel = Make(reelUi, "Reel" + r, typeof(Reel));
                // The x position is r − 3. Five reels sit at −2 to 2, centred on 0, while three
                // reels sit at −2 to 0.
                reel.transform.localPosition = new Vector3(r - 3, 0, 0);
                for (int s = 0; s < 7; s++)
                {
                    // Names follow reel then 1-based position, so Symbol2_3 is reel 2, third of
                    // seven.
                    var symbol = Make(reel, "Symbol" + r + "_" + (s + 1), typeof(Symbol), typeof(BoxCollider));
                    // Positions are spaced 1.005397 apart. Position 0 sits at y −1.005397,
                    // position 1 at 0, and position 6 at about 5.03.
                    symbol.transform.localPosition = new Vector3(0, -1.005397f + s * 1.005397f, 0);
                    Make(symbol, "Symbol", typeof(SpriteRenderer), typeof(Animator), typeof(AnimationPlayer));
                    Make(symbol, "Frame");
                    Make(symbol, "FixedFrame");
                    Label(symbol, "ScatterText", "");
                    Make(symbol, "ScatterPickMe", typeof(PickMe));
                }
            }
            // A y of −100 puts the picked scatter far below the reels.
            Make(root, "PickedScatter", typeof(ScatterPulse)).transform.localPosition = new Vector3(0, -100, 0);

            var linesUi = Make(root, "Lines", typeof(LinesUI));
            var numbers = Make(root, "LineNumbers", typeof(LineNumbersUI));
            // This makes Line1 to LineN and LineNumber1 to LineNumberN, with N from Lines(game).
            // Alpinist, for example, gets 20 of each.
            for (int i = 1; i <= lines; i++)
            {
                Make(linesUi, "Line" + i, typeof(LineDelay));
                Make(numbers, "LineNumber" + i);
            }
            var info = Make(root, "InfoLine", typeof(InfoLineUI));
            Label(info, "Text", "");
            // Five sprite objects, symbol0 to symbol4, follow the text label.
            for (int i = 0; i < 5; i++) Make(info, "symbol" + i, typeof(SpriteRenderer));
        }

        static void PokerTable(GameObject root)
        {
            var cards = Make(root, "Cards", typeof(CardUI));
            for (int i = 1; i <= 5; i++)
            {
                // Each of the five cards gets a collider plus CardFace, Stop and WinFrame
                // children.
                var card = Make(cards, "Card" + i, typeof(PokerCardRotation), typeof(BoxCollider));
                Make(card, "CardFace");
                Make(card, "Stop", typeof(FadeTwoTextures));
                Make(card, "WinFrame", typeof(Animation));
            }
            var table = Make(root, "TableWin", typeof(TableWinUI));
            for (int i = 0; i < 10; i++) Label(table, "PokerWin" + i, "win type " + i).SetActive(false);  // child i: PokerWinTypes i
        }

        // The control panel (InterfaceMain) and the gamble panel (InterfaceDoubleUp), siblings of the InterfaceUI.
        static void Interface(GameObject root, string game)
        {
            // InterfaceUI is made with no children. The two panels are its siblings under root.
            Make(root, "Interface", typeof(InterfaceUI));
            var main = Make(root, "InterfaceMain");
            var start = Button(main, "StartButton", typeof(StartButtonUI));
            // The four start/collect labels are stored as GameObjects, with upper-case and
            // lower-case text pairs.
            Set<StartButtonUI>(start, "StartButtonText", Label(start, "StartButtonText", "START"));
            Set<StartButtonUI>(start, "StartTransparentText", Label(start, "StartTransparentText", "start"));
            Set<StartButtonUI>(start, "CollectButtonText", Label(start, "CollectButtonText", "COLLECT"));
            Set<StartButtonUI>(start, "CollectTransparentText", Label(start, "CollectTransparentText", "collect"));
            Button(main, "BetButton", typeof(BetButtonUI));
            Button(main, "LineButton", typeof(LineButtonUI));
            Button(main, "MaxBetButton", typeof(MaxbetButtonUI));
            // UIToggle is added right after UIButton, and then AutoButtonUI.
            var auto = Button(main, "AutoButton", typeof(UIToggle), typeof(AutoButtonUI));
            Set<AutoButtonUI>(auto, "AutoObj", Label(auto, "AutoText", "AUTO"));
            // Set returns the object it was given, so this chain finds StopText under the auto
            // button and hides it. AUTO stays visible.
            Set<AutoButtonUI>(auto, "StopObj", Label(auto, "StopText", "STOP")).transform.Find("StopText").gameObject.SetActive(false);
            Button(main, "CreditButton", typeof(UIToggle), typeof(CreditButtonUI));
            Button(main, "DenominationButton", typeof(ChangeDenominationButtonUI));
            Button(main, "HelpButton", typeof(HelpButtonUI));
            Button(main, "SettingsButton", typeof(SettingsButtonUI));
            Button(main, "ShopButton", typeof(ShopButtonUI));
            var sound = Button(main, "SoundButton", typeof(SoundButtonUI));
            // The four sound levels are stored in order, SoundLevel0 to SoundLevel3.
            Set<SoundButtonUI>(sound, "Buttons", Enumerable.Range(0, 4).Select(i => Make(sound, "SoundLevel" + i)).ToArray());
            Button(main, "ExitButton", typeof(ExitButtonUI));
            var menu = Button(main, "MenuButton", typeof(MenuButtonUI));
            Set<MenuButtonUI>(menu, "GameId", GameId(game));
            // This matches the scene name BuildScene1 sets, the form Load splits to pick the game.
            Set<MenuButtonUI>(menu, "LevelToLoad", "Game_" + GameId(game) + "_" + game);
            Make(Button(main, "DoubleUpButton", typeof(DoubleUpButtonUI)), "DoubleUpGlow", typeof(TweenAlpha));
            if (game == "Poker") Button(main, "ToCreditButton", typeof(ToCreditButtonUI));
            // Each label's child name is its type name with "UI" removed. CreditLabelUI, for
            // example, becomes CreditLabel.
            foreach (var label in new[] { typeof(CreditLabelUI), typeof(BetLabelUI), typeof(LineLabelUI), typeof(TotalBetLabelUI), typeof(WinLabelUI), typeof(RatioLabelUI), typeof(BonusLabelUI) })
                Label(main, label.Name.Replace("UI", ""), "", label);

            var gamble = Make(root, "InterfaceDoubleUp");
            // The red button holds 1 and the black button holds 2.
            Set<RedBlackButtonUI>(Button(gamble, "RedButton", typeof(RedBlackButtonUI)), "RedOrBlack", 1);
            Set<RedBlackButtonUI>(Button(gamble, "BlackButton", typeof(RedBlackButtonUI)), "RedOrBlack", 2);
            Button(gamble, "CollectButton", typeof(CollectButtonUI));
            Button(gamble, "ContinueButton", typeof(ContinueButtonUI));
            foreach (var label in new[] { typeof(DoubleUpLabelUI), typeof(DoubleUpWinLabelUI), typeof(GambleAttemptsLabelUI), typeof(RedBlackWinLabelUI) })
                Label(gamble, label.Name.Replace("UI", ""), "", label);
        }

        // The gamble screen: red/black with its history and win ladder. The DoubleUp button always starts red/black; the
        // five-card double up (DoubleUpUI, Yes/No buttons) shares its show signal but is never started, so no scene holds both.
        static void Gamble(GameObject root)
        {
            var redBlack = Make(root, "RedBlack", typeof(RedBlackUI));
            redBlack.transform.localPosition = new Vector3(0, -5, -8);
            Make(redBlack, "CurrentCard");
            // HistoryCard1 to HistoryCard6 get CardIndex 0 to 5, so each name is one above its
            // index.
            for (int i = 0; i < 6; i++) Set<HistoryCard>(Make(redBlack, "HistoryCard" + (i + 1), typeof(HistoryCard)), "CardIndex", i);
            // The bound is inclusive, so WinStep0 to WinStep5 are made, each with a WinValueIndex
            // equal to its number.
            for (int i = 0; i <= GambleSteps; i++) Set<RedBlackWinValue>(Make(redBlack, "WinStep" + i, typeof(RedBlackWinValue)), "WinValueIndex", i);
        }

        // Free-spin transition and the win planes beside it (ScatterAndBonusPlane: texts, background, big/regular/bonus/mega win).
        // BonusUI is the scene's one free-spin presenter: PegasusUI and BonusDoubleUI (no game here uses them) would also take
        // the bonus start and switch the state to CanPlay / ShowRegularWin after 3 s.
        static void Bonus(GameObject root)
        {
            Set<BonusUI>(Make(root, "Bonus", typeof(BonusUI)), "BonusStartDelay", 5f);   // the "You won N free spins" plane shows in its last 4 s
            var plane = Make(root, "ScatterAndBonusPlane");
            Label(plane, "ScatterCreditsWon", "");
            Label(plane, "FreeSpinsWon", "");
            Label(plane, "FreeSpinsWon2", "");
            Make(plane, "Background", typeof(ChangePopupBackground));
            var wins = Make(plane, "WinAnimations");
            // MegaWin reuses the WinAnimRefBigWin type, so it receives the same fields as BigWin.
            foreach (var (name, type) in new[] { ("BigWin", typeof(WinAnimRefBigWin)), ("YouWonRegular", typeof(WinAnimRefYouWonReg)), ("YouWonBonus", typeof(WinAnimRefYouWonBonus)), ("MegaWin", typeof(WinAnimRefBigWin)) })
            {
                var win = Make(wins, name, type);
                // For each public TextMesh field of the win type, a <field>Holder child is made
                // holding a label named after the field. That label's TextMesh fills the field: a
                // field X gives XHolder/X.
                foreach (var field in type.GetFields().Where(f => f.FieldType == typeof(TextMesh)))
                {
                    var holder = Make(win, field.Name + "Holder");
                    field.SetValue(Get(win, type), Label(holder, field.Name, "").GetComponent<TextMesh>());
                }
                win.SetActive(false);
            }
            // The plane and each win animation start hidden.
            plane.SetActive(false);
            var multiplier = Make(root, "Multiplier", typeof(ScatterPulse));
            Label(multiplier, "Win", "");
            Make(multiplier, "FireSparks");
            // Like PickedScatter, the multiplier is parked at y −100.
            multiplier.transform.localPosition = new Vector3(0, -100, 0);
        }

        static void Jackpots(GameObject root, GameObject prefabs)
        {
            var jackpot = Make(root, "Jackpot", typeof(JackpotUI));
            Set<JackpotUI>(jackpot, "AnimationObject", Make(jackpot, "JackpotAnimation", typeof(Animation)));
            Set<JackpotUI>(jackpot, "FadeInOutBck", Make(jackpot, "JackpotFade", typeof(JackpotFadeInOut)));
            Label(jackpot, "JackpotWinValue", "");
            // The header label also carries Assets.DynamicText.
            Label(jackpot, "JackpotWinHeader", "", typeof(Assets.DynamicText));
            Set<JackpotUI>(jackpot, "JackpotFirework", Make(jackpot, "JackpotFirework"));
            jackpot.transform.Find("JackpotFirework").gameObject.SetActive(false);
            Label(root, "JackpotLabel", "", typeof(JackpotLabelUI));
            var screen = Make(root, "JackpotScreen", typeof(JackpotScreenUI));
            // Three glows are made, followed by three congrats objects that each carry a
            // SpriteRenderer, both indexed 0 to 2.
            Set<JackpotScreenUI>(screen, "GlowObjects", Enumerable.Range(0, 3).Select(i => Make(screen, "Glow" + i)).ToArray());
            Set<JackpotScreenUI>(screen, "CongratsObjects", Enumerable.Range(0, 3).Select(i => Make(screen, "Congrats" + i, typeof(SpriteRenderer))).ToArray());
            var info = Make(root, "JackpotInfo");
            foreach (var board in new[] { "Platinum", "Gold", "Silver" })
                Label(Make(info, board, typeof(JackpotFall)), "NewsLabel", "", typeof(JackPotNewsAnimation));
            // The digit and dot templates live under the hidden prefab root, and all three
            // counters share them.
            var number = Make(prefabs, "CounterNumber", typeof(CounterNumber), typeof(MeshFilter));
            var dot = Make(prefabs, "CounterDot");
            // the odometers take the jackpot-screen values, which GetJackpotScreenValuesCommand asks for as types 1 (gold), 3, 2
            for (int i = 0; i < 3; i++)
            {
                var counter = Make(root, "JackpotCounter" + i, typeof(CounterUI), typeof(FadeLabels));
                // (i + 1) gives JackpotCounter0, 1 and 2 the types 1, 2 and 3.
                Set<CounterUI>(counter, "JackpotType", (JackpotTypeEnum)(i + 1));
                Set<CounterUI>(counter, "CounterNumber", number);
                Set<CounterUI>(counter, "CounterDot", dot);
            }
        }

        // Paytable screens above the reels (the camera moves up to them) and the upper screens that take turns.
        static void Help(GameObject root)
        {
            var help = Make(root, "Help", typeof(HelpUI));
            // Help is raised to FirstHelp (10). Its pay rows get SymbolBaseValue (8 − i) × 5,
            // running from 40 for Pays0 down to 5 for Pays7, all without line numbers.
            help.transform.localPosition = new Vector3(0, FirstHelp, 0);
            // the first half of the pays on the first help screen, the rest on the second one above it
            Set<HelpUI>(help, "Labels", Enumerable.Range(0, HelpRows).Select(i => new LabelValue
            {
                Label = Pays(help, i),
                SymbolBaseValue = (HelpRows - i) * 5,
                IncludeLineNumber = false
            }).ToArray());
            var upper = Make(root, "UpperScreens", typeof(UpperScreensUI));
            // Only UpperScreen1 starts active.
            for (int i = 1; i <= 2; i++) Make(upper, "UpperScreen" + i).SetActive(i == 1);
        }

        static GameObject Pays(GameObject help, int i)
        {
            var label = Label(help, "Pays" + i, "");
            // Rows 4 to 7 (i ≥ 8 / 2) move up by SecondHelp − FirstHelp = 10. Under Help at 10
            // that puts them at 20, the second screen. Rows 0 to 3 stay at 10.
            if (i >= HelpRows / 2) label.transform.localPosition = new Vector3(0, SecondHelp - FirstHelp, 0);
            return label;
        }

        static void Dialogs(GameObject root, GameObject uiCamera)
        {
            Label(root, "Loader", "Loading...", typeof(LoaderUI));
            var popup = Make(root, "Popup", typeof(PopupUI));
            foreach (var n in new[] { "Header", "Message", "Exception" }) Label(popup, n, "");
            Button(popup, "RetryButton", typeof(RetryButtonUI));
            Button(popup, "ReconnectButton", typeof(ReconnectButtonUI));
            Label(root, "WaitPopup", "", typeof(WaitPopupUI));
            // ShopScreenMainScene is listed last, so Shop's layout fields go to it rather than to
            // ShopUI.
            var shop = Shop(root, "ShopScreen", typeof(ShopUI), typeof(ShopScreenMainScene));
            Set<ShopScreenMainScene>(shop, "cam", uiCamera.GetComponent<Camera>());
            var special = Make(shop, "SpecialOffer");
            // The seven special-offer buttons are tappable by name only and have no fields.
            foreach (var n in new[] { "SpecBuyBtnPaid1", "SpecBuyBtnPaid2", "SpecBuyBtnPaid3", "SpecBuyBtnPaid4", "SpecBuyBtnPaid5", "SpecBuyBtnFree1", "SpecBuyBtnFree2" }) Tap(special, n);
            Set<ShopScreenMainScene>(shop, "SpecialOffer", special);
            Make(root, "PreShop", typeof(PreShopUI));
            var settings = Settings(root, "SettingsScreen", typeof(SettingsUI), typeof(SettingsGamePlay));
            Set<SettingsGamePlay>(settings, "cam", uiCamera.GetComponent<Camera>());
            var quit = Make(root, "QuitPopup", typeof(ExitDialog));
            var dialog = quit.GetComponent<ExitDialog>();
            // Both answers hide the dialog. Any further action belongs to ExitYesButtonUI or
            // ExitNoButtonUI.
            OnClick(Button(quit, "ExitYesButton", typeof(ExitYesButtonUI)), dialog.Hide);
            OnClick(Button(quit, "ExitNoButton", typeof(ExitNoButtonUI)), dialog.Hide);
            // This path lookup needs Interface to have run first. Without it Find returns null and
            // .gameObject throws.
            OnClick(root.transform.Find("InterfaceMain/ExitButton").gameObject, dialog.Show);
        }

        static void GameSpecific(GameObject root, GameObject prefabs, string game)
        {
            // NevadaHot, RegularGame, Base and Test have no case, and Poker's case is empty, so
            // these get nothing beyond the shared objects.
            switch (game)
            {
                case "Alpinist":
                    Make(root, "Bernard", typeof(BernardUI));
                    // The coin template goes under the hidden prefab root. The Bernard object is
                    // found again by name to set it.
                    Set<BernardUI>(root.transform.Find("Bernard").gameObject, "coin", Make(prefabs, "Coin", typeof(CoinsScript)));
                    Set<HelicopterUI>(Make(root, "Helicopter", typeof(HelicopterUI)), "HelicopterSymbolId", 10);
                    break;
                case "FruitsAndStars":
                    // The FruitsPegasus template and HotStars' Phoenix both carry the Pegasus
                    // component and sit under prefabs.
                    Set<FruitsUI>(Make(root, "Fruits", typeof(FruitsUI)), "Pegasus", Make(prefabs, "FruitsPegasus", typeof(SpriteRenderer), typeof(Pegasus)));
                    break;
                case "HotStars":
                    Set<HotStarsUI>(Make(root, "HotStars", typeof(HotStarsUI)), "Phoenix", Make(prefabs, "Phoenix", typeof(SpriteRenderer), typeof(Pegasus)));
                    break;
                case "MagicJocker":
                    Make(root, "MagicJockerHeader");
                    Make(root, "MagicJocker", typeof(MagicJockerUI));
                    Make(root, "BonusDoubleJocker", typeof(BonusDoubleJockerUI));
                    break;
                case "Poker":
                    break;
                case "Pyramid":
                    Make(root, "Pyramid", typeof(PyramidUI));
                    break;
                case "RingsMagic":
                    Make(root, "SpreadSymbols", typeof(SpreadSymbolsUI));
                    Make(root, "BonusRingsMagic", typeof(BonusRingsMagicUI));
                    // These three are plain objects with no scripts.
                    foreach (var n in new[] { "BonusSymbolPreview", "BonusSpecialSymbolBackground", "SpreadSymbolFrame" }) Make(root, n);
                    break;
                case "RollinDices":
                    Make(root, "RollinDices", typeof(RollinDicesUI));
                    break;
                case "Tripple7Hot":
                    Make(root, "Tripple7Coins", typeof(Tripple7CoinsUI));
                    break;
                case "WildWest":
                    Make(root, "WildWest", typeof(WildWestUI));
                    break;
            }
        }
    }
}
