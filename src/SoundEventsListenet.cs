/*
 * Plays one-shot sounds on one AudioSource when the shop activates or the player levels up. It
 * subscribes to those static events only while enabled, so a disabled listener gets no calls.
 */
using GALMEZA.Game.Person.Level;
using GALMEZA.Game.Shop;
using UnityEngine;

public class SoundEventsListenet : MonoBehaviour
{
    public AudioSource _source;
    public AudioClip _shopAudioClip;
    public AudioClip _playerLevelUpClip;
    
    /// <summary>
    /// Reset fills the source from this object's AudioSource when the component is added in the
    /// editor.
    /// </summary>
    private void Reset() => _source = GetComponent<AudioSource>();

    private void OnEnable()
    {
        ShopManager.OnShopActivate += ListenShop;
        PlayerLevelManager.OnLevelUp += LevelUp;
    }

    private void OnDisable()
    {
        ShopManager.OnShopActivate -= ListenShop;
        PlayerLevelManager.OnLevelUp -= LevelUp;
    }

    private void ListenShop() => _source.PlayOneShot(_shopAudioClip);

    /// <summary>
    /// The level value passed by the event is ignored.
    /// </summary>
    private void LevelUp(float i) => _source.PlayOneShot(_playerLevelUpClip);
}
