using UnityEngine;

namespace GALMEZA.Game.DataBase
{
    /// <summary>
    /// Объявление класса предмета:
    /// </summary>
	public class Chest : BaseItem{
        public int Capasity { get; set; }
        
    }

}
