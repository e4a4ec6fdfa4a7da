/*
 * Save record for a tamed animal that adds its hunger level and GameObject name to the
 * SmartAISaveData fields; SetSnapshot restores the base snapshot first, then the hunger.
 */
using GALMEZA.Game.DataBase;

namespace GALMEZA.Game.AI.Tame
{
    public class TamedAnimalState : SmartAISaveData
    {
        public TamedAnimalState()
        {
        }
        
        public TamedAnimalState(SmartAITame tame) : base(tame.Entity)
        {
            BeastHungerLevel = tame.Hunger.CurrentValue;
            PrefabName = tame.gameObject.name;
        }

        public void SetSnapshot(SmartAITame animalToTame)
        {
            SetSnapshot(animalToTame.Entity);
            animalToTame.Hunger.CurrentValue = BeastHungerLevel;
        }

        public float BeastHungerLevel { get; set; }
        public string PrefabName { get; set; }

    }
}
