/*
 * Gives lane z positions for 1 to 4 lane layouts from scene markers, and the x boundaries stars
 * travel between. It also records which star occupies each lane so a free lane can be picked at
 * random.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatchStarLaneManager : MonoBehaviour
{
    public const int c_MaxLanes = 3;
    private int m_NumLanes = 1;

    public Transform m_LeftBoundary;
    public Transform m_RightBoundary;

    public Transform m_SingleLanePos;

    public Transform m_DoubleLaneTop;
    public Transform m_DoubleLaneBottom;

    public Transform m_TrippleLaneTop;
    public Transform m_TrippleLaneMiddle;
    public Transform m_TrippleLaneBottom;

    public Transform m_QuadrupleLaneTop;
    public Transform m_QuadrupleLaneMiddleTop;
    public Transform m_QuadrupleLaneMiddleBottom;
    public Transform m_QuadrupleLaneBottom;

    /// <summary>
    /// One slot per lane up to c_MaxLanes; a null slot is a free lane.
    /// </summary>
    private CatchStarStar[] m_LaneStars = new CatchStarStar[c_MaxLanes];

    public static CatchStarLaneManager m_Singleton = null;

    void Awake()
    {
        m_Singleton = this;
    }

    void OnDestroy()
    {
        m_Singleton = null;
    }

    public float BoundaryMinX { get { return m_LeftBoundary.transform.position.x; } }
    public float BoundaryMaxX { get { return m_RightBoundary.transform.position.x; } }

    public int NumLanes { get { return m_NumLanes; } }

    public void Initialize(int num_lanes)
    {
        m_NumLanes = num_lanes;
    }

    void Start()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// With one lane the index is ignored, and in the other layouts an unmatched index returns the
    /// bottom lane. A lane count outside 1 to 4 logs an error and uses the single-lane position.
    /// </summary>
    public float GetLanePosZ(int lane_idx)
    {
        if (m_NumLanes == 1)
            return m_SingleLanePos.transform.position.z;

        if (m_NumLanes == 2)
        {
            if (lane_idx == 0)
                return m_DoubleLaneTop.transform.position.z;
            else
                return m_DoubleLaneBottom.transform.position.z;
        }

        if (m_NumLanes == 3)
        {
            if (lane_idx == 0)
                return m_TrippleLaneTop.transform.position.z;
            if (lane_idx == 1)
                return m_TrippleLaneMiddle.transform.position.z;
            return m_TrippleLaneBottom.transform.position.z;
        }

        if (m_NumLanes == 4)
        {
            if (lane_idx == 0)
                return m_QuadrupleLaneTop.transform.position.z;
            if (lane_idx == 1)
                return m_QuadrupleLaneMiddleTop.transform.position.z;
            if (lane_idx == 2)
                return m_QuadrupleLaneMiddleBottom.transform.position.z;
            return m_QuadrupleLaneBottom.transform.position.z;
        }

        Debug.LogError("Too many lanes?");

        return m_SingleLanePos.transform.position.z;
    }

    public void SetStarOnLane(CatchStarStar star, int lane_idx)
    {
        m_LaneStars[lane_idx] = star;
    }

    private List<int> m_FreeLaneIdxs = new List<int>(10);
    /// <summary>
    /// The index list is reused and rebuilt on each call from the null slots; when every lane is
    /// taken it logs an error and returns lane 0.
    /// </summary>
    public int GetRandomFreeLaneIdx()
    {
        m_FreeLaneIdxs.Clear();
        for (int i = 0; i < m_NumLanes; i++)
        {
            if (m_LaneStars[i] == null)
                m_FreeLaneIdxs.Add(i);
        }

        if (m_FreeLaneIdxs.Count == 0)
        {
            Debug.LogError("No more free lanes");
            return 0;
        }

        return m_FreeLaneIdxs[Random.Range(0, m_FreeLaneIdxs.Count)];
    }   
}
