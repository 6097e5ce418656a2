/*
 * Rescales every child GUITexture and GUIText once at start, from an 800x480 layout to the current
 * screen, stretching each axis separately.
 */
using UnityEngine;

public class GuiScale : MonoBehaviour
{
    int idx;


    void Start()
    {
        // At 1600x960 both factors are 2, so an inset of (10, 20, 100, 50) becomes (20, 40, 200,
        // 100).
        float scalex = Screen.width / 800f;
        float scaley = Screen.height / 480f;
        GUITexture[] textures = gameObject.GetComponentsInChildren<GUITexture>();
        foreach (GUITexture texture in textures)
        {
            float x = texture.pixelInset.x * scalex;
            float y = texture.pixelInset.y * scaley;
            float w = texture.pixelInset.width * scalex;
            float h = texture.pixelInset.height * scaley;
            texture.pixelInset = new Rect(x, y, w, h);
        }
        GUIText[] texts = gameObject.GetComponentsInChildren<GUIText>();
        foreach (GUIText text in texts)
        {
            float x = text.pixelOffset.x * scalex;
            float y = text.pixelOffset.y * scaley;
            text.pixelOffset = new Vector2(x, y);
            // Font size follows only the horizontal factor and is floored, e.g. size 15 at 1280 px
            // wide gives 15*1.6 = 24.
            text.fontSize = Mathf.FloorToInt(text.fontSize * scalex);
        }
    }
}
