/*
 * Declares a single Init callback that receives a boolean state flag.
 */
namespace GALMEZA.Plugins.Advertise.Appodeal
{
    public interface IAdListener
    {
        void Init(bool state);
    }
}
