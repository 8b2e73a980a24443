/*
 * Names a color material by a zero-padded index: 7 gives cake_colormat_007.
 */
using UnityEngine;

public class CakeColorData
{
    public static string GetColorMat(int index)
    {
        return string.Format("cake_colormat_{0:D3}", index);
    }

}
