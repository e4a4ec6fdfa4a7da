/*
 * Slides a compass strip sideways as the player's target root turns, moving it only when
 * PlayerStats raises its player-update event while this component is enabled.
 */
using GALMEZA.Game.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;

public class CompassUIController : MonoBehaviour
{
    private Transform targetTransform;
    private RectTransform links;
    private Vector3 defaultPosition;
    [SerializeField]
    private Vector3 offset;
    [SerializeField]
    private float multiplier = 1.6f;

    private void Start()
    {
        links = GetComponent<RectTransform>();
        defaultPosition = links.localPosition;
    }
    private void OnEnable()
    {
        PlayerStats.OnPlayerUpdate += PlayerUpdate;
    }
    private void OnDisable()
    {
        PlayerStats.OnPlayerUpdate -= PlayerUpdate;
    }

    private void PlayerUpdate()
    {
        // The first update only caches the target; the strip starts moving on the following
        // update.
        if (targetTransform == null)
        {
            targetTransform = SingletonMonoBehaviour<PersonInput>.Instance._controller._targetManager._targetRoot;
        }
        else
        {
            float y = SingletonMonoBehaviour<PersonInput>.Instance._controller._targetManager._targetRoot.eulerAngles.y + offset.y;
            // Yaw plus offset is folded into the range above -180 up to 180, so 270 becomes -90;
            // with multiplier 1.6 the strip moves to x = 144, while y and z keep their starting
            // values.
            if (y > 180)
                y -= 360;
            defaultPosition.x = -y * multiplier;
            links.localPosition = defaultPosition;
        }
    }
}
