/*
 * Balance row for one workbench: its level, a time value and its type. GameWorkbench loads the
 * rows whose Name matches its source name, and CraftManager compares the first row's type with the
 * type a recipe needs.
 */
using System;
using GALMEZA.Game.Enums;
using UnityEngine;

namespace GALMEZA.Game.Craft
{
    [Serializable]
    public class CraftWorkbenchBalance
    {
        /// <summary>
        /// Private fields marked SerializeField so Unity stores them; Name is an auto-property, and
        /// Unity does not serialize those.
        /// </summary>
        [SerializeField] int _level;
        [SerializeField] float _timeDiscard;
        [SerializeField] Workbench _type;

        public string Name { get; set; } 

        public int Level
        {
            get => _level;
            set => _level = value;
        }
        public float TimeDiscard
        {
            get => _timeDiscard;
            set => _timeDiscard = value;
        }
        public Workbench WorkbenchType
        {
            get => _type;
            set => _type = value;
        }

        public CraftWorkbenchBalance () { }

        public CraftWorkbenchBalance(int level, Workbench wbType)
        {
            _level = level;
            _type = wbType;
        }

    }

}
