/*
 * Holds a list of GuidePoint components, filled in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideLine : MonoBehaviour
{
    public List<GuidePoint> guidePoints = new List<GuidePoint>();
}
