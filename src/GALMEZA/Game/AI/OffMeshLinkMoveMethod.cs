/*
 * Ways an agent may traverse an off-mesh link, with Teleport as the default 0.
 */
namespace GALMEZA.Game.AI {
    public enum OffMeshLinkMoveMethod {
        Teleport,
        NormalSpeed,
        Parabola,
        Curve
    }
}
