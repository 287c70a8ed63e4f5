/*
 * Swaps the font of the listed Text labels to GC.fontText and scales their sizes by GC.fFontSize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CALMENO;

public class FontMgr : MonoBehaviour
{
	public List<Text> listText;
	int[] arrTextSizeAll;
	void Awake()
    {
		FontConvert();
    }

    public void FontConvert()
    {
        if (listText != null)
        {
            // Sizes are read at call time, so the size 20 with fFontSize 1.2 becomes 24, and
            // calling again scales the already-scaled 24.
            arrTextSizeAll = new int[listText.Count];
            for (int i = 0; i < listText.Count; ++i)
            {
                if (listText[i] == null) continue;
                arrTextSizeAll[i] = listText[i].fontSize;
            }

            for (int i = 0; i < listText.Count; ++i)
            {
                if (listText[i] != null)
                {
                    listText[i].font = GC.fontText;
                    listText[i].fontSize = Mathf.RoundToInt(arrTextSizeAll[i] * GC.fFontSize);
                }
            }
        }
    }
}
