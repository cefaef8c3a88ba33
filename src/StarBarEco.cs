/*
 * Scales a mask image's width to a fraction of its width at Start, reached through the static
 * instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarBarEco : MonoBehaviour
{
    public static StarBarEco instance { get; private set; }

    public Image mask;
    float originalSize;
    
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        originalSize = mask.rectTransform.rect.width;
    }

    public void SetValue(float value)
    {
        // Example: a value of 0.5 on a 200-wide mask gives 100.
        mask.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, originalSize * value);
    }
}
