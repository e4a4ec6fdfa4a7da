/*
 * Registers a loader delegate under each Resources path, so a prefab is built only when something
 * asks for that path. The building pieces go through Piece, which registers one piece. Box gives
 * each boxed object a collider sized to the piece and raised so that its base sits at the object's
 * origin. Every builder runs inside Engine.BuildAsset. Each lambda captures its own loop variable
 * or parameters, so each path builds its own named object.
 */
using System.Collections.Generic;
using GALMEZA.Game.Build;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Interact;
using UnityEngine;

namespace Host
{
    // The prefabs the game loads from Resources: the loot sack, the weapons' models and missiles
    // (Items/...), and the building pieces (BuildPrimitives/<Tier>/<Name>) with their nav mesh pieces.
    public static class Prefabs
    {
        /// <summary>
        /// The enum is cast to int once, because GameObject.layer takes an int.
        /// </summary>
        const int Interactable = (int)Layers.PhysicLayers.Interactable;

        public static void Register()
        {
            // The sack is a 1x1x1 box with DropBase on the Interactable layer.
            Resources.Register("Items/Sack", () => Engine.BuildAsset(() =>
            {
                DropBase sack = Box("Sack", new Vector3(1, 1, 1)).AddComponent<DropBase>();
                sack.gameObject.layer = Interactable;
                return sack.gameObject;
            }));
            // These six items are bare objects with no components; only their names differ.
            foreach (string weapon in new[] { "StoneAxe", "HuntingBow", "HeavyCrossbow", "StoneSpear", "Bucket", "FishingRod" })
                Resources.Register("Items/" + weapon, () => Engine.BuildAsset(() => new GameObject(weapon)));
            Resources.Register("Items/Pistol", () => Engine.BuildAsset(() =>
            {
                // The Flash object is made under the pistol, stored in go and switched off, so the
                // built prefab starts with it inactive.
                ShootingWeapon pistol = Objects.Make<ShootingWeapon>("Pistol");
                pistol.go = Objects.Make("Flash", pistol);
                pistol.go.SetActive(false);
                return pistol.gameObject;
            }));
            // Arrow and Bolt share one builder that differs only by name.
            foreach (string missile in new[] { "Arrow", "Bolt" })
                Resources.Register("Items/" + missile, () => Engine.BuildAsset(() => Objects.Make<ArrowScript>(missile).gameObject));

            // The foundation's nav mesh piece is an empty object under the build path's
            // DynamicNavMesh folder.
            Resources.Register(BuildController.BUILD_PATH + "DynamicNavMesh/Foundation", () => Engine.BuildAsset(() => new GameObject("Foundation")));
            // Both foundations share this one CarcassData. The foundation is 3 wide, so East sits
            // 3 along x, on the next foundation, with a matrix step of 2. EastWall sits 1.5 along
            // x (the edge), 0.5 up and turned 90 degrees about y.
            CarcassData foundationDots = ScriptableObject.CreateInstance<CarcassData>();
            foundationDots.Dots = new[]
            {
                new CarcassDot { Name = "East", BuildType = BuildType.Foundation, WorldLocalDelta = new Vector3(3, 0, 0), WorldLocalRotation = Quaternion.identity, MatrixLocalDelta = new Vector3(2, 0, 0) },
                new CarcassDot { Name = "EastWall", BuildType = BuildType.Wall, WorldLocalDelta = new Vector3(1.5f, 0.5f, 0), WorldLocalRotation = Quaternion.Euler(0, 90, 0), MatrixLocalDelta = new Vector3(1, 1, 0) },
            };
            // Only the wooden foundation is upgradable, and the wall passes null dots, so it gets
            // a plain BuildObject.
            Piece("WoodenFoundation", BuildType.Foundation, new Vector3(3, 0.5f, 3), foundationDots, true);
            Piece("StoneFoundation", BuildType.Foundation, new Vector3(3, 0.5f, 3), foundationDots, false);
            Piece("WoodenWall", BuildType.Wall, new Vector3(3, 3, 0.2f), null, false);
        }

        // a piece that can be hit, its collider off until placed; a foundation carries the dots other
        // pieces snap to; an upgradable piece offers its upgrade once placed
        static void Piece(string name, BuildType type, Vector3 size, CarcassData dots, bool upgradable)
        {
            Resources.Register(BuildController.GetPath(name), () => Engine.BuildAsset(() =>
            {
                GameObject go = Box(name, size);
                BoxCollider box = go.GetComponent<BoxCollider>();
                // The collider starts disabled and is handed to the piece through _colliders.
                box.enabled = false;
                go.AddComponent<EnvironmentObject>();
                BuildObject piece;
                // With dots, BuildData is the piece and carries the CarcassAsset and a Dot prefab;
                // without dots, a plain BuildObject is added.
                if (dots != null)
                {
                    BuildData data = go.AddComponent<BuildData>();
                    data.CarcassAsset = dots;
                    data.VisualDotPrefab = Objects.Make<BuildObject>("Dot").gameObject;
                    piece = data;
                }
                else
                    piece = go.AddComponent<BuildObject>();
                piece.BuildType = type;
                piece.Tags = new[] { "Terrain" };
                // _activateBehaviours starts as an empty array, so a piece that is not upgradable
                // never holds null there.
                piece.Set("_colliders", new List<Collider> { box }).Set("_activateBehaviours", new MonoBehaviour[0]);
                if (upgradable)
                {
                    BuildingUpgradeInteractable upgrade = go.AddComponent<BuildingUpgradeInteractable>();
                    // The upgrade's source id is derived from the piece's name, and the upgrade
                    // stays disabled until activated.
                    upgrade.SourceObjectId = GALMEZA.Game.DataBase.DataBaseManager.ToId(name);
                    upgrade.enabled = false;
                    // This replaces the empty array set above with the single upgrade component.
                    piece.Set("_activateBehaviours", new MonoBehaviour[] { upgrade });
                }
                return go;
            }));
        }

        static GameObject Box(string name, Vector3 size)
        {
            GameObject go = Objects.Make(name, null, typeof(BoxCollider));
            BoxCollider box = go.GetComponent<BoxCollider>();
            box.size = size;
            // The center is raised by half the height, so the box spans y from 0 to size.y; for
            // the 3x0.5x3 foundation, the center is at y 0.25.
            box.center = new Vector3(0, size.y / 2, 0);
            return go;
        }
    }
}
