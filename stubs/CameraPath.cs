// Stand-in for the camera-path asset: path points, and an animator that moves an object along its points at a steady speed.
using System.Collections.Generic;
using UnityEngine;

public class CameraPathPoint : MonoBehaviour { }

public class CameraPathAnimator : MonoBehaviour
{
    public Transform animationObject;
    public List<Transform> points = new List<Transform>();
    public float pathSpeed = 10f;   // world units per second
    bool m_Playing;
    bool m_Started;                  // has a run begun that has not reached the end
    int m_Segment;                   // index of the point the object last passed
    float m_SegmentDistance;         // distance travelled past that point

    public void Play()
    {
        if (animationObject == null || points == null || points.Count == 0) return;
        if (!m_Started)
        {
            m_Segment = 0;
            m_SegmentDistance = 0f;
            animationObject.position = points[0].position;
            m_Started = true;
        }
        m_Playing = true;
    }

    public void Stop()
    {
        m_Playing = false;
        m_Started = false;
    }

    void Update()
    {
        if (!m_Playing) return;
        if (animationObject == null || points == null || points.Count == 0) { Stop(); return; }
        float step = pathSpeed * Time.deltaTime;
        while (true)
        {
            if (m_Segment >= points.Count - 1)
            {
                animationObject.position = points[points.Count - 1].position;
                Stop();
                return;
            }
            Vector3 a = points[m_Segment].position, b = points[m_Segment + 1].position;
            float length = Vector3.Distance(a, b);
            if (m_SegmentDistance + step < length)
            {
                m_SegmentDistance += step;
                animationObject.position = Vector3.Lerp(a, b, m_SegmentDistance / length);
                return;
            }
            step -= length - m_SegmentDistance;
            m_Segment++;
            m_SegmentDistance = 0f;
        }
    }
}
