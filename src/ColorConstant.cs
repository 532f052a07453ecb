/*
 * Holds two shared static colors, named for main label gradients.
 */
using UnityEngine;

public class ColorConstant
{
    
    public static Color mainLabelTopColor = new Color(255, 182f / 255, 182f / 255);
    public static Color mainLabelBottomColor = Color.red;
}
