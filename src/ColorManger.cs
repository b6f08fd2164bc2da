/*
 * Holds shared colour helpers: a converter from a packed integer to a Color, the palette that
 * QuestionCell and UIAction pick random tile and circle colours from, and the light grey used for
 * answer cells.
 */
using UnityEngine;

public class ColorManger : MonoBehaviour
{


    /// <summary>
    /// Reads hex as 0xRRGGBBAA, with the top byte as red and the lowest as alpha, each divided by
    /// 255. For example, 0xFF000080 gives (1, 0, 0, 0.502).
    /// </summary>
    public static Color HexColor(uint hex)
    {
        return new Color(((float)((hex & 0xff000000) >> 24)) / 255,
        ((float)((hex & 0x00ff0000) >> 16)) / 255,
        ((float)((hex & 0x0000ff00) >> 8)) / 255,
        ((float)((hex & 0x000000ff))) / 255);
    }

    public static Color[] cellBgColors = new Color[] {new Color(0.6117647f, 0.40784314f, 0.76862746f),
        new Color(0.39215687f, 0.6509804f, 0.8745098f),
        new Color(0.40784314f, 0.7372549f, 0.76862746f),
        new Color(0.75686276f, 0.40784314f, 0.76862746f),
        new Color(0.2901961f, 0.67058825f, 0.52156866f),
        new Color(0.76862746f, 0.40392157f, 0.5254902f),
        new Color(0.4509804f, 0.5137255f, 0.9529412f),
        new Color(0.92941177f, 0.47058824f, 0.019607844f),
        new Color(0.9647059f, 0.4392157f, 0.6901961f),
        new Color(0.8f, 0.40784314f, 0.7490196f),
        new Color(0.0f, 0.8f, 0.89411765f)
    };

    public static Color answerCellNormal = new Color(0.83137256f, 0.83137256f, 0.83137256f);
}
