/*
 * Holds the full-screen fade and damage images and flashes DamageImage on player damage: the image
 * is enabled at _color1, faded toward _color2 by a Base.ColorFade coroutine with duration 2, and
 * hidden by the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMEZA.Game.Person;
using System.Collections;
using GALMEZA.Patterns;

public class OverlayManager : GALMEZA.Patterns.Singleton<OverlayManager>
{
    public Image FadeImage;
    public Image DamageImage;
    IEnumerator _damageIndicate;
    public Color _color1, _color2;

    private void OnEnable()
    {
        PlayerStats.OnGotDamage += ListenDamage;
    }

    private void OnDisable()
    {
        PlayerStats.OnGotDamage -= ListenDamage;
        // Clearing the handle keeps a flash that never reached DamageCallback from blocking every
        // later hit.
        _damageIndicate = null;
    }

    private void ListenDamage(GALMEZA.Reusable.RangedFloatValue rangedFloatValue)
    {
        // Hits that arrive while a flash runs are ignored rather than restarting it.
        if (_damageIndicate != null) return;

        DamageImage.enabled = true;
        DamageImage.color = _color1;
        _damageIndicate = Base.ColorFade(DamageImage, _color2, 2, DamageCallback);
        StartCoroutine(_damageIndicate);
    }

    public void DamageCallback()
    {
        _damageIndicate = null;
        DamageImage.enabled = false;
    }
}
