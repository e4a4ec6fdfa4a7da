/*
 * Registers two scenes and builds them in code. The quest panel builder makes a Zenject
 * SceneContext whose single installer, QuestUIInstaller, gets a quest view prototype built through
 * Engine.BuildAsset. It then lays out the quest window, its list with two tabs, and the info
 * panel, and binds the info panel through ZenjectBinding. The helper builder gives
 * HelperUIController one hint view per screen position, a gesture hand, a highlight and a
 * backdrop, all wired into its private fields with Set.
 */
using System.Collections.Generic;
using GALMEZA.Game.HelperSystem;
using GALMEZA.Game.QuestSystem;
using GALMEZA.Game.UI;
using GALMEZA.Game.UI.Gestures;
using GALMEZA.Game.UI.Helper;
using GALMEZA.Game.UI.Quest;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Host
{
    // The UI scenes loaded over the game: the quest journal ("QuestPanel", loaded by QuestInstaller,
    // its context under the game's) and the tutorial helper's hint views ("HelperInterface").
    public static class UIScenes
    {
        public static void Register()
        {
            Engine.RegisterScene("QuestPanel", BuildQuestPanel);
            Engine.RegisterScene("HelperInterface", BuildHelperInterface);
        }

        static void BuildQuestPanel()
        {
            GameObject context = Objects.Make("QuestContext");
            QuestUIInstaller installer = context.AddComponent<QuestUIInstaller>();
            // The view prototype is built as an asset, apart from the scene's objects.
            installer.Set("_questViewPrototype", Engine.BuildAsset(() =>
            {
                QuestUIView view = Objects.Make<QuestUIView>("QuestView", null);
                // The Show button has an empty caption; tapping it calls BtnShowInfo.
                Widgets.Button("Show", view, "", view.BtnShowInfo);
                Transform done = Widgets.Panel("Done", view);
                Slider progress = Widgets.Slider("Progress", view);
                // the state shown while the quest waits for its reward claim ("Done")
                System.Type state = typeof(QuestUIView).GetNestedType("StateContainer", System.Reflection.BindingFlags.NonPublic);
                // MakeGenericType builds List<StateContainer>, so _states receives a list typed by
                // that class rather than a list of object.
                var states = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(state));
                // Passing true lets Activator use a non-public constructor. The single entry ties
                // QuestState.Complete to the Done panel.
                states.Add(System.Activator.CreateInstance(state, true).Set("CurrentState", QuestState.Complete).Set("_activeObjects", new[] { done.gameObject }));
                // Done starts hidden.
                done.gameObject.SetActive(false);
                return view.Set("_headerLabel", Widgets.Label("Title", view)).Set("_progressBars", new[] { progress }).Set("_states", states).gameObject;
            }));
            // The binding is made now but gets its Components only after the info panel exists.
            ZenjectBinding binding = context.AddComponent<ZenjectBinding>();
            // QuestUIInstaller is the context's only installer.
            context.AddComponent<SceneContext>().Installers = new MonoInstallerBase[] { installer };

            Transform canvas = Widgets.Panel("QuestCanvas");
            Transform window = Widgets.Panel("QuestWindow", canvas);
            // The proxy sits under the canvas, not the window, and holds the window as _questRoot.
            Objects.Make<QuestUIProxy>("QuestProxy", canvas).Set("_questRoot", window.gameObject);
            QuestUIController list = Objects.Make<QuestUIController>("QuestList", window);
            list.Set("_questViewsContent", Widgets.Panel("QuestViews", list));
            // The tabs pass content indexes 0 and 1 to the list.
            Widgets.Button("ActiveTab", window, "Active", () => list.SetContent(0));
            Widgets.Button("CompletedTab", window, "Completed", () => list.SetContent(1));
            // The close button finds the proxy under the canvas at tap time instead of capturing
            // it.
            Widgets.Button("CloseQuests", window, "Close", () => canvas.GetComponentInChildren<QuestUIProxy>().SetWindowState(false));

            QuestUIInfo info = Objects.Make<QuestUIInfo>("QuestInfo", window);
            Transform enabled = Widgets.Panel("Info", info);
            info.Set("_enabledContent", enabled.gameObject).Set("_disabledContent", Widgets.Panel("NoQuest", info).gameObject)
                .Set("_questName", Widgets.Label("Name", enabled)).Set("_questInfo", Widgets.Label("Phrase", enabled))
                .Set("_conditionSlots", InfoSlots("Condition", enabled, 5)).Set("_rewardSlots", InfoSlots("Reward", enabled, 3))
                .Set("_rewardButton", Widgets.Button("TakeReward", enabled, "Take the reward", info.BtnApplyReward));
            // The info panel is the one component the ZenjectBinding exposes.
            binding.Components = new Component[] { info };
            // The window starts inactive.
            window.gameObject.SetActive(false);
        }

        /// <summary>
        /// Every slot gets the same name, so the five condition slots are all called Condition.
        /// Each slot gets an Icon image and a Count label.
        /// </summary>
        static QuestInfoSlot[] InfoSlots(string name, Transform parent, int count)
        {
            var slots = new QuestInfoSlot[count];
            for (int i = 0; i < count; i++)
            {
                slots[i] = Objects.Make<QuestInfoSlot>(name, parent);
                slots[i].Set("_image", Objects.Make<Image>("Icon", slots[i])).Set("_countText", Widgets.Label("Count", slots[i]));
            }
            return slots;
        }

        static void BuildHelperInterface()
        {
            Transform canvas = Widgets.Panel("HelperCanvas");
            HelperUIController helper = Objects.Make<HelperUIController>("Helper", canvas);
            helper.Panel = Widgets.Panel("Panel", helper).gameObject;
            helper.PanelHand = Widgets.Panel("PanelHand", helper).gameObject;
            var views = new List<ViewContainer>();
            // Each position gets one hint view, named from the enum, such as HintTopCenter.
            foreach (HelperUIPositionType position in new[] { HelperUIPositionType.TopCenter, HelperUIPositionType.BottomLeft, HelperUIPositionType.TopLeft })
            {
                HelperUIView view = Objects.Make<HelperUIView>("Hint" + position, helper.Panel.transform);
                view.Set("_helperStateBlock", Widgets.Panel("Block", view).gameObject).Set("_messageLabel", Widgets.Label("Message", view));
                Widgets.Button("CloseHint", view, "OK", view.Btn_close);
                views.Add(new ViewContainer { PositionType = position, View = view });
            }
            // The gesture root sits under PanelHand, apart from the hint views under Panel.
            Transform gestures = Widgets.Panel("Gesture", helper.PanelHand.transform);
            GestureManager gesture = Objects.Make<GestureManager>("Hand", gestures);
            GameObject hand = Widgets.Panel("HandImage", gesture).gameObject;
            // The Animator is added to the hand image's own object.
            gesture.Set("_hand", hand).Set("_highLight", Widgets.Panel("Glow", gesture).gameObject).Set("_handAnimator", hand.AddComponent<Animator>());
            // The cast holds because Panel always creates its object with a RectTransform. _canvas
            // is a Canvas added to the canvas object here.
            helper.Set("_views", views).Set("_highlight_bg", (RectTransform)Widgets.Panel("Highlight", helper.PanelHand.transform))
                .Set("_solid_bg", Widgets.Panel("Backdrop", helper.Panel.transform).gameObject).Set("_canvas", canvas.gameObject.AddComponent<Canvas>())
                .Set("_parentForExternalUI", Widgets.Panel("External", helper)).Set("_gestureRoot", gestures.gameObject).Set("_gestureManager", gesture);
            // The binder starts with an empty list of bound data.
            canvas.gameObject.AddComponent<HelperUIBinder>().Set("_bindedData", new List<BinderData>());
        }
    }
}
