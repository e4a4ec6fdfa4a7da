/*
 * Backed by a byte, so every value must fit 0 to 255; FarmFence 100 and XmasBall 200 are set apart
 * from the rest.
 */
namespace GALMEZA.Game.Build
{
    public enum BuildType : byte{
        Null=0, 
        Foundation=1,
        Floor=2,
        Wall=3,
        Stairs=4,
        Pole=5,
        Roof=6,
        FarmFence=100,
        XmasBall=200,
    }
}
