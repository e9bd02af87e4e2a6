/*
 * An empty property attribute that marks fields, as the colour arrays in ColourTesting are.
 */
using UnityEngine;

public class ColorHtmlPropertyAttribute : PropertyAttribute {

}
