/*
 * Builds the new-game cutscene's objects in one pass and hands them to the NewGameCutscene
 * component's fields: a character with a person body from GameScene.BuildPerson, an animator, a
 * use trigger and a head, a loot chest, and a canvas with a black background.
 */
using GALMEZA.Game.Cutscenes;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // "NewGameCutscene", loaded over the game on a first run: the body the player wakes in, lying south of
    // the start, the chest with loot it crawls to, and the black screen it fades in from.
    public static class Cutscene
    {
        public const string Name = "NewGameCutscene";

        public static void Build()
        {
            GameObject character = Objects.Make("Character");
            NewGameCutscene cutscene = Objects.Make<NewGameCutscene>("Cutscene");
            cutscene.character = character;
            cutscene.PersonController = GameScene.BuildPerson(character);
            cutscene.Animator = character.AddComponent<Animator>();
            character.AddComponent<InteractionTrigger>();
            cutscene.head = Objects.Make("HeadModel", character.transform);
            cutscene.characterRoot = Objects.Make("CharacterRoot").transform;
            // At z -3 the character lies four units short of the chest at z 1.
            cutscene.characterRoot.position = new Vector3(0, 0, -3);

            DropBase chest = Objects.Make("LootChest", null, typeof(BoxCollider)).AddComponent<DropBase>();
            chest.gameObject.layer = (int)Layers.PhysicLayers.Interactable;
            chest.transform.position = new Vector3(0, 0, 1);
            // The chest is kept after use. Its single entry has rate 1 and gives three Wood, keyed
            // by the database id for that name.
            chest.DontDestroyOnUse = true;
            chest.items = new[] { new PairInvenyoryRecordRate { rate = 1, record = new InventoryRecord { Id = DataBaseManager.ToId("Wood"), Name = "Wood", Count = 3 } } };

            Transform canvas = Widgets.Panel("CutsceneCanvas");
            Image background = Objects.Make<Image>("Background", canvas);
            background.color = Color.black;
            // The fake canvas is a child of the cutscene canvas, made after the black background,
            // so it is drawn over it.
            cutscene.Set("_chestPlayerPos", Objects.Make("ChestPlayerPos").transform).Set("_lookTarget", chest.transform)
                .Set("_fakeChestWithLoot", chest).Set("_fakeCanvas", Widgets.Panel("FakeCanvas", canvas).gameObject).Set("_background", background);
        }
    }
}
