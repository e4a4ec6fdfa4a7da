using UnityEngine;

namespace Host
{
    // ---- The inventory's preview camera: on while the equipment panel is shown ----
    public static partial class GameScene
    {
        static void BuildInventoryCamera()
        {
            InventoryCamera preview = Objects.Make<InventoryCamera>("InventoryCamera");
            preview._camera = preview.gameObject.AddComponent<Camera>();
        }
    }
}
