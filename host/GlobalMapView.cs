using CnControls;
using GALMEZA.Game.Boating.GlobalMap;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // ---- The global map's view and pointers: the map camera follows a look root that drags on the
    // map's touch area pan inside its clamp box, at the look's height; a pointer stands over the player ----
    public static partial class GameScene
    {
        static void BuildGlobalMapView(GlobalMapController map, GameObject touch)
        {
            Touchpad pan = touch.AddComponent<Touchpad>();
            pan.HorizontalAxisName = "Map Screen Touch X";
            pan.VerticalAxisName = "Map Screen Touch Y";

            Transform root = Objects.Make("MapLookRoot").transform;
            root.position = new Vector3(300, 0, 300);
            FollowTarget follow = map.camera.gameObject.AddComponent<FollowTarget>();
            follow.TargetTransform = root;
            follow.OffsetType = OffsetType.Local;
            follow.PositionSyncSpeed = Vector3.one;
            follow.RotationSyncSpeed = Vector3.zero;
            map._LookController = map.camera.gameObject.AddComponent<GlobalMapLook>();
            map._LookController.LookRoot = root;
            // the pan reaches the sea south of the start too, where the ship wrecks lie
            map._LookController.ClampRoot = new Vector3(-200, 0, -200);
            map._LookController.FollowTarget = follow;

            GlobalMapPointers pointers = Objects.Make<GlobalMapPointers>("GlobalMapPointers");
            pointers.Camera = map.camera.transform;
            pointers.PlayerInfo = Objects.Make<IslandInfo>("PlayerPointerInfo");
            pointers.PlayerInfo.size = new Vector3(0, 50, 0);
            pointers.PlayerInfo.Icon = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), Vector2.one / 2);
            pointers.Prefab = Engine.BuildAsset(() =>
            {
                PointerUIController pointer = Objects.Make<PointerUIController>("Pointer");
                pointer.pointerImage = Objects.Make<Image>("Icon", pointer);
                pointer.lookAt = pointer.gameObject.AddComponent<LookAt>();
                return pointer.gameObject;
            });
        }
    }
}
