/*
 * Holds the start, intermediate and end transforms of a path and, while genPath is set, draws a
 * smoothed preview into a LineRenderer on every Update, in the editor too because of
 * ExecuteInEditMode.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

[ExecuteInEditMode]
public class PathCreator : MonoBehaviour
{
    public Transform startObject;
    public Transform[] IntermediateObject;
    public Transform endObject;
    public LineRenderer pathRenderer;
    public bool genPath = false;

    public void Awake()
    {
        // In play mode the preview is off until a point is dragged.
        if (Application.isPlaying)
        {
            genPath = false;
        }
    }
    // Update is called once per frame
    public void Update()
    {
        if (genPath && startObject != null && endObject != null)
        {
            Vector3[] path = getEditorPath();
            if (path != null)
            {
                pathRenderer.positionCount = path.Length;
                pathRenderer.SetPositions(path);
            }
        }
    }

    public void setGrayscale()
    {
        foreach (Transform t in IntermediateObject)
        {
            t.gameObject.AddComponent<_2dxFX_GrayScale>();
        }
    }
    Vector3[] getEditorPath()
    {
        // A paused zero-length tween on this transform only computes the curve; ForceInit builds
        // it so points can be sampled, and it is killed afterwards.
        Tween tween = transform.DOPath(getRealPath(), 0, PathType.CatmullRom, PathMode.TopDown2D, 20).Pause();
        tween.ForceInit();

        List<Vector3> pointList = new List<Vector3>();

        float numPoints = 300;
        for (int i = 0; i <= numPoints; i++)
        {
            // 301 samples at progress i/300, e.g. i = 150 gives 0.5; z -1 keeps the line off the z
            // 0 plane.
            float progr = (i * 100f / numPoints) / 100f;
            Vector3 worldPoint = tween.PathGetPoint(progr);
            worldPoint.z = -1;

            pointList.Add(worldPoint);
        }
        tween.Kill(false);
        return pointList.ToArray();
    }


    public Vector3[] getRealPath()
    {
        List<Vector3> pos = new List<Vector3>();
        // Moving this object to the start makes the sampling tween begin there, since DOPath
        // starts from the current position.
        this.gameObject.transform.position = startObject.transform.position;

        foreach (Transform t in IntermediateObject)
        {
            pos.Add(t.position);
        }
        pos.Add(endObject.position);
        return pos.ToArray();
    }
}
