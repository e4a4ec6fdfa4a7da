using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;

#endif

namespace GALMEZA.Game.SeamlessWorld
{
    [ExecuteInEditMode]
    public class WorldMapGenerator : MonoBehaviour
    {
        #region Unity Editor

        [Header("Not Works")]
        public int segmentScale = 100;
        public float groundZero = -9.99f;


        [SerializeField]
        [Tooltip("FULL ISLAND TO SCENE")]
        private bool CreateScenes = false;

        [Tooltip("ISLAND PARTS TO SCENE")]
        [SerializeField]
        private bool generateScenes = false;

        #endregion
    
        public const string path = "Assets/_Scenes/WorldMap/";
        public const string CONFIG_SAVE_PATH = "Assets/StreamingAssets/globalMap.xml";

        private List<SeamlessWorld> worldSegments = new List<SeamlessWorld>();

        [SerializeField]
        private List<GameObject> woldGameObjects = new List<GameObject>();
    }
}
