/*
 * Each frame, places this transform at the mean position of the active tracked transforms, turns
 * it toward the mean of points far along their forward and up axes, and scales it by the mean
 * ratio of current to calibrated distances. UpdateVectors records one calibration distance per
 * tracked transform, and Update reads those by index. The list therefore needs at least as many
 * entries as transforms, and UpdateVectors has to be re-run after that list changes. When no
 * tracked transform is active, the object is parked at (-1000, -1000, -1000).
 */
using System.Collections.Generic;
using UnityEngine;

public class AveragedPositioning : MonoBehaviour
{
    public List<Transform> transforms;
    public List<float> vectorLenghts;
    List<Vector3> positions = new List<Vector3>();
    List<Vector3> forwardPoints = new List<Vector3>();
    List<Vector3> upwardPoints = new List<Vector3>();
    [Buttons("Update Vectors", "UpdateVectors")]
    public Nothing update;
    List<float> scaling = new List<float>();

    public void UpdateVectors()
    {
        vectorLenghts = new List<float>();
        foreach (var tracked in transforms)
        {
            // Measures from this transform to a point 100 units up in the tracked transform's
            // parent space; Update divides the same measurement by this value to get the scale
            // ratio.
            vectorLenghts.Add((this.transform.position - tracked.parent.TransformPoint(V3.up * 100)).magnitude);
        }
    }

    private void Update()
    {
        positions.Clear();
        forwardPoints.Clear();
        upwardPoints.Clear();
        scaling.Clear();
        for (var index = 0; index < transforms.Count; index++)
        {
            var tracked = transforms[index];
            if (!tracked.gameObject.activeInHierarchy)
            {
                continue;
            }
            positions.Add(tracked.position);
            // At 1e13 units out, each tracked object's own position is negligible next to the
            // offset, so averaging these points roughly averages the forward directions.
            forwardPoints.Add(tracked.TransformPoint(new Vector3(0, 0, 1e13f)));
            upwardPoints.Add(tracked.TransformPoint(new Vector3(0, 1e13f, 0)));
            // A zero calibration length would divide by zero, so that transform still counts
            // toward position and orientation but adds nothing to the scale.
            if (!vectorLenghts[index].isApproximately(0))
            {
                scaling.Add((this.transform.position - tracked.parent.TransformPoint(V3.up * 100)).magnitude / vectorLenghts[index]);
            }
        }
        if (positions.Count == 0)
        {
            this.transform.position = new Vector3(-1000, -1000, -1000);
            return;
        }
        var position = positions[0];
        var forward = forwardPoints[0];
        var upwards = upwardPoints[0];
        for (int i = 1; i < positions.Count; ++i)
        {
            position += positions[i];
            forward += forwardPoints[i];
            upwards += upwardPoints[i];
        }
        position = position / positions.Count;
        forward = forward / positions.Count;
        upwards = upwards / positions.Count;
        this.transform.position = position;
        this.transform.LookAt(forward, upwards);
        this.transform.localScale = V3.one * scaling.avg();
    }

    /// <summary>
    /// Running average by repeated slerp: the i-th quaternion gets weight 1/(i+1), so with three
    /// inputs the weights are 1/2 then 1/3, giving each input about an equal share. The array must
    /// not be empty.
    /// </summary>
    Quaternion AverageQuaternion(Quaternion[] qArray)
    {
        Quaternion qAvg = qArray[0];
        float weight;
        for (int i = 1; i < qArray.Length; i++)
        {
            weight = 1.0f / (i + 1);
            qAvg = Quaternion.Slerp(qAvg, qArray[i], weight);
        }

        return qAvg;
    }
}
