// An island (or wreck) on the global map with the data
// the info panel shows, its pointer icon and its extent.
using System;
using UnityEngine;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class IslandInfo : MonoBehaviour
    {
        public enum Danger
        {
            Safe
        }

        [Serializable]
        public class IslandData
        {
            public Danger Danger;
            public string DisplayName;
            public bool PvpEnabled;
            public string Resources;
        }

        public IslandData[] IslandDatas = new IslandData[0];

        public Sprite Icon;

        public Vector3 size;

        public void Initialize(IslandData[] datas)
        {
            IslandDatas = datas;
        }

        public void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }
    }
}
