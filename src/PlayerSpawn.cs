/*
 * Decides at startup whether to show the new-game cutscene or to create the player. If a player
 * input already exists, nothing is spawned. Otherwise an unfinished cutscene is loaded additively.
 * Once the cutscene is done, the prefab is spawned at the saved position, or at this object's
 * position when none is saved, and moved into the GameScene scene.
 */
using System;
using GALMEZA.Patterns;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class PlayerSpawn : GALMEZA.Portable.Singletons.SingletonMonoBehaviour<PlayerSpawn>
{
    [SerializeField]
    GameObject _prefab;

    [Zenject.Inject] Zenject.DiContainer _container;


    void Start()
    {
        if (GALMEZA.Game.Person.PersonInput.HasInstance) {
            Debug.LogError("Person Exist");
            return;
        }

        if (!GALMEZA.Game.Cutscenes.NewGameCutscene.IsDone)
        {
            // The loaded check keeps the cutscene from being added a second time; no player is
            // spawned on this branch.
            var isLoaded = SceneManager.GetSceneByName("NewGameCutscene").isLoaded;

            if (!isLoaded)
            {
                SceneManager.LoadScene("NewGameCutscene", LoadSceneMode.Additive);
            }
        }
        else
        {
            var savedPosition = GALMEZA.Game.SaveLoadModule.SaveController.GetKey<string>("PlayerPosition",
                GALMEZA.Game.SaveLoadModule.SaveController.GlobalSaveId).ToVector(Vector3.zero);
            // A parsed zero vector counts as "no saved position", so a player saved exactly at the
            // origin starts at this object's position instead.
            if (savedPosition != Vector3.zero)
            {
                Spawn(savedPosition, transform.rotation);
            }
            else {
                Debug.LogWarning("[PlayerSpawn] Spawn Default Position");
                Spawn(transform.position, transform.rotation);
            }
        }

    }

    [ContextMenu("SpawnPlayer")]
    public Transform Spawn(Vector3 position, Quaternion rotation)
    {
        var go = Instantiate(_prefab, position, rotation);
        _container.InjectGameObject(go);
        // Instantiate puts the new object in the active scene, so it is moved into GameScene
        // explicitly.
        SceneManager.MoveGameObjectToScene(go, SceneManager.GetSceneByName("GameScene"));
        return go.transform;
    }
}
