// Stand-in for the standard image effects SepiaToneEffect and ColorCorrectionCurves: camera
// Behaviours whose only state is enabled (inherited); nothing is drawn.
using UnityEngine;

public class SepiaToneEffect : MonoBehaviour
{
}

public class ColorCorrectionCurves : MonoBehaviour
{
}
