/*
 * Applies the serialized speed to the Animator whenever the editor validates this component,
 * falling back to the one on the same GameObject.
 */
using UnityEngine;

public class AnimatorSpeed : MonoBehaviour
{
    [SerializeField] Animator _animator;
    [SerializeField] float speed = 1f;

    Animator Animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponent<Animator>();
            }
            return _animator;
        }
    }

    public void OnValidate()
    {
        Animator.speed = speed;
    }	
}
