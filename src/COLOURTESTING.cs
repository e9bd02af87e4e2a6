/*
 * Holds two colour arrays that are marked with the HTML colour attribute.
 */
using UnityEngine;

public class ColourTesting : MonoBehaviour
{
    [ColorHtmlProperty]
    [SerializeField]
    public Color32[] NormalColour;
    [ColorHtmlProperty]
    [SerializeField]
    public Color32[] SpecularColour;
}
