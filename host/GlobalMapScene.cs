using GALMEZA.Game.Boating.GlobalMap;
using UnityEngine;

namespace Host
{
    // "GlobalMap", loaded over the game when the player takes the boat: the islands the map's camera
    // shows (layer 28), with the data their info panel shows and their extent.
    public static class GlobalMapScene
    {
        public const string Name = "GlobalMap";

        public static void Build()
        {
            Island("PalmIsland", new Vector3(300, 0, 300), 100).IslandDatas = new[] { new IslandInfo.IslandData { DisplayName = "Palm Island", Resources = "Wood" } };
        }

        // a place the map shows and picks: on the map's layer, with its collider and extent
        public static IslandInfo Island(string name, Vector3 position, float size)
        {
            GameObject island = Objects.Make(name, null, typeof(BoxCollider));
            island.layer = (int)Layers.PhysicLayers.GlobalMap;
            island.transform.position = position;
            island.GetComponent<BoxCollider>().size = new Vector3(size, 10, size);
            IslandInfo info = island.AddComponent<IslandInfo>();
            info.size = new Vector3(size, 0, size);
            return info;
        }
    }
}
