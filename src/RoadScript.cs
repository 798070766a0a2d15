/*
 * Builds an endless track from a fixed set of road pieces and a rolling set of random terrain
 * pieces, with the prefab set chosen by the level value in GameData when the component starts.
 * Road pieces are recycled: MoveRoadToLast moves the front piece ahead of the back one. Once the
 * road has advanced by at least one terrain length, the terrain deletion line steps forward and
 * AddAndDelTerrains removes passed terrain and spawns one more piece. TryAgain destroys everything
 * and rebuilds through init.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadScript : MonoBehaviour {

    public GameObject m_Roads;
    public GameObject m_Roads_two;

    public GameObject[] m_Terrains_One;
    public GameObject[] m_Terrains_Two;
    public GameObject[] m_Terrains_Three;

    public float m_RoadOffset;
    public float m_TerrainOffset;

    public int m_RoadInitCount;
    public int m_TerrainInitCount;

    private List<GameObject> m_RoadsList;
    private List<GameObject> m_TerrainList;

    private int m_FirstRoadIndex;
    private int m_LastRoadIndex;

    private Vector3 m_LastTerrainPos;
    private int m_RoadModelIndex;

    private float m_TerrainOver;

    private GameObject[] m_Terrains; 

    // Use this for initialization
    void Start () {
        // Publishes this instance through the static GameData.Road field before building anything.
        GameData.Road = this;
        if (GameData.roadItle == RoadItle.One)
        {
            m_Terrains = m_Terrains_One;
        }
        else if (GameData.roadItle == RoadItle.Two) {
            m_Terrains = m_Terrains_Two;
            m_Roads = m_Roads_two;
        } else if (GameData.roadItle == RoadItle.Three)
        {
            m_Terrains = m_Terrains_Three;
            m_Roads = m_Roads_two;
        } 
        init();
    }

    /// <summary>
    /// Z at or below which a terrain piece is removed; it starts at -50 and moves forward by
    /// m_TerrainOffset each time a full terrain length of road has been recycled.
    /// </summary>
    float deleteTerrainZ;

    public void init() {
        m_RoadsList = new List<GameObject>();
        m_TerrainList = new List<GameObject>();

        m_FirstRoadIndex = 0;
        m_LastRoadIndex = 0;
        m_RoadModelIndex = 0;
        m_TerrainOver = 0;

        deleteTerrainZ = -50;

        m_LastTerrainPos = Vector3.zero;
        CreateTheRoad();
    }

    private void CreateTheRoad()
    {
        Vector3 tempPos = Vector3.zero;

        for (int i=0;i<m_RoadInitCount;i++)
        {
            // Roads are laid at z = 0, m_RoadOffset, 2*m_RoadOffset and so on; for example, 3
            // pieces with offset 10 sit at 0, 10 and 20, and m_LastRoadIndex ends at 2.
            GameObject obj = (GameObject)Instantiate(m_Roads, tempPos, Quaternion.identity);
            obj.transform.parent = transform;
            m_RoadsList.Add(obj);
            m_LastRoadIndex = i;
            tempPos.z += m_RoadOffset;
        }

        for (int i=0;i<m_TerrainInitCount;i++)
        {
            // With int arguments, Random.Range excludes the upper bound, so the index always falls
            // within m_Terrains.
            int num = Random.Range(0, m_Terrains.Length);
            GameObject obj = (GameObject)Instantiate(m_Terrains[num], m_LastTerrainPos, Quaternion.identity);
            obj.transform.parent = transform;
            m_TerrainList.Add(obj);
            m_LastTerrainPos.z += m_TerrainOffset;
        }
    }

    public void AddAndDelTerrains() {

        for (int i=0;i<m_TerrainList.Count;i++)
        {
            if (m_TerrainList[i].transform.position.z <= deleteTerrainZ)
            {
                GameObject obj = m_TerrainList[i];

                m_TerrainList.Remove(obj);
                Destroy(obj);
            }
        }


        // Adds at most one piece per call, placed at m_LastTerrainPos, which then advances so the
        // next piece follows directly after it.
        if (m_TerrainList.Count < m_TerrainInitCount)
        {
            //------------------------添加地形
            int num = Random.Range(0, m_Terrains.Length);

            GameObject obj = (GameObject)Instantiate(m_Terrains[num], m_LastTerrainPos, Quaternion.identity);
            obj.transform.parent = transform;
            m_TerrainList.Add(obj);
            m_LastTerrainPos.z += m_TerrainOffset;
        }
    }

    public void MoveRoadToLast() {
        // The two indices treat the list as a ring: with 3 pieces, first=0 and last=2, piece 0
        // moves to piece 2's z plus the offset, then last becomes 0 and first becomes 1.
        Vector3 tempPos = m_RoadsList[m_LastRoadIndex].transform.position;
        tempPos.z += m_RoadOffset;
        m_RoadsList[m_FirstRoadIndex].transform.position = tempPos;

        m_LastRoadIndex = m_FirstRoadIndex;
        m_FirstRoadIndex ++;
        if (m_FirstRoadIndex >= m_RoadsList.Count)
        {
            m_FirstRoadIndex = 0;
        }

        // Accumulates recycled road distance; with a road offset of 10 and a terrain offset of 30,
        // every third call shifts the deletion line and updates the terrain.
        m_TerrainOver += m_RoadOffset;
        if (m_TerrainOver >= m_TerrainOffset)
        {
            deleteTerrainZ += m_TerrainOffset;
            AddAndDelTerrains();

            // Set back to zero rather than reduced by m_TerrainOffset, so any distance beyond one
            // terrain length is not carried over.
            m_TerrainOver = 0;
        }
    }

    void OnGUI() {
        
    }

    // Update is called once per frame
    void Update () {
	}

    public void TryAgain() {


        for (int i=0;i<m_RoadsList.Count;i++)
        {
            Destroy(m_RoadsList[i]);
        }

        for (int i=0;i<m_TerrainList.Count;i++)
        {
            Destroy(m_TerrainList[i]);
        }

        // init recreates both lists and resets the indices, the distance counter and the deletion
        // line before rebuilding from the origin.
        m_RoadsList = null;
        m_TerrainList = null;

        init();
    }
}
