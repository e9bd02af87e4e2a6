/*
 * Builds a jagged array of rim attachment objects at start and lets callers change the shadow
 * distance of the active URP pipeline asset. Start calls TestArray, which counts the sets from the
 * first holder's children and then asks GetNewArray for each one. GetNewArray relies on
 * RimsAttachEachSetCount, so that count is set before the loop.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class TestURPSettings : MonoBehaviour
{
    [SerializeField]
    Transform[] RimsAttachHolderObjs;
    public int RimsAttachEachSetCount;
    public GameObject[][] RimsAttachments; // Array of RimArrays
    [SerializeField]
    int TotalRimAttachSets;
    public GameObject[] RimsSet0;
    public GameObject[] RimsSet1;
    public GameObject[] RimsSet2;
    public GameObject[] RimsSet3;
    public GameObject[] RimsSet4;

    void Awake()
    {
        
    }
    void Start()
    {
        TestArray();
    }

    public void SetMasterShadowsDistance(int NewShadowDist)
    {
        // Reads the pipeline asset of the current quality level, so other quality levels keep
        // their own distances.
        UniversalRenderPipelineAsset asset = (UniversalRenderPipelineAsset)QualitySettings.renderPipeline;
        asset.shadowDistance = NewShadowDist;
    }
    void Test()
    {
    }

    void TestArray()
    {
        // Child 0 is skipped, so a first holder with six children gives five sets.
        TotalRimAttachSets = RimsAttachHolderObjs[0].childCount - 1;

        RimsAttachments = new GameObject[TotalRimAttachSets][]; // Initialize total sets here
        RimsAttachEachSetCount = RimsAttachHolderObjs.Length;

        // Get each attachment container, starting from child 1 (rim 1)
        int RimIndex = 1;
        for (int i = 0; i < TotalRimAttachSets; i++)
        {
            RimsAttachments[i] = GetNewArray(RimIndex);
            RimIndex++;
        }

        // Expose the first sets as public fields
        RimsSet0 = RimsAttachments[0];
        RimsSet1 = RimsAttachments[1];
        RimsSet2 = RimsAttachments[2];
        RimsSet3 = RimsAttachments[3];
        RimsSet4 = RimsAttachments[4];

    }

    GameObject[] GetNewArray(int RimIndex)
    {
        GameObject[] TestArray = new GameObject[RimsAttachEachSetCount];
        // One entry per holder, in holder order.
        for (int i = 0; i < RimsAttachEachSetCount; i++)
        {
            // Set k takes child k+1 from every holder, so set 0 holds each holder's child 1.
            TestArray[i] = RimsAttachHolderObjs[i].GetChild(RimIndex).gameObject;
        }
        return TestArray;
    }

}// end of script
