/*
 * Defines a table-view row cell with a title, an icon and layered background images, plus a shared
 * palette of mid and light color pairs.
 */
using UnityEngine;
using UnityEngine.UI;
using Prinovio;
using DG.Tweening;



public struct LevelCellColor {
    public Color MidColor;
    public Color LightColor;
    public LevelCellColor(Color mid, Color light) {
        MidColor = mid;
        LightColor = light;
    }
}

/// <summary>
/// 关卡列表每一行的单元格
/// </summary>
public class LevelCell : TableViewCell {

    public Text Title;
    public Image Icon;
    public Image MidBg;
    public Image LightBg;
    public Image EnableForeImg;
    public int row;

    /// <summary>
    /// Counts how many times NotifyBecameVisible has been called for this cell.
    /// </summary>
    private int m_numTimesBecameVisible;

    public void NotifyBecameVisible() {
        m_numTimesBecameVisible++;
    }


    /// <summary>
    /// Static, so the five pairs are built once for the class and shared by every cell.
    /// </summary>
    public static LevelCellColor[] colors =new LevelCellColor[]{
       new LevelCellColor(ColorManger.HexColor(0x00AC8FFF),ColorManger.HexColor(0x4AC9A3A9)),
       new LevelCellColor(ColorManger.HexColor(0xD1A060FF),ColorManger.HexColor(0xF7BD72A9)),
       new LevelCellColor(ColorManger.HexColor(0x40C1DFFF),ColorManger.HexColor(0x4DC7E5AB)),
       new LevelCellColor(ColorManger.HexColor(0xDD78C1FF),ColorManger.HexColor(0xF785D7A8)),
       new LevelCellColor(ColorManger.HexColor(0x8C5EBBFF),ColorManger.HexColor(0xA46EDBA9)),
   };
}
