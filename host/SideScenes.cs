/*
 * Registers a builder method for each of four side scenes and builds that scene's objects in code
 * when it loads. Widgets are made under panels and wired into the controllers' private fields
 * through Set, and button taps call the controllers' methods. The dialog and rate-us builders only
 * lay out and route taps. The daily bonus and friends builders fill fixed-size arrays of views
 * (seven days, eight rows) and hand the whole array to their controller.
 */
using GALMEZA.Game.UI.RateUs;
using GALMEZA.Portable.UI;
using GALMEZA.Services.DailyBonus.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace Host
{
    // The side scenes loaded over the menu and the game: the dialogs, the daily bonus, the rate-us
    // window and the Google Play friends.
    public static class SideScenes
    {
        public static void Register()
        {
            Engine.RegisterScene(Scenes.ERROR_DIALOG, BuildDialog);
            Engine.RegisterScene(Scenes.DAILY_BONUS, BuildDailyBonus);
            Engine.RegisterScene(Scenes.RATE_US, BuildRateUs);
            Engine.RegisterScene(PlayServicesUIController.SCENE_NAME, BuildFriends);
        }

        static void BuildDialog()
        {
            // The dialog window sits under its own canvas panel.
            GameDialogWindow window = Objects.Make<GameDialogWindow>("Dialog", Widgets.Panel("DialogCanvas"));
            Button cancel = Widgets.Button("Cancel", window, "Cancel");
            // Set returns its target, so the window's fields are filled in one chain.
            window.Set("_titleText", Widgets.Label("Title", window))
                .Set("_messageText", Widgets.Label("Message", window))
                .Set("_confirmButton", Widgets.Button("Confirm", window, "OK"))
                .Set("_cancelButton", cancel)
                .Set("_cancelText", cancel.GetComponentInChildren<Text>());
            // The window is switched off before GameDialog receives it as _smallWindow, so the
            // scene opens with no dialog shown.
            window.gameObject.SetActive(false);
            Objects.Make<GameDialog>("GameDialog").Set("_smallWindow", window);
        }

        static void BuildDailyBonus()
        {
            // The atlas holds one sprite per listed name and reaches SpriteManager through _atlas.
            SpriteAtlas icons = new SpriteAtlas();
            icons.AddSprites("Wood", "Stone", "Fish", "Seeds", "FreshWater", "CookedFish", "SmallPack");
            Objects.Make<SpriteManager>("SpriteManager").Set("_atlas", icons);
            DailyBonusUIController bonus = Objects.Make<DailyBonusUIController>("Bonus", Widgets.Panel("DailyBonusCanvas"));
            // There are seven views, one per day; i starts at 0, so they are named Day1 through
            // Day7.
            var views = new DailyBonusContentView[7];
            for (int i = 0; i < views.Length; i++)
            {
                DailyBonusContentView view = views[i] = Objects.Make<DailyBonusContentView>("Day" + (i + 1), bonus);
                // _recievedBG takes the Received panel's GameObject rather than its Transform.
                view.Set("_recievedBG", Widgets.Panel("Received", view).gameObject)
                    .Set("_costLabel", Widgets.Label("Cost", view))
                    .Set("_titleLabel", Widgets.Label("Title", view))
                    .Set("_slotIcon", Objects.Make<Image>("Icon", view));
            }
            // the Take button hides itself with the same tap
            Button take = Widgets.Button("TakeBonus", bonus, "Take", bonus.Btn_recieve);
            // Widgets.Button registered Btn_recieve first, so the bonus is claimed before this
            // listener hides the button.
            take.onClick.AddListener(() => take.gameObject.SetActive(false));
            // The controller gets the whole views array and the GameObjects of both buttons, not
            // the Button components.
            bonus.Set("_views", views)
                .Set("_buttonTake", take.gameObject)
                .Set("_buttonClose", Widgets.Button("CloseBonus", bonus, "Close", bonus.Btn_close).gameObject);
        }

        // The window's own UI class is not in the code: its buttons call the manager as the scene would.
        static void BuildRateUs()
        {
            Transform window = Widgets.Panel("RateUs", Widgets.Panel("RateUsCanvas"));
            Widgets.Label("Text", window, "Do you like the game?");
            // Each button gets its own closure, made by Answer, over one RateUsState.
            Widgets.Button("RateYes", window, "Rate", Answer(RateUsState.Yes));
            Widgets.Button("RateLater", window, "Later", Answer(RateUsState.Later));
            Widgets.Button("RateNo", window, "No", Answer(RateUsState.No));
        }

        static UnityAction Answer(RateUsState state)
        {
            // RateUsManager.Instance is looked up at tap time, not at build time. The state is
            // recorded first and the window is hidden after.
            return () =>
            {
                RateUsManager.Instance.SetState(state);
                RateUsManager.Instance.Hide();
            };
        }

        static void BuildFriends()
        {
            Transform canvas = Widgets.Panel("FriendsCanvas");
            GoogleFriendsUIController friends = Objects.Make<GoogleFriendsUIController>("Friends", canvas);
            // An empty array rather than null means the controller has no connection-dependent
            // buttons to handle.
            friends.ConnectionDependedntButtons = new Button[0];
            // There are eight rows, named Row1 through Row8. Each row takes four labels and an
            // avatar image through one Set chain.
            friends.rows = new FriendInfoPresenter[8];
            for (int i = 0; i < friends.rows.Length; i++)
            {
                FriendInfoPresenter row = Objects.Make<FriendInfoPresenter>("Row" + (i + 1), friends);
                friends.rows[i] = row.Set("_playerIdText", Widgets.Label("Id", row)).Set("_nameText", Widgets.Label("Name", row))
                    .Set("_hasIconText", Widgets.Label("HasIcon", row)).Set("_hasImageText", Widgets.Label("HasImage", row))
                    .Set("_avatar", Objects.Make<Image>("Avatar", row));
            }
            // The connect and friends-list buttons call the friends controller directly.
            Widgets.Button("PlayConnection", friends, "Connect", friends.ConncetButtonPress);
            Widgets.Button("LoadFriends", friends, "Friends", friends.LoadFriendsList);

            PlayServicesUIController services = Objects.Make<PlayServicesUIController>("PlayServices", canvas);
            // The friends controller is the services controller's only UIController.
            services.UIControllers = new UIController[] { friends };
            // The gift, inbox and exit buttons sit under the services controller and call its
            // methods.
            Widgets.Button("Gift", services, "Send a gift", services.SendGiftRequest);
            Widgets.Button("Inbox", services, "Inbox", services.OpenInbox);
            Widgets.Button("FriendsExit", services, "Exit", services.Exit);
        }
    }
}
