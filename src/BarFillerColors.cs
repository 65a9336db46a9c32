/*
 * Fills a UI Image to value each frame and tints it from a threshold list. After Start sorts the
 * list by until, the first entry whose until exceeds the fill supplies the color and, if one is
 * set, the sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class BarFillerColors : MonoBehaviour {

    [System.Serializable]
    public class FillColors
    {
        public float until;
        public Sprite sprite;
        public Color color = Color.white;
    }

    private UnityEngine.UI.Image filler;
    public float value;

    public List<FillColors> colorList = new List<FillColors>();


	// Use this for initialization
	void Start () {

        filler = GetComponent<UnityEngine.UI.Image>();

        // sorting the list by the "until" components
        colorList.Sort((FillColors x, FillColors y) => { return x.until.CompareTo(y.until); });

        SetCorrespondingColor();
	}

    void Update()
    {
        filler.fillAmount = value;
        SetCorrespondingColor();
    }

    void SetCorrespondingColor()
    {
        for (int i = 0; i < colorList.Count; i++)
        {
            // The comparison is strict: with thresholds 0.3 and 0.7, a fill of 0.3 takes the
            // second entry. A fill at or above the last threshold matches nothing and keeps the
            // previous look.
            if (filler.fillAmount < colorList[i].until)
            {
                filler.color = colorList[i].color;

                if (colorList[i].sprite != null)
                    filler.sprite = colorList[i].sprite;
                break;
            }
        }
    }
}
