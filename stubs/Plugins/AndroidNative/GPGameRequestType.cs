// Stand-in for the Android native plugin's GPGameRequestType: the kind of a game request sent to friends.
public enum GPGameRequestType
{
    TYPE_GIFT
}
