using UnityEngine;

public class InteriorWindow : MonoBehaviour
{
    [SerializeField] private Transform MyWindow;

    // Open value for Driver Door is 1.2f
    [SerializeField] private float FullClosePos = 1.2f;
    // Open value for Driver Door is 0.4f
    [SerializeField] private float FullOpenPos = 0.4f;
    [SerializeField] private float TargetPos;

    [SerializeField] private int AxisToMove = 1; // X = 0, Y = 1, Z = 2

    private float ReqdSpeed;

    // These are used to control when to clamp a value so that the volume does not go crazy
    private float TotalDist;

    public float WindowOpenPercentage;

    private int WindowClosingTime = 3;

    // Sound Variation
    public float ReqdSoundAttenuation = -7f;
    public float ReqdLowPassFrequency = 16000;
    private float ReqdSoundSpeed;
    private float ReqdLowPassSpeed;

    private bool OpenTheWindow = false;
    private bool CloseTheWindow = false;

    private float BiggerValue;
    private float SmallerValue;

    private int Inverter; // Used for sound adjustment

    // Start is called before the first frame update
    void Start()
    {
        // With the defaults 0.4 and 1.2, TotalDist is 0.8 and ReqdSpeed is about 0.267 units per
        // second, so a full travel takes 3 seconds.
        TotalDist = Mathf.Abs(FullOpenPos - FullClosePos);

        ReqdSpeed = TotalDist / WindowClosingTime;

        // 13/3 gives about 4.33 and 6000/3 gives 2000, so each sweep takes the window's 3 seconds.
        ReqdSoundSpeed = 13f / WindowClosingTime;
        ReqdLowPassSpeed = 6000 / WindowClosingTime;

        // Sorting the two ends lets the clamp work whichever way the window opens.
        if (FullOpenPos > FullClosePos)
        {
            BiggerValue = FullOpenPos;
            SmallerValue = FullClosePos;
        }
        else
        {
            BiggerValue = FullClosePos;
            SmallerValue = FullOpenPos;
        }
    }

    void Update()
    {
        // Nothing happens while idle; the flags are not cleared when the target is reached, so
        // movement keeps running but stays at the target.
        if ((OpenTheWindow == false) && (CloseTheWindow == false))
        {
            return;
        }

        MoveWindow();
    }


    private void MoveWindow()
    {
        Vector3 NewWindowPos = MyWindow.localPosition;

        NewWindowPos[AxisToMove] = Mathf.MoveTowards(NewWindowPos[AxisToMove], TargetPos, (Time.deltaTime * ReqdSpeed));

        // Clamping the value in either direction
        NewWindowPos[AxisToMove] = Mathf.Clamp(NewWindowPos[AxisToMove], SmallerValue, BiggerValue);

        MyWindow.localPosition = NewWindowPos;
        
        float DistMovedSoFar = Mathf.Abs(FullClosePos - MyWindow.localPosition[AxisToMove]);
        // 0% means fully closed and 100% fully open.
        WindowOpenPercentage = (DistMovedSoFar / TotalDist) * 100;


        // Opening sets Inverter to -1, which raises attenuation toward 6 and the cutoff toward
        // 22000; closing does the reverse. Before the first open or close, Inverter is 0.
        ReqdSoundAttenuation -= (ReqdSoundSpeed * Inverter * Time.deltaTime);
        ReqdSoundAttenuation = Mathf.Clamp(ReqdSoundAttenuation, -7, 6);

        ReqdLowPassFrequency -= (ReqdLowPassSpeed * Inverter * Time.deltaTime);
        // The clamp keeps the cutoff within 16000-22000; it starts at 16000, the closed window.
        ReqdLowPassFrequency = Mathf.Clamp(ReqdLowPassFrequency, 16000, 22000);

    }


    public void OpenWindow()
    {
        // Calling again while already opening keeps the current target and sound direction.
        if (OpenTheWindow == true)
        {
            return;
        }

        TargetPos = FullOpenPos;
        CloseTheWindow = false;


        Inverter = -1;
        OpenTheWindow = true;
    }


    public void CloseWindow()
    {
        if (CloseTheWindow == true)
        {
            return;
        }

        TargetPos = FullClosePos;
        OpenTheWindow = false;

        Inverter = 1;
        CloseTheWindow = true;
    }


    public void StopWindow()
    {
        OpenTheWindow = false;
        CloseTheWindow = false;
    }

}
