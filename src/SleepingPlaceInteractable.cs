/*
 * An interactable that fades the screen to black, makes the player's current position the respawn
 * point, moves the day cycle forward and fades back in. Use starts the Sleep coroutine, and
 * IsActive stays false until that coroutine clears its handle, so a second sleep cannot start
 * while one runs.
 */
using GALMEZA.Game.Interact;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.GameOver;
using GALMEZA.Game.Person;
using UnityEngine;
using GALMEZA.Patterns;

using System.Collections;

public class SleepingPlaceInteractable : InteractableBase
{
    IEnumerator _sleep;

    public Transform layingPosition;

    public override IconPath IconName => IconPath.SleepIcon;

    public override bool IsActive
    {
        get
        {
            return this.enabled && gameObject.activeInHierarchy && _sleep == null;
        }
    }
    public override float InteractTime => 0.25f;

    public override void Use()
    {
        _sleep = Sleep();
        StartCoroutine(_sleep);
    }

    IEnumerator Sleep()
    {
        var img = OverlayManager.Instance.FadeImage.gameObject;
        img.SetActive(true);
        OverlayManager.Instance.FadeImage.color = Color.clear;
        yield return Base.ColorFade(OverlayManager.Instance.FadeImage, Color.black, 1, null);

        SetSpawnPoint();

        // The amount to advance comes from PlayerStats.ProgressStats, given a quarter of the
        // cycle's maximum (6 if MaxValue were 24), and is added without clamping; the quest signal
        // fires only when it exists.
        var possibleTime = PlayerStats.Instance.ProgressStats(SingletonMonoBehaviour<DayCycleManager>.Instance.DayCycle.MaxValue * 0.25f);
        PlayerStats.Instance.QuestSignal?.Fire(EventConstants.Player.SLEEP, string.Empty);

        SingletonMonoBehaviour<DayCycleManager>.Instance.DayCycle.AddUnclamped(possibleTime);
        yield return Base.ColorFade(OverlayManager.Instance.FadeImage, Color.clear, 1, null);
        img.SetActive(false);
        // Clearing the handle is what makes IsActive true again.
        _sleep = null;
    }

    public void SetSpawnPoint()
    {
        SingletonMonoBehaviour<GameOverManager>.Instance.SetRaspawnPosition(SingletonMonoBehaviour<PersonInput>.Instance.transform.position);
    }

    void OnEnable()
    {
        // Recursive, so child colliders are also put on the Interactable layer.
        Base.SetLayerRecursive(this.gameObject, (int)Layers.PhysicLayers.Interactable);
    }

    public void SetLaying()
    {

    }
}
