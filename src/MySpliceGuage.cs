using UnityEngine;
using UnityEngine.UI;

public class MySpliceGuage : MonoBehaviour
{
    [SerializeField]
    float MaxFillAmount = 0.32f;

    public float FillAmountPercentage;

    Image ThisSpliceGuage;

    // Start is called before the first frame update
    void Start()
    {
        ThisSpliceGuage = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Maps a 0 to 1 percentage onto 0 to MaxFillAmount; 0.5 with the default 0.32 gives a fill
        // of 0.16, and values over 1 stop at 0.32.
        ThisSpliceGuage.fillAmount = Mathf.Clamp(FillAmountPercentage * MaxFillAmount , 0 , MaxFillAmount);
    }
}
