/*
 * Moves one traffic car forward at m_Speed. Each frame it casts a ray from its front bumper and
 * brakes harder the closer the hit. When the road is clear it eases back up to the speed given by
 * setSpeed. CarEnemyController spawns the car, sets its lane type and speed, and removes it when
 * it hits another traffic car.
 */
using UnityEngine;

public class CarEnemy : MonoBehaviour
{
    public float m_Speed;
    public float m_NewSpeed;
    public int m_Type;
    public CarEnemyController controller; // 这是当前车究竟对应哪个管理器
    public bool IsOver;
    Vector3 RayPos;
    float RayLength;
    BoxCollider BoxC;
    void Start()
    {
        BoxC = this.collider as BoxCollider;
        RayPos = transform.position;
        RayPos.z += BoxC.size.z / 2;
    }
    public void setSpeed(float speed)
    {
        m_Speed = speed;
        // m_NewSpeed is the cruising cap the car accelerates back to after braking.
        m_NewSpeed = m_Speed;
    }
    public void setType(int type)
    {
        m_Type = type;
    }
    void Update()
    {
        if (IsOver || GameData.IsGamePause)
        {
            return;
        }
        transform.Translate(Vector3.forward * Time.deltaTime * m_Speed);
        // The look-ahead grows with speed but stays between one and two headways: with Headway 5
        // and 20 m/s, 100 is clamped to 10.
        RayLength = m_Speed * GameData.Headway;
        RayLength = Mathf.Clamp(RayLength, GameData.Headway, GameData.Headway * 2);
        RayPos = transform.position;
        // Types 2 and 3 face backwards on a two-way road, so their front bumper is on the -z side
        // of the collider.
        if (GameData.roadType == RoadType.TwoWay)
        {
            if (m_Type == 2 || m_Type == 3)
            {
                RayPos.z -= BoxC.size.z / 2;
            }
            else
            {
                RayPos.z += BoxC.size.z / 2;
            }
        }
        else
        {
            RayPos.z += BoxC.size.z / 2;
        }
        RaycastHit hit;
        if (Physics.Raycast(RayPos, transform.forward, out hit, RayLength))
        {
            // Braking grows with closeness. Anywhere in range the car slows 10 per second. Inside
            // half the ray it slows another 20, is clamped to 1 to 90 km/h, and pushes the car
            // ahead 10 per second faster. Inside 0.3 of the ray it drops to the leader's speed,
            // then 10 more.
            if (hit.transform.tag!="Player"&&hit.transform != transform)
            {
                CarEnemy _carEnemy = hit.transform.gameObject.GetComponent<CarEnemy>();
                m_Speed-=Time.deltaTime*10;
                // 此处会检测到距离该物体距离
                if (hit.distance < RayLength * 0.5f)
                {
                    m_Speed -= Time.deltaTime * 20;
                    m_Speed = Mathf.Clamp(m_Speed, 1, GameData.FKMHtoMS(90));
                    _carEnemy.m_Speed += Time.deltaTime*10;
                }
                if (hit.distance < RayLength * 0.3f)
                {
                    if (m_Speed > _carEnemy.m_Speed)
                    {
                        m_Speed = _carEnemy.m_Speed;
                    }
                    m_Speed -= Time.deltaTime * 10;
                }

                if (m_Speed < 1)
                {
                    m_Speed = 1;
                }
            }
        }
        else
        {
            // With nothing ahead, speed recovers at 2 per second but never above m_NewSpeed.
            m_Speed += Time.deltaTime * 2;
            m_Speed = Mathf.Clamp(m_Speed, 1, m_NewSpeed);
        }
   }
    public void GameOver()
    {
        IsOver = true;
    }
    void OnCollisionEnter(Collision collInfo)
    {
        // Collisions are ignored during the controller's grace period after start or TryAgain.
        // After that, touching another traffic car removes this one.
        if (!controller.CheckCollCar())
        {
            return;
        }

        /* 这里不能再变成强制相撞了
          * 友方车辆之间也会碰撞
         */
        if (collInfo.gameObject.tag == "CarEnemy")
        {
            controller.deleteCar(this);
        }
    }
}
