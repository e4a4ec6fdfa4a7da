/*
 * Re-applies the premium experience effect after each save load. Load grants it when a stored
 * experience-rate preference is above 1 or the game database holds a purchase record for shop ID
 * 1001. The effect is applied to the PlayerLevelManager object.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Game.Shop;
using GALMEZA.Portable.Singletons;
using GALMEZA.Reusable.Scriptable.Powerups;
using UnityEngine;

public class PremiumAccountEffectController : SingletonMonoBehaviour<PremiumAccountEffectController>
{
   [SerializeField] private PremiumAccountEffect _effect;

   public const string ExperienceBonusKey = "emit_pxe_ylyad";
   public AutoSavingTime Time;

   public const string EXPERIENCE_RATE_KEY = "EXPERIENCE_RATE_KEY";
   private void OnEnable()
   {
      SaveController.OnLoad += Load;
   }

   private void OnDisable()
   {
      SaveController.OnLoad -= Load;
   }

   private void Load(int i)
   {
      OnPlayerStart();
   }

   private void OnPlayerStart()
   {
      bool hasUpgrade = SafePlayerPrefs.GetFloat(EXPERIENCE_RATE_KEY, 1f) > 1;
      if (hasUpgrade)
      {
         // The preference is deleted once seen, so later loads rely on the shop record alone.
         SafePlayerPrefs.DeleteKey(EXPERIENCE_RATE_KEY);
      }
      

      
      ShopHistoryData record =
         DataBaseManager.GameDataBase.GetRecord<ShopHistoryData, ShopHistoryData>(x =>
            x.ShopId == 1001);

      // Either source is enough; with neither, no effect is added.
      hasUpgrade |= record != null;
      if (hasUpgrade)
      {
         AddEffect();
      }

      
      
   }

   [ContextMenu("Add Effect")]
   public void AddEffect()
   {
      // Repeated calls do not stack, because the effect resubscribes its listener and the manager
      // dedups by instance ID.
      _effect.ApplyTo(SingletonMonoBehaviour<PlayerLevelManager>.Instance.gameObject);
     
   }
}
