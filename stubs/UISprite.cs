// Stand-in for NGUI's UISprite: only the name of the sprite it shows.
public class UISprite : UnityEngine.MonoBehaviour
{
    public string spriteName;
}
