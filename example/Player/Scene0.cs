// Scene 0, the first scene: the initializer, the Android bridge, sounds, the shop, settings, daily reward and update dialogs.
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each root built here starts inactive. Activate fills the public script fields that are
        /// still unset and then switches the root on, so any value a script needs when it wakes
        /// must be set before its root's Activate call.
        /// </summary>
        public static void BuildScene0()
        {
            var init = Make(null, "Initialize", typeof(InitMobile));
            var initMobile = init.GetComponent<InitMobile>();
            // Each URL replaces the InitMobile value only when it was given. A null leaves the
            // component's own value in place.
            if (WebSocketUrl != null) initMobile.webSocketUrl = WebSocketUrl;
            if (CreditServiceUrl != null) initMobile.creditServiceUrl = CreditServiceUrl;
            // The label's GameObject goes into noInternet, not its TextMesh. Hiding it before
            // Activate means it stays hidden when the root comes alive.
            Set<InitMobile>(init, "noInternet", Label(init, "NoInternet", "No internet connection"));
            init.transform.Find("NoInternet").gameObject.SetActive(false);
            // OnClick looks up the UIButton that Button adds. Play is attached to NGUI's onClick
            // list, so it runs on each press.
            OnClick(Button(init, "PlayButton"), initMobile.Play);
            // InitMobile comes alive before the bridge, sound player, camera and dialogs exist. It
            // also wakes before firstSceneBonus and dailyReward are assigned further down.
            Activate(init);
            Common();
            // Here the UI camera is a root of its own. In scene 1 it sits under SlotRoot.
            Activate(Make(null, "UICamera", typeof(Camera), typeof(UICamera)));

            // Menu buttons; their NGUI onClick lists open the dialogs.
            var menu = Make(null, "Menu");
            var shop = Shop(null, "ShopScreen", typeof(ShopScreenDialog));
            var settings = Settings(null, "SettingsScreen", typeof(SettingsFirstScene));
            // The lambdas capture the dialog roots, which the closing Activate loop leaves
            // inactive. A press only switches the root on.
            OnClick(Button(menu, "ShopButton"), () => shop.SetActive(true));
            OnClick(Button(menu, "SettingsButton"), () => settings.SetActive(true));
            Activate(menu);

            var bonus = Make(null, "FirstSceneBonus", typeof(FirstSceneBonus));
            // Each string names both a child and the FirstSceneBonus field that gets that child's
            // TextMesh. Renaming a field means changing the string here too. All eight texts start
            // empty.
            foreach (var f in new[] { "timeOfTheBonus_hours", "timeOfTheBonus_minutes", "timeOfTheBonus_seconds", "timeOfTheBonus_hours_1", "timeOfTheBonus_minutes_1", "timeOfTheBonus_seconds_1", "timeOfTheBonus", "BonusAmountText" })
                Set<FirstSceneBonus>(bonus, f, Label(bonus, f, "").GetComponent<TextMesh>());
            Activate(bonus);

            var daily = Make(null, "DailyReward", typeof(DailyRewardDialog));
            Set<DailyRewardDialog>(daily, "CollectActiveButton", Button(daily, "CollectActiveButton"));
            Set<DailyRewardDialog>(daily, "CollectInactiveButton", Button(daily, "CollectInactiveButton"));
            // The active collect button starts hidden and the inactive one shows, until something
            // else switches them.
            daily.transform.Find("CollectActiveButton").gameObject.SetActive(false);
            // Collecting is attached to the hidden active button, so it can only fire once that
            // button is shown.
            OnClick(daily.transform.Find("CollectActiveButton").gameObject, initMobile.CollectDailyReward);
            Activate(daily);
            // These two are assigned after Activate(init). InitMobile's Awake has therefore
            // already run with both still unset.
            initMobile.firstSceneBonus = bonus.GetComponent<FirstSceneBonus>();
            initMobile.dailyReward = daily.GetComponent<DailyRewardDialog>();

            var regular = Make(null, "UpdateRegularDialog", typeof(UpdateRegularDialog));
            // The update buttons are Tap objects: an Animator and a collider, with no UIButton.
            // OnClick cannot be used on them. Only the regular dialog gets an AskMeLaterButton.
            Tap(regular, "UpdateNowButton");
            Tap(regular, "AskMeLaterButton");
            var critical = Make(null, "UpdateCriticalDialog", typeof(UpdateCriticalDialog));
            Tap(critical, "UpdateNowButton");
            // With active set to false, Activate still fills the four dialogs' unset fields but
            // leaves them hidden. The shop and settings stay hidden until a menu button opens
            // them.
            foreach (var dialog in new[] { shop, settings, regular, critical }) Activate(dialog, false);
        }

        // In both scenes: the Android bridge (its first child is the video-ad background) and the sound player.
        static void Common()
        {
            var communication = Make(null, "Communication", typeof(Communication));
            // The background is created hidden inside the bridge, and the bridge itself is
            // activated.
            Make(communication, "VideoAdBackground").SetActive(false);
            Activate(communication);
            Activate(Make(null, "SoundController", typeof(SoundController)));
        }

        public static void OnClick(GameObject button, EventDelegate.Callback call)
        {
            // An object made without Button has no UIButton, so GetComponent gives null and this
            // line throws. Each call appends another delegate, so calling twice on one button runs
            // both.
            button.GetComponent<UIButton>().onClick.Add(new EventDelegate(call));
        }

        // The shop dialog of either scene (ShopScreenDialog / ShopScreenMainScene share their layout fields).
        static GameObject Shop(GameObject parent, string name, params Type[] components)
        {
            var shop = Make(parent, name, components);
            // The last type given holds the layout fields. In scene 1 that is ShopScreenMainScene,
            // not ShopUI.
            var script = Get(shop, components.Last());
            // GetField finds public fields only and returns null for an unknown name. A mistyped
            // field name therefore throws when SetValue is called.
            Action<string, object> set = (f, v) => script.GetType().GetField(f).SetValue(script, v);
            Func<string, GameObject> tap = n => Tap(shop, n);
            var buttons = new GameObject[6];
            // The six paid buttons BuyBtnPaid1 to BuyBtnPaid6 fill BuyButtons at indices 0 to 5.
            for (int i = 0; i < 6; i++) buttons[i] = tap("BuyBtnPaid" + (i + 1));
            set("BuyButtons", buttons);
            set("WatchVideoButton", tap("BuyBtnFree1"));
            set("FacebookLikeButton", tap("BuyBtnFree2_0"));
            set("TwitterFollowButton", tap("BuyBtnFree2_1"));
            set("VKFollowButton", tap("BuyBtnFree2_2"));
            set("LineFollowButton", tap("BuyBtnFree2_3"));
            // BuyBtnFree3 gets a tappable child but no field.
            tap("BuyBtnFree3");
            set("xButtonTransform", tap("xButton").transform);
            // Four price labels, InApp1Price to InApp4Price, each use one string as both child and
            // field name. Only their TextMesh is stored.
            for (int i = 1; i <= 4; i++) set("InApp" + i + "Price", Label(shop, "InApp" + i + "Price", "").GetComponent<TextMesh>());
            var slider = Make(shop, "ShopSlider", typeof(Slajder_I_Kliker_Gore_Dole_Shop));
            set("ShopSliderTransform", slider.transform);
            return shop;
        }

        static GameObject Settings(GameObject parent, string name, params Type[] components)
        {
            var settings = Make(parent, name, components);
            // The same last-type rule as Shop applies: SettingsFirstScene in scene 0 and
            // SettingsGamePlay in scene 1 receive the fields.
            var script = Get(settings, components.Last());
            Action<string, object> set = (f, v) => script.GetType().GetField(f).SetValue(script, v);
            // These six tappable children are reachable only by name, since no field points to
            // them.
            foreach (var n in new[] { "SliderSounds", "SliderNotifications", "RateButton", "ShareButton", "PrivacyButton", "xButton" }) Tap(settings, n);
            foreach (var f in new[] { "SliderSabiranjePravi", "SliderOduzimanje" })
            {
                // Each slider is a plain object with On and Off children. The whole object goes
                // into the field of the same name.
                var slider = Make(settings, f);
                Make(slider, "On");
                Make(slider, "Off");
                set(f, slider);
            }
            set("supportIDTxt", Label(settings, "SupportId", "").GetComponent<TextMesh>());
            set("versionNOTxt", Label(settings, "Version", "").GetComponent<TextMesh>());
            return settings;
        }
    }
}
