/*
 * Mirrors active game effects as UI slots. It hooks GameEffectsManager's add and remove events in
 * Awake and fills a slot for each added effect that implements IEffectDescription. The effect is
 * stored as the slot's callback data, which is how Despawn finds the slot again and how UpdateSlot
 * re-reads the description.
 */
using UnityEngine;
using GALMEZA.Portable.UI;
using GALMEZA.Reusable.Scriptable.Powerups;
using GALMEZA.Portable.UI.Modules;

public class EffectsUIController : UIController
{
    [SerializeField] 
    private GALMEZA.Portable.UI.Modules.SpawnerUIModule _spawner;

    private void Awake()
    {
        GameEffectsManager.Instance.OnAddEffect += Spawn;
        GameEffectsManager.Instance.OnRemoveEffect += Despawn;
    }

    private void OnDestroy()
    {
        // The manager may already be destroyed at teardown, so the Unity object truth test guards
        // the unsubscribe.
        if (GameEffectsManager.Instance)
        {
            GameEffectsManager.Instance.OnAddEffect -= Spawn;
            GameEffectsManager.Instance.OnRemoveEffect -= Despawn;
        }
    }

    private void Despawn(SimpleContiniousEffect effect)
    {
        var slot = _spawner.GetSlot(x => (x.OnClickData as SimpleContiniousEffect) == effect);
        _spawner.Despawn(slot);
    }

    private void Spawn(SimpleContiniousEffect effect)
    {
        IEffectDescription effectDescription = effect as IEffectDescription;
        if (effectDescription != null)
        {
            var slot = _spawner.Spawn();
            slot.Clear();
            slot.SetText(effectDescription.Name);
            slot.GetModule<DescriptionUIModule>().SetDescription(effectDescription.Description);
            slot.SetCallback(UpdateSlot, effect);
            slot.SetIcon(effectDescription.Icon);
            slot.SetIconColor(Color.white);
        }
    }

    void UpdateSlot(SimpleUISlot slot, object data)
    {
        SimpleContiniousEffect effect = data as SimpleContiniousEffect;
        IEffectDescription effectDescription = data as IEffectDescription;

        // Goes on only when data is a live effect.
        if (effect)
        {
            slot.GetModule<DescriptionUIModule>().SetDescription(effectDescription.Description);
        }
    }
}
