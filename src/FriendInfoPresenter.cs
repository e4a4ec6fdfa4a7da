/*
 * One friend row of the friends screen: the friend's player id and name, whether an icon and a
 * hi-res image are there, and the icon as avatar (the row's own avatar sprite when there is none).
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendInfoPresenter : MonoBehaviour
{
    [SerializeField]
    private Text _playerIdText;
    [SerializeField]
    private Text _nameText;
    [SerializeField]
    private Text _hasIconText;
    [SerializeField]
    private Text _hasImageText;
    [SerializeField]
    private Image _avatar;

    private Sprite _defaultAvatar;
    private Texture2D _iconTexture;
    private Sprite _iconSprite;

    private void Awake()
    {
        _defaultAvatar = _avatar.sprite;
    }

    public void SetInfo(string playerId, string playerName, bool hasIcon, bool hasImage, Texture2D icon)
    {
        _playerIdText.text = playerId;
        _nameText.text = playerName;
        _hasIconText.text = hasIcon.ToString();
        _hasImageText.text = hasImage.ToString();

        if (!hasIcon)
        {
            _avatar.sprite = _defaultAvatar;
            return;
        }

        // SetInfo runs every frame: the sprite is made again only when the icon changes.
        if (_iconTexture != icon)
        {
            _iconTexture = icon;
            _iconSprite = Sprite.Create(icon, new Rect(0f, 0f, icon.width, icon.height), new Vector2(0.5f, 0.5f));
        }
        _avatar.sprite = _iconSprite;
    }
}
