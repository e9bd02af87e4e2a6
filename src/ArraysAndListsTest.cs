/*
 * On Start, an instance not marked first takes OtherScript's array and list references, so both
 * scripts then share the same collections.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;


public class ArraysAndListsTest : MonoBehaviour
{
    public bool ItsFirstElement = false;
    public ArraysAndListsTest OtherScript;

    public List<int> MyList = new List<int>();
    public int[] MyArray;

    // Start is called before the first frame update
    void Start()
    {
        if (!ItsFirstElement)
        {
            MyArray = OtherScript.MyArray;
            MyList = OtherScript.MyList;
        }
    }
}
