/*
 * A MonoBehaviour whose two private methods are empty, so it does nothing.
 */
using UnityEngine;

public class HowToInfo : MonoBehaviour
{
    private void example()
    {

    }

    private void ColouTesting()
    {

    }
}
