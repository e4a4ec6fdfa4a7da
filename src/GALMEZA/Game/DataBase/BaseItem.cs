/*
 * Base class of item definitions, holding the id, name and stack count.
 */
using System;
using UnityEngine;

namespace GALMEZA.Game.DataBase
{
    [Serializable]
    public class BaseItem 
    {
        /// <summary>
        /// Id and Name use private fields marked SerializeField so Unity stores them. StackCount is
        /// an auto-property, and Unity does not serialize those.
        /// </summary>
        [SerializeField]int _id;
        [SerializeField]string _name;
        
        public int Id {
            get => _id;
            set => _id = value;
        }

        public string Name {
            get => _name;
            set => _name = value;
        }

        public int StackCount {get;set;}

        public override string ToString()
        {
            return $"[BaseItem: Id={Id}, Name={Name}, StackCount={StackCount} ]";
		}

    }

}
