using System;
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.AI;
using GALMEZA.Game.AI.Animals;
using GALMEZA.Game.AI.Person;
using GALMEZA.Game.AI.Tame;
using GALMEZA.Game.Environment;
using GALMEZA.Game.Farm.UI;
using GALMEZA.Game.Interact;
using GALMEZA.Game.Person;
using GALMEZA.Game.Person.Attack;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.SeamlessWorld;
using GALMEZA.Game.UI;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Modules;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    // The creatures of the game: in the game scene a wolf pack and a humanoid NPC, the list of live
    // environment the creatures look through, the player's attack they answer and the group of tamed
    // animals; the item transfer panel of the inventory that takes an animal's food; the world
    // streaming that loads the island around the player, where a deer lives to be tamed.
    public static class Creatures
    {
        public const string Island = "Island";

        // Before the player: the world streaming, which loads the islands near the player once it starts.
        public static void BuildStreaming()
        {
            Objects.Make<LocationManager_v2>("LocationManager");
        }

        public static void Build(GameUIManager ui)
        {
            Objects.Make<EnvironmentManager>("EnvironmentManager");
            SmartAIGroup pack = Objects.Make<SmartAIGroup>("WolfPack");
            pack.transform.position = new Vector3(50, 0, 0);
            pack.Set("_instanceSave", Save(pack.gameObject, 100, GameScene.Name));
            for (int i = 0; i < 2; i++)
            {
                SmartAI wolf = Wolf(pack, 101 + i);
                wolf.transform.localPosition = new Vector3(0, 0, i * 2);
                wolf.Group = pack;
                pack.ActiveAIs.Add(wolf);
            }

            Savage(new Vector3(-60, 0, 0));

            Objects.Make<SmartAITameManager>("TameManager")
                .Set("avalibleAnimals", new[] { Engine.BuildAsset(() => Deer(null).gameObject).GetComponent<SmartAI>() });
            Resources.Register("TameCanvas", TameCanvas);
        }

        // the island streamed in north of the start: its ground and a deer, wild until tamed
        public static void BuildIsland()
        {
            GameObject ground = Objects.Make("IslandGround");
            ground.transform.position = new Vector3(0, -0.5f, 100);
            ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
            Deer(Island).transform.position = new Vector3(0, 0, 60);
        }

        static SmartAI Wolf(Component pack, int id)
        {
            return Creature("Wolf", pack, id, GameScene.Name, typeof(AnimalBehaviour), new SmartAIData
            {
                DamageScores = 20, DefensePenetration = 50, AttackRate = 2, AttackDistance = 2, ReactionRadius = 15,
                RunSpeed = 6, WalkSpeed = 2, PatrolRadius = 10, GroupPatrolRadius = 15, Hunger = 100
            });
        }

        // scene: the island it lives on (none for the prefab the tamed ones come back from)
        static SmartAI Deer(string scene)
        {
            SmartAI deer = Creature("Deer", null, scene == null ? 0 : 201, scene, typeof(AnimalBehaviour), new SmartAIData
            {
                AttackRate = 1, AttackDistance = 1.5f, ReactionRadius = 10, RunSpeed = 7, WalkSpeed = 1.5f,
                PatrolRadius = 10, GroupPatrolRadius = 15, Hunger = 100
            });
            // on the interactable layer: beaten down, it is tapped to be tamed
            deer.gameObject.layer = (int)Layers.PhysicLayers.Interactable;
            SmartAITame tame = deer.SmartAiTame = deer.gameObject.AddComponent<SmartAITame>();
            tame._entity = deer;
            // the tame, feed and order interactables, as the editor's "Initialize Tame States" left them
            tame.InitStates();
            return deer;
        }

        // a humanoid NPC: its navigation agent drives its body
        static void Savage(Vector3 position)
        {
            SmartAI savage = Creature("Savage", null, 110, GameScene.Name, typeof(CharacterBehaviour), new SmartAIData
            {
                DamageScores = 15, DefensePenetration = 50, AttackRate = 2, AttackDistance = 2, ReactionRadius = 12,
                RunSpeed = 4, WalkSpeed = 1.5f, PatrolRadius = 8, GroupPatrolRadius = 8, Hunger = 100
            });
            savage.transform.position = position;
            PersonController body = savage.gameObject.AddComponent<PersonController>();
            body._animator = savage.GetComponent<Animator>();
            AIPersonInput input = savage.gameObject.AddComponent<AIPersonInput>();
            input.agent = savage.GetComponent<NavMeshAgent>();
            input._PersonController = body;
            input._linkMover = savage.GetComponent<AgentLinkMover>();
            input.Set("_lookTarget", Objects.Make("LookTarget", savage).transform);
            savage._Behaviour.Set("_attackState", new GALMEZA.Game.AI.Person.AttackBehaviourState { _PersonInput = input });
        }

        // a creature's body (child 0, shown while it is active), collider, animator, navigation agent,
        // mover, target finder, behaviour and its save handle
        static SmartAI Creature(string name, Component parent, int id, string scene, Type behaviour, SmartAIData data)
        {
            GameObject go = Objects.Make(name, parent);
            Objects.Make("Body", go.transform);
            BoxCollider collider = go.AddComponent<BoxCollider>();
            collider.size = new Vector3(0.8f, 1.4f, 1.6f);
            collider.center = new Vector3(0, 0.7f, 0);
            SmartAI ai = go.AddComponent<SmartAI>();
            Animator animator = go.GetComponent<Animator>();
            // the attack layer rests in its Default state
            animator.Play("Default", 1);
            ai.Data = data;
            ai.Move = go.AddComponent<SmartAIMove>().Set("_agent", go.GetComponent<NavMeshAgent>()).Set("_animator", animator);
            ai.Move.Entity = ai;
            ai.Target = go.AddComponent<SmartAITargetModule>();
            ai.Target._entity = ai;
            ai._Behaviour = (SmartAIBehaviourBase)go.AddComponent(behaviour);
            Save(go, id, scene).Respawn = true;
            return ai;
        }

        static RespawnModule Save(GameObject go, int id, string scene)
        {
            RespawnModule save = go.AddComponent<RespawnModule>();
            save._handlerId = id;
            save.Scene = scene ?? "";
            return save;
        }

        // the health and hunger bars over a tamed animal
        static Object TameCanvas()
        {
            GameObject canvas = Objects.Make("TameCanvas", null, typeof(RectTransform));
            canvas.AddComponent<SmartAITameUIController>().Set("_canvas", canvas.AddComponent<Canvas>())
                .Set("_healthImage", Objects.Make("Health", canvas.transform, typeof(RectTransform)).AddComponent<Image>())
                .Set("_hungerImage", Objects.Make("Hunger", canvas.transform, typeof(RectTransform)).AddComponent<Image>());
            return canvas;
        }
    }
}
