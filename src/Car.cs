/*
 * Drives the player car's visuals and sideways motion. CarRoate turns a side input and a speed
 * into lean and steer angles, plus a sideways step that keeps x within -5 to 5. UpAndDown sets a
 * pitch, and Update eases the car and its body toward these angles. Hitting a CarEnemy can call
 * GameOver on both cars.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
    public float AccAngle = 3f;
    public float WheelSheerAngle = 10f;
    public float BodyworkSheerAngle = 10f;
    public float WheelSpeed = 30f;
    public float BodyworkVerticalAngle = 10;
    public float CarAngleSpeedMax = 160;
    public float CarHandlingK = 0.1f;
    public GameObject LFWheel, RFWheel;
    public GameObject CarObject, CarBodyObject;
    /// <summary>
    /// Pitch set by UpAndDown. Update zeroes it after applying it, so it must be set again every
    /// frame to hold the tilt.
    /// </summary>
    private float AccAngleOffset;
    private float WheelSheerAngleOffset;
    private float BodyworkSheerAngleOffset;
    private float BodyworkVerticalAngleOffset;
    /// <summary>
    /// Sideways distance moved in the last CarRoate call, read back through getDtV.
    /// </summary>
    private float DtV;
    void Start()
    {
    }
    void Update()
    {
        // 这是整个车整体的倾斜角度
        CarObject.transform.rotation = Quaternion.Slerp(CarObject.transform.rotation, Quaternion.Euler(0, BodyworkSheerAngleOffset, 0), Time.deltaTime * 25);

        // 这是车身子物体的倾斜角度
        CarBodyObject.transform.rotation = Quaternion.Slerp(CarBodyObject.transform.rotation, Quaternion.Euler(AccAngleOffset, BodyworkSheerAngleOffset, BodyworkVerticalAngleOffset), Time.deltaTime * 25);
        // The wheels snap straight to the steer angle, while the car and body above ease toward
        // theirs at rate deltaTime * 25.
        LFWheel.transform.rotation = Quaternion.Euler(0, WheelSheerAngleOffset, 0);
        RFWheel.transform.rotation = Quaternion.Euler(0, WheelSheerAngleOffset, 0);
        GameData.CarWheelSpeed = WheelSpeed;

        AccAngleOffset = 0;
    }
    /// <summary>
    /// 控制车身横向位移
    /// 并计算车身倾斜角度
    /// 控制当前游戏人物是否能在跑道内
    /// 控制车头偏转
    /// </summary>
    /// <param name="m_CarSpeed">M/S</param>
    public void CarRoate(float m_CarSideOffset, float m_CarSpeed, float Handing)
    {
        // Speed is capped at CarAngleSpeedMax in km/h, then turned back to m/s for the step below.
        float CarSpeed = GameData.FMStoKMH(m_CarSpeed);
        if (CarSpeed > CarAngleSpeedMax)
        {
            CarSpeed = CarAngleSpeedMax;
        }
        CarSpeed = GameData.FKMHtoMS(CarSpeed);
        // Each angle scales linearly with the side input: when m_CarSideOffset equals
        // MobileVerticalAngleMax, the full configured angle (10 by default) is used, and half that
        // input gives 5.
        BodyworkVerticalAngleOffset = ((BodyworkVerticalAngle / GameData.MobileVerticalAngleMax) * m_CarSideOffset);
        BodyworkSheerAngleOffset = ((BodyworkSheerAngle / GameData.MobileVerticalAngleMax) * m_CarSideOffset);
        WheelSheerAngleOffset = ((WheelSheerAngle / GameData.MobileVerticalAngleMax) * m_CarSideOffset);

        // 这是角度转弧度
        // 转向转换
        float reading = Handing / GameData.MobileVerticalAngleMax * m_CarSideOffset * Mathf.Deg2Rad;

        // Sideways step for this frame. If reading is 45 degrees, tan is 1, so at 20 m/s and
        // deltaTime 0.02 the car moves 0.4 units.
        DtV = Time.deltaTime * (Mathf.Tan(reading) * CarSpeed);

        // 计算车体偏转
        transform.Translate(Vector3.right * DtV);
        Vector3 pos = transform.position;
        // At either edge, lean and roll go to zero so the body stops tilting, while the wheels
        // keep their steer.
        pos.x = Mathf.Clamp(pos.x, -5, 5);
        transform.position = pos;
        if (pos.x == 5 || pos.x == -5)
        {
            BodyworkSheerAngleOffset = 0;
            BodyworkVerticalAngleOffset = 0;
        }
    }
    public float getDtV()
    {
        return DtV;
    }
    public void UpAndDown(float offset)
    {
        AccAngleOffset = AccAngle * offset;
    }
    void OnCollisionEnter(Collision collisionInfo)
    {
        // 如果碰到的物体是代理
        if (collisionInfo.gameObject.tag == "CarEnemy")
        {
            // The hit is ignored unless GameData.CheckCarSpeed passes. Otherwise the player is
            // parented to the hit car so it moves with it, and GameOver is called on that car and
            // on GameData.playerCar.
            if (!GameData.CheckCarSpeed())
            {
                return;
            }
            CarEnemy carEnemy = collisionInfo.gameObject.GetComponent<CarEnemy>();
            transform.parent = carEnemy.transform;
            carEnemy.GameOver();
            GameData.playerCar.GameOver();
        }
    }
}
