/*
 * Animator layer indices and parameter names kept in one place; each index and string has to line
 * up with the animator controller that uses it.
 */
namespace GALMEZA.Game.Person {
    public static class Constants {
        public static class AnimatorLayers {
            public const int MOVE_LAYER = 0;
            public const int FIST_LAYER = 1;
            public const int ATTACK_LAYER = 2;
        }

        public static class AnimatorParameters {
            public const string IsAttack = "IsAttack";
            public const string IsAttackPaused = "IsAttackPaused";
            public const string IsAttackBreak = "IsAttackBreak";
        }
    }
}
