/*
 * A singleton entry point that routes 2D effect requests to serialized effect components.
 * CreateEffect picks the move-icon or pickup-progress effect by Effect2DType and passes the args
 * through. CreateMove activates an existing object and animates it toward dest, with a start scale
 * of 3 and a finish scale of 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

internal class EffectController : GALMEZA.Patterns.Singleton<EffectController>
{
    [SerializeField] private GameObject iconPrefab;
    [SerializeField] private Effect2DMoveIcon effectMoveIcon;
    [SerializeField] private EffectPickupProgress effectPickupingProgress;

    public void CreateEffect(Effect2DType type, IEffect2DArgs args)
    {
        // Any other Effect2DType value falls through and does nothing.
        switch (type)
        {
            case Effect2DType.MoveIcon:
                effectMoveIcon.Init(args, iconPrefab);
                break;
            case Effect2DType.PickupProgress:
                effectPickupingProgress.Init(args);
                break;
        }
    }

    public void CreateMove(GameObject go, Vector2 ViewportPosition, RectTransform dest)
    {
        Debug.Log("CreateMove");
        go.SetActive(true);
        effectMoveIcon.Init(go, ViewportPosition, dest, 3, 1);
    }
}
