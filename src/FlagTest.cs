using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlagTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(MoveFlag());
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator MoveFlag()
    {
        // Yields once per frame and never ends; it stops only when its GameObject is deactivated
        // or destroyed.
        while (true)
        {
            yield return null;
        }
    }
}
