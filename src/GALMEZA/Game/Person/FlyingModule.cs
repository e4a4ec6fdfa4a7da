/*
 * A character's flying (the admin and statistics panels' fly toggle): while Enabled the character
 * moves along its look, up and down included, without gravity.
 */
using System;

namespace GALMEZA.Game.Person
{
    [Serializable]
    public class FlyingModule
    {
        public bool Enabled;
    }
}
