/*
 * Quest panel slot that shows a text value and a sprite looked up by name in the database, and
 * returns itself to the shared pool on Despawn.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.Pool;
using UnityEngine;
using UnityEngine.UI;

public class QuestInfoSlot : MonoBehaviour
{
    private int count;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private Text _countText;

    private string _spriteName;

    public void InitializeSlot(string reward, string spriteName)
    {
        _spriteName = spriteName;

        // The count text is optional, so a slot without it shows only the icon.
        if (_countText != null)
        {
            _countText.text = reward;
        }
        _image.sprite = DataBaseManager.ToSprite(spriteName);
    }

    public void SetActive()
    {
        var id = DataBaseManager.ToId(_spriteName);
    }

    public void Despawn()
    {
        SmartPool.Instance.Despawn(gameObject);
    }
}
