/*
 * Kinds of source, numbered implicitly from Tree 0 to Player 4.
 */
namespace GALMEZA.Game.Enums {
    public enum SourceType {
        Tree,
        Bush,
        Rock,
        Animal,
        Player
    }
}
