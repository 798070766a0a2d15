/*
 * Spawns and culls traffic cars around the player. Update waits out m_addEnemyTime, then each
 * frame spawns a car into one of four lanes a set distance ahead. It may also hold one lane to the
 * player's speed, and it destroys cars far behind or far ahead. CheckCarDistance derives a headway
 * from the player's speed and sideways step and shares it through GameData.Headway, which traffic
 * cars use for their look-ahead. GameOver freezes every tracked car, and TryAgain clears them and
 * resets the timers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarEnemyController : MonoBehaviour
{
    public Vector3[] tmpCarPos;
    public GameObject[] m_CarPrefab;
    public float CarOffset = 80;
    public float CarOffsetMax = 200;
    public float npc_SpeedMin = 30;
    public float npc_SpeedMax = 180;
    public float Headway = 5;
    public float CheckAddTime = 5;
    public float ResponseK = 100; // 角度响应的参数
    public float AddTime = 0.2f;
    /// <summary>
    /// Countdown to the next spawn, reset to AddTime each time a car is added.
    /// </summary>
    float m_AddTime = 1;
    /// <summary>
    /// Initial delay in seconds before any spawning or culling starts. TryAgain does not reset it.
    /// </summary>
    public float m_addEnemyTime;
    public int m_MaxEnemy;
    public PlayerCar playerCar;
    bool IsGameOver;
    List<CarEnemy> m_CarEnemys;

    // 4车超车
    float FourOffset;
    /// <summary>
    /// Lane chosen by CheckFour. It stays held until the player has travelled FourOffset further.
    /// </summary>
    int FourIndex;
    /// <summary>
    /// Seconds since init while running. CheckCollCar compares it with CheckAddTime.
    /// </summary>
    float AddCarTime;
    void Start()
    {
        init();
    }
    void init()
    {
        m_CarEnemys = new List<CarEnemy>();
        IsGameOver = false;
        m_AddTime = AddTime;
        FourOffset = 0;
        FourIndex = 0;
        AddCarTime = 0;
    }
    void Update()
    {
        if (IsGameOver || GameData.IsGamePause)
        {
            return;
        }
        m_AddTime -= Time.deltaTime;
        AddCarTime += Time.deltaTime;
        if (m_addEnemyTime <= 0)
        {
            CheckAndAddEnemy();
            CheckFour();
            CheckAndDeleEnemy();
        }
        else
        {
            m_addEnemyTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// 检测车与玩家的距离 超过一定距离之后就直接销毁
    /// </summary>
    void CheckAndDeleEnemy()
    {
        for (int i = 0; i < m_CarEnemys.Count; i++)
        {
            float distance = m_CarEnemys[i].transform.position.z - playerCar.transform.position.z;
            // Cars 10 or more units behind the player, or more than CarOffsetMax ahead, are
            // destroyed.
            if (distance<=-10||distance>CarOffsetMax)
            {
                Destroy(m_CarEnemys[i].gameObject);
                m_CarEnemys.Remove(m_CarEnemys[i]);
            }
        }
    }
    void CheckAndAddEnemy()
    {
        if (m_CarEnemys.Count >= m_MaxEnemy)
        {
            return;
        }

        if (m_AddTime > 0)
        {
            return;
        }
        m_AddTime = AddTime;
        // carType is both the lane index into tmpCarPos and the type stored on the car, so
        // tmpCarPos needs four entries.
        int carType = Random.Range(0, 4);
        Vector3 newpos = tmpCarPos[carType];
        int _carRand = Random.Range(0, m_CarPrefab.Length);
        newpos.z = CarOffset + playerCar.transform.position.z;
        GameObject go = (GameObject)GameObject.Instantiate(m_CarPrefab[_carRand], newpos, Quaternion.identity);
        go.transform.parent = this.transform;
        if (GameData.roadType == RoadType.TwoWay)
        {
            if (carType == 2 || carType == 3)
            {
                go.transform.rotation = Quaternion.Euler(0, 180, 0);
                // Oncoming cars in two-way mode start 100 further ahead; the shift goes into newpos,
                // which the lane loop below starts from and places the car at.
                newpos.z += 100;
            }
        }

        if (go != null)
        {
            CarEnemy carEnemy = go.GetComponent<CarEnemy>();
            carEnemy.setType(carType);
            Vector3 lastEnemy;

            // Each earlier car in the same lane pushes the spawn point back by a headway, in list
            // order. Starting from 80 with cars at 90 and 50 and headway 5, the first gives 95 and
            // the second gives 100.
            for (int i = 0; i < m_CarEnemys.Count; i++)
            {
                if (m_CarEnemys[i].m_Type==carType)
                {
                    lastEnemy = m_CarEnemys[i].transform.position;
                    if (lastEnemy.z > newpos.z)
                    {
                        newpos.z = lastEnemy.z + CheckCarDistance();
                    }
                    else
                    {
                        newpos.z = newpos.z + CheckCarDistance();
                    }
                }
            }
            go.transform.position = newpos;
            carEnemy.controller = this;
            m_CarEnemys.Add(carEnemy);
            // Speed is drawn between km/h bounds and stored in m/s.
            float speed = Random.Range(GameData.FKMHtoMS(npc_SpeedMin), GameData.FKMHtoMS(npc_SpeedMax));
            carEnemy.setSpeed(speed);
        }
    }

    // 所有的距离该物体有个指定的距离 这个距离等于 当前车辆车速 * 当前车辆反应速度
    // 考虑到车辆偏转幅度 会导致超车时间不同

    float CheckCarDistance()
    {
        // The absolute DtV is clamped to 5 to 6 and divides RoadWidthLimt. That result, times v,
        // times v*ResponseK/10, is clamped to 5 to 10, so the headway is always between 5 and 10.
        float sideStep = playerCar.m_Car.getDtV();
        if (sideStep < 0)
        {
            sideStep *= -1;
        }
        sideStep = Mathf.Clamp(sideStep, 5, 6);
        float offset = GameData.RoadWidthLimt / sideStep;
        float _headway = offset * playerCar.m_CarSpeed * (playerCar.m_CarSpeed * ResponseK / 10);
        _headway = Mathf.Clamp(_headway, 5, 10);
        // Calling this also publishes the headway to GameData, which changes every traffic car's
        // ray length.
        Headway = _headway;
        GameData.Headway = _headway;
        return Headway;
    }

    /// <summary>
    /// 给4车组车辆指定增加速度
    /// </summary>
    void CheckFour()
    {
        if (FourOffset <= 0)
        {
            int[] carCount = new int[4];
            // Counts cars per lane in a window one headway wide, centred on the spawn distance.
            float carMinPosZ = playerCar.transform.position.z + CarOffset - (CheckCarDistance() / 2);
            float carMaxPosZ = playerCar.transform.position.z + CarOffset + (CheckCarDistance() / 2);
            for (int i = 0; i < m_CarEnemys.Count; i++)
            {
                Vector3 _pos = m_CarEnemys[i].transform.position;
                if (_pos.z >= carMinPosZ && _pos.z <= carMaxPosZ)
                {
                    carCount[m_CarEnemys[i].m_Type]++;
                }
            }
            // Only when all four lanes are occupied is the least-filled lane picked, with the
            // lowest index winning ties. That lane is then held for one headway of player travel.
            bool IsFour = carCount[0] > 0 && carCount[1] > 0 && carCount[2] > 0 && carCount[3] > 0;
            if (IsFour)
            {
                int minCount = carCount[0];
                int index = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (carCount[i] < minCount)
                    {
                        minCount = carCount[i];
                        index = i;
                    }
                }
                FourIndex = index;
                FourOffset = Headway;
            }
        }
        else
        {
            float carMinPosZ = playerCar.transform.position.z + CarOffset - (CheckCarDistance() / 2);
            for (int i = 0; i < m_CarEnemys.Count; i++)
            {
                if (m_CarEnemys[i].m_Type == FourIndex)
                {
                    // Cars in the held lane at or past the window's near edge are set to the
                    // player's speed each frame until FourOffset runs out.
                    if (m_CarEnemys[i].transform.position.z >= carMinPosZ)
                    {
                        m_CarEnemys[i].m_Speed = playerCar.m_CarSpeed;
                    }
                }
            }
            FourOffset -= playerCar.m_CarSpeed * Time.deltaTime;
        }
    }
    /// <summary>
    /// 游戏结束
    /// </summary>

    public void GameOver()
    {
        // Repeat calls do nothing; otherwise every tracked car is frozen.
        if (IsGameOver)
        {
            return;
        }
        IsGameOver = true;

        for (int i = 0; i < m_CarEnemys.Count; i++)
        {
            m_CarEnemys[i].GameOver();
        }
    }
    public void TryAgain()
    {
        // 清空所有车辆
        for (int i = 0; i < m_CarEnemys.Count; i++)
        {
            Destroy(m_CarEnemys[i].gameObject);
        }
        // init builds a fresh list and resets the spawn and grace timers.
        m_CarEnemys = null;
        init();
    }

    /// <summary>
    /// 删除某辆车
    /// </summary>
    public void deleteCar(CarEnemy car)
    {
        // Called by a traffic car when it collides with another one.
        m_CarEnemys.Remove(car);
        Destroy(car.gameObject);
    }
    public bool CheckCollCar()
    {
        // True once the run has lasted CheckAddTime seconds, not counting paused or game-over
        // frames.
        return AddCarTime >= CheckAddTime;
    }
}
