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
            GameObject island = Objects.Make("PalmIsland", null, typeof(BoxCollider));
            island.layer = 28;
            island.transform.position = new Vector3(300, 0, 300);
            island.GetComponent<BoxCollider>().size = new Vector3(100, 10, 100);
            IslandInfo info = island.AddComponent<IslandInfo>();
            info.size = new Vector3(100, 0, 100);
            info.IslandDatas = new[] { new IslandInfo.IslandData { DisplayName = "Palm Island", Resources = "Wood" } };
        }
    }
}
