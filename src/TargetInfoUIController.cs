/*
 * Singleton panel showing a target's name and a fill bar; each update shows the panel and restarts
 * a 3-second timer, after which it hides again.
 */
using GALMEZA.Game.AI.Person;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TargetInfoUIController : SingletonMonoBehaviour<TargetInfoUIController>
{
    [SerializeField]
    private GameObject _panel;
    [SerializeField]
    private Text _targetName;
    [SerializeField]
    private Image _fillBar;

    IEnumerator _disable;
    private void OnEnable()
    {
        // The panel starts hidden each time the controller is enabled.
        SetActive(false);
    }

    public void SetInto(float fill, string name)
    {
        // An inactive controller ignores the call, since it could not run the hide timer.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        gameObject.SetActive(true);
        SetActive(true);
        _fillBar.fillAmount = fill;
        _targetName.text = name;
        if (_disable != null)
        {
            StopCoroutine(_disable);
        }
        _disable = Disable();
        StartCoroutine(_disable);
    }

    public void BarChanges(float fill, float hpFill, string name)
    {
        // Activating the object first lets StartCoroutine run below.
        gameObject.SetActive(true);
        SetActive(true);
        _fillBar.fillAmount = hpFill;
        _targetName.text = name;
        if (gameObject.activeInHierarchy)
        {
            // Stopping the previous timer means only the latest update's 3 seconds count.
            if (_disable != null)
            {
                StopCoroutine(_disable);
            }
            _disable = Disable();
            StartCoroutine(_disable);
        }
    }

    IEnumerator Disable()
    {
        yield return new WaitForSeconds(3);
        SetActive(false);
    }

    void SetActive(bool state)
    {
        _panel.SetActive(state);
    }
}
