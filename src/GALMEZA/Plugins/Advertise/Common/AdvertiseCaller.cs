/*
 * Lets a scene object request the first ad type from its inspector list. For rewarded video it
 * first registers a callback that grants soft currency from the FreeCrystals shop records, so the
 * callback exists before the request reaches the manager.
 */
using System.Linq;

using GALMEZA.Game.DataBase;
using GALMEZA.Game.Shop;
using GALMEZA.Plugins.Advertise.Common;
using GALMEZA.Portable.Singletons;

using UnityEngine;

namespace GALMEZA.Plugins.Advertise.Common
{
    public class AdvertiseCaller : MonoBehaviour
    {
        // Список возможных типов на текущей платформе
        [SerializeField]
        AdvertiseTypes[] _avalible;

        [SerializeField]
        RewardTypes _reward;

        private int _adTypes = 0;

        public int AdTypes
        {
            get
            {
                // Rebuilt on every read by OR-ing all listed types; an empty list gives 0.
                _adTypes = 0;

                for (int i = 0; i < _avalible.Length; i++)
                {
                    _adTypes |= (int)_avalible[i];
                }

                return _adTypes;
            }
        }

        // основной метод класса
        public void Call()
        {
            // Only the first listed type is used; an empty list yields the enum's default value.
            var type = _avalible.FirstOrDefault();

            if (type == AdvertiseTypes.REWARDED_VIDEO)
            {
                AdvertisementManager.Instance.SetRewardCallback( () =>
                {
                    // Looks up the FreeCrystals pivot, then the balance with its ShopId, and adds
                    // that balance's ItemCount as SOFT. If either record is missing, it is logged
                    // and nothing is granted.
                    var shopPivot = DataBaseManager.BalanceDataBase.GetRecord<ShopPivot, ShopPivot>((x) => x.ShopName == "FreeCrystals");

                    if (shopPivot == null){
					Debug.Log("[AdvertiseCaller] ->  Damaged ShopPivot. Not found: FreeCrystals");
                        return;
                    }

                    var balance = DataBaseManager.BalanceDataBase.GetRecord<ShopBalance, ShopBalance>((x) => (x.ShopId == shopPivot.ShopId));

                    if (balance == null){
					Debug.Log("[AdvertiseCaller] -> Damaged ShopBalance. Not found. " + shopPivot.ShopId);
                        return;
                    }

                    Wallet.AddCurrency("SOFT", balance.ItemCount);
                });
            }

			AdvertisementManager.Instance.RequestAdvertise(type);
    }
}
}
