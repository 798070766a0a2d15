/*
 * Drives the player's car in an endless-road racing scene: it spawns the chosen car model, turns
 * arrow-key or button toggles and device tilt into speed and steering, and moves the car forward
 * each frame. It recycles road segments as distance builds up, and it keeps the distance,
 * coin-time and speed labels current. GameOver freezes the scores, and Update then lets the car
 * roll on for a short time before it shows the result dialog and banks the bonus. init must run
 * before Update, and TryAgain runs it again after destroying the old car. Sound state and money
 * are saved through ES2, and leaderboard results are passed on to the Android activity.
 */
using UnityEngine;

public class PlayerCar : MonoBehaviour
{
	public GameObject m_CarObject = null;
	 
	/// <summary>
	/// Position where the car prefab is spawned in init.
	/// </summary>
	public Vector3 m_CarCurrPos;

	public float m_CarSpeed;

	/// <summary>
	/// Floor speed in km/h: the run starts at it, and braking or coasting never takes the speed
	/// below it.
	/// </summary>
	public float m_CarSpeedkmh;
	 
	private GameObject m_CarO;

	public UILabel SpeedLabel;

	public UILabel DistanceLabel;

	public UILabel MoneyTimeLabel;

	private float m_CarOverOffset = 0.0f;

	private float m_CarSideOffset = 0.0f;

	/// <summary>
	/// Seconds the car keeps rolling after game over; init sets it to 2.
	/// </summary>
	public float m_CarOverScond = 1.0f;

	// 控制的范围按键点击
	private bool IsTouchUpButton = false;

	private bool IsTouchDown = false;

	private bool IsGameOver = false;

	private bool IsPause = false;

	public float MaxSpeed = 200f;

	public float T100 = 8.4f;

	public float Handing = 10f;

	public float Braking = 5f;

	public float Reduce = 1f;

	/// <summary>
	/// Elapsed time on the acceleration curve; it is recomputed whenever braking or coasting
	/// changes the speed, so acceleration resumes from the current speed.
	/// </summary>
	float Tc = 0.0f;

	/// <summary>
	/// Curve constant chosen so that reaching Tc == T100 gives exactly 100 km/h; with MaxSpeed 200
	/// it is tan(π/4) = 1.
	/// </summary>
	float Vk = 0.0f;

	public float DistanceK;

	public float MoneyTimeK;

	public float AddCoinSpeed;

	public float DistanceScoreK = 10f;

	public float TimeScoreK = 5f;

	public UIButton TryAgainButton;

	public CarEnemyController carEnemyController;

	public Car m_Car;

	public UIToggle SoundToggle;

	public UIButton ResumeButton;

	public GameObject PauseDialog;

	public GameObject GameOverDialog;

	public AudioSource backAudio;

	public AudioSource EngineAudio;

	public AudioSource BrakAudio;

	public AudioSource OverAudio;

	private bool IsGameOverShow = false;

	public UILabel DistanceScore;
	
	public UILabel TimeScore;
	
	public UILabel BonusScore;

	private float DistanceF = 0f;

	/// <summary>
	/// Seconds spent at or above AddCoinSpeed, used for the time score.
	/// </summary>
	private float MoneyTime = 0f;

	private bool isOverAudioPlay = false;

	private int DistanceScoreI = 0;

	private int TimeScoreI = 0;

	private int BonusScoreI = 0;

	public SignInDialog Sign;

	// Use this for initialization
	void Start ()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("sendHandlerMessage", 6);
		jo.Call("sendHandlerMessage", 8);

		// Applies the saved sound setting before the round is built.
		SoundToggle.value = GameData.IsSound;
		if(GameData.IsSound)
		{
			Camera.main.audio.Play();
			EngineAudio.Play();
			NGUITools.soundVolume = 1;
		}
		else
		{
			Camera.main.audio.Stop();
			EngineAudio.Stop();
			NGUITools.soundVolume = 0;
		}

		init();
	}

	public void OnSound()
	{
		GameData.IsSound = !GameData.IsSound;
		// Persists the new setting so the next Start reads the same value.
		ES2.Save(GameData.IsSound, GameData.CarDataFilePath + "?tag=MainSound");
		if(GameData.IsSound)
		{
			Camera.main.audio.Play();
			EngineAudio.Play();
			NGUITools.soundVolume = 1;
		}
		else
		{
			Camera.main.audio.Pause();
			EngineAudio.Pause();
			NGUITools.soundVolume = 0;
		}
	}

	void init()
	{
		GameData.playerCar = this;

		transform.position = Vector3.zero;

		m_CarOverOffset = 0.0f;

		// Instantiates the selected car prefab from Resources/Game and parents it to this
		// transform, so every later Translate carries it along.
		m_CarO = (GameObject)Instantiate(Resources.Load("Game/" + GameData.carInfo.CarPrefabName), m_CarCurrPos, Quaternion.identity);
		
		CarFectory carFectory = new CarFectory();
		carFectory.GameChangeCar(m_CarO);

		
		// The selected car's stats replace the inspector defaults, so the curve constants below
		// use them.
		MaxSpeed = GameData.carInfo.CurrentSpeed;
		T100 = GameData.carInfo.CurrentT100;
		Handing = GameData.carInfo.CurrentHanding;
		Braking = GameData.carInfo.CurrentBraking;

		m_CarO.transform.parent = transform;
		m_Car = m_CarO.GetComponent<Car>();
		m_CarOverScond = 2.0f;
		IsTouchUpButton = false;
		IsTouchDown = false;
		IsGameOver = false;
		IsPause = false;
		GameData.IsGamePause = IsPause;
		isOverAudioPlay = false;
		Tc = 0.0f;
		Vk = Mathf.Tan(100f * 3.1415926f / 2f / MaxSpeed);
		m_CarSpeed = GameData.FKMHtoMS(m_CarSpeedkmh);
		// Inverse of the speed curve. With m_CarSpeedkmh 50 and MaxSpeed 200, tan(π/8) ≈ 0.414,
		// which gives Tc ≈ 3.48 s for T100 8.4.
		Tc = Mathf.Tan(m_CarSpeedkmh / MaxSpeed * 3.1415926f / 2f) / Vk * T100;

		// The dialogs are parked off-screen rather than disabled.
		TweenPosition.Begin(PauseDialog, 0.01f, new Vector3(1000, 0, 0));
		TweenPosition.Begin(GameOverDialog, 0.01f, new Vector3(10000, 0, 0));
		IsGameOverShow = false;

		DistanceLabel.text = string.Empty;
		DistanceF = 0f;
		MoneyTime = 0f; 

		DistanceScore.text = string.Empty;
		TimeScore.text = string.Empty;
		BonusScore.text = string.Empty;

		DistanceScoreI = 0;
		TimeScoreI = 0;
		BonusScoreI = 0;

		EngineAudio.pitch = 1;
		if(!EngineAudio.isPlaying)
		{
			EngineAudio.Play();
		}
	}

	void OnGUI()
	{
		if(m_CarO != null)
		{
			CheckInput();
		}
	}

	void CheckInput()
	{
		if(IsGameOver || IsPause)
			return;
		
	}

	// Update is called once per frame
	void Update ()
	{
		// Each key press and each release toggles its flag, so a flag is true only while the key
		// is held.
		if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			OnTouchUp();
		}

		if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			OnTouchUp();
		}

		if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			OnTouchDown();
		}
		
		if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			OnTouchDown();
		}
		
		
		if(IsGameOver) 
		{
			if(GameData.IsSound)
			{
				if(!OverAudio.isPlaying && !isOverAudioPlay)
				{
					OverAudio.Play();
					isOverAudioPlay = true;
				}
				
				BrakAudio.Stop();
				EngineAudio.Stop();
				backAudio.Stop();
			}
			
			// During the roll-on, the car keeps its last speed and still triggers road recycling.
			if(m_CarOverScond > 0)
			{
				if(GameData.IsSound)
				{
					audio.Stop();
				}
				
				transform.Translate(Vector3.forward * Time.deltaTime * m_CarSpeed);
				
				m_CarOverScond -= Time.deltaTime;
				
				m_CarOverOffset += Time.deltaTime * m_CarSpeed;
				
				if(m_CarOverOffset >= GameData.Road.m_RoadOffset)
				{
					m_CarOverOffset -= GameData.Road.m_RoadOffset;
					GameData.Road.MoveRoadToLast();
				}
			}
			
			if(m_CarOverScond <= 0.0f)
			{
				carEnemyController.GameOver();
				
				// IsGameOverShow makes sure the bonus is added to the money and saved only once
				// per run.
				if(!IsGameOverShow)
				{
					TweenPosition.Begin(GameOverDialog, 0.01f, Vector3.zero);
					IsGameOverShow = true;
					GameData.Money += BonusScoreI;
					ES2.Save(GameData.Money, GameData.CarDataFilePath + "?tag=MainMoney");
				}
			}
			
			return;
		}
		
		if(IsPause)
			return;
		
		// Tilt is clamped to ±MobileVerticalAngleMax before steering; the arrow keys then add a
		// fixed ±0.3 call on top.
		m_CarSideOffset = Input.acceleration.x;
		m_CarSideOffset = Mathf.Clamp(m_CarSideOffset, -1.0f * GameData.MobileVerticalAngleMax, GameData.MobileVerticalAngleMax);
		
		m_Car.CarRoate(m_CarSideOffset, m_CarSpeed, Handing);
		
		if(Input.GetKey(KeyCode.RightArrow))
		{
			m_Car.CarRoate(0.3f, m_CarSpeed, Handing);
		}
		
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			m_Car.CarRoate(-0.3f, m_CarSpeed, Handing);
		}
		
		
		
		SpeedLabel.text = string.Empty + GameData.IMStoKMH(m_CarSpeed) + " km/h";
		DistanceLabel.text = DistanceF.ToString("0.00") + "km";
		
		
		// Distance is the forward z position in km, since init resets the position to zero.
		DistanceF = transform.position.z / 1000f;
		MoneyTimeLabel.text = MoneyTime.ToString("0.00") + "s";
		
		if(m_CarSpeed >= GameData.FKMHtoMS(AddCoinSpeed))
		{
			MoneyTime += Time.deltaTime;
		}
		
		
		if(IsTouchUpButton)
		{
			Tc += Time.deltaTime;
			// Speed follows atan(Tc/T100·Vk)·2/π·MaxSpeed km/h. It reaches 100 at Tc = T100 and
			// only approaches MaxSpeed. For example, with MaxSpeed 200 and T100 8.4, Tc 8.4 gives
			// 100 km/h.
			m_CarSpeed = GameData.FKMHtoMS(Mathf.Atan(Tc / T100 * Vk) * 2 / 3.1415926f * MaxSpeed);
			
			
			m_Car.UpAndDown(-1f);
			
			if(GameData.IsSound)
			{
				BrakAudio.Stop();
				backAudio.Stop();
				// Pitch runs from 1 at standstill to 2 at MaxSpeed.
				EngineAudio.pitch = m_CarSpeed / GameData.FKMHtoMS(MaxSpeed) + 1;
				
				if(!EngineAudio.isPlaying)
				{
					EngineAudio.Play();
				}
			}
		}
		
		// Both flags can be set in the same frame, in which case the car accelerates first and
		// then brakes.
		if(IsTouchDown)
		{
			if(m_CarSpeed > GameData.FKMHtoMS(m_CarSpeedkmh))
			{
				// Removes 100/Braking km/h each second: Braking 5 removes 20 km/h per second.
				m_CarSpeed -= Time.deltaTime * GameData.FKMHtoMS(100f / Braking);
				
				if(m_CarSpeed < GameData.FKMHtoMS(m_CarSpeedkmh))
				{
					m_CarSpeed = GameData.FKMHtoMS(m_CarSpeedkmh);
				}
				
				Tc = Mathf.Tan(GameData.FMStoKMH(m_CarSpeed) / MaxSpeed * 3.1415926f / 2f) / Vk * T100;
			}
			m_Car.UpAndDown(1f);
			
			if(GameData.IsSound)
			{
				EngineAudio.pitch = m_CarSpeed / GameData.FKMHtoMS(MaxSpeed) + 1;
				if(!BrakAudio.isPlaying)
				{
					BrakAudio.Play();
				}
			}
		}
		
		// With no input held, the car coasts down by Reduce per second toward the floor speed.
		if(!IsTouchDown && !IsTouchUpButton)
		{
			if(GameData.IsSound)
			{
				BrakAudio.Stop();
			}
			if(m_CarSpeed > GameData.FKMHtoMS(m_CarSpeedkmh))
			{
				m_CarSpeed -= Time.deltaTime * Reduce;
				
				if(m_CarSpeed < GameData.FKMHtoMS(m_CarSpeedkmh))
				{
					m_CarSpeed = GameData.FKMHtoMS(m_CarSpeedkmh);
				}
				
				Tc = Mathf.Tan(GameData.FMStoKMH(m_CarSpeed) / MaxSpeed * 3.1415926f / 2f) / Vk * T100;
			}
		}
		
		
		transform.Translate(Vector3.forward * Time.deltaTime * m_CarSpeed);
		
		m_CarOverOffset += Time.deltaTime * m_CarSpeed;
		
		// Each time a full segment length has been covered, the leftover is kept and one segment
		// is moved to the end of the road.
		if(m_CarOverOffset >= GameData.Road.m_RoadOffset)
		{
			m_CarOverOffset -= GameData.Road.m_RoadOffset;
			GameData.Road.MoveRoadToLast();
		}
	}

	public void OnTouchUp()
	{
		IsTouchUpButton = !IsTouchUpButton;
	}

	public void OnTouchDown()
	{
		IsTouchDown = !IsTouchDown;
	}

	public void GameOver()
	{
		IsGameOver = true;

		// Casts truncate the values. For example, 2.5 km × 10 = 25 and 12.3 s × 5 = 61, so the
		// bonus is 86.
		DistanceScoreI = (int) (DistanceF * DistanceScoreK);
		DistanceScore.text = string.Empty + DistanceScoreI;

		TimeScoreI = (int) (MoneyTime * TimeScoreK);
		TimeScore.text = string.Empty + TimeScoreI;

		BonusScoreI = DistanceScoreI + TimeScoreI;
		BonusScore.text = string.Empty + BonusScoreI;
	}

	public void GamePause()
	{
		// Pausing is ignored once the game is over.
		if(IsGameOver)
			return;

		IsPause = !IsPause;
		GameData.IsGamePause = IsPause;
		
		if(IsPause)
		{
			TweenPosition.Begin(PauseDialog, 0.01f, Vector3.zero);
			
			if(GameData.IsSound)
			{
				Camera.main.audio.Pause();
				EngineAudio.Pause();
				
			}
		}
		else
		{
			TweenPosition.Begin(PauseDialog, 0.01f, new Vector3(1000, 0, 0));
			if(GameData.IsSound)
			{
				Camera.main.audio.Play();
				EngineAudio.Play();
				
			}
		}
	}

	public void TryAgain()
	{
		// The old car is destroyed before init spawns a new one, and the road and enemies reset
		// after the position is zeroed.
		Destroy(m_CarO);
		init();
		GameData.Road.TryAgain();
		carEnemyController.TryAgain();
	}

	public void Garage()
	{

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("sendHandlerMessage", 7);
		GameData.LoadScene("SelectCar", true);
	}

	public void UploadBoard()
	{

		// Unauthenticated users see the sign-in dialog first; the score is reported only after
		// authentication succeeds.
		if(!UnityEngine.Social.localUser.authenticated)
		{
			Sign.Show();
			UnityEngine.Social.localUser.Authenticate(success =>
		   {
				if (!success) 
				{
					Sign.ShowMeg("Authentication failed");
				}
		   		else
				{
					Sign.Hide();
					UnityEngine.Social.ReportScore(BonusScoreI, "YOUR_LEADERBOARD_ID", suc => 
				    {
						Debug.Log ("************Upload success = " + BonusScoreI); 
						// The report result goes to the Android activity as 10 on success and 11
						// on failure.
						int msgWhat = 10;

						if(suc)
							msgWhat = 10;
						else msgWhat = 11;

						AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
						jo.Call("sendHandlerMessage", msgWhat);								
					});
				}
		   });
		}
		else
		{
			// Reports the current bonus with the same 10/11 result message as the authenticated
			// path.
			UnityEngine.Social.ReportScore(BonusScoreI, "YOUR_LEADERBOARD_ID", success => 
		    {
				Debug.Log ("************Upload success = " + BonusScoreI); 
				int msgWhat = 10;
				if(success)
					msgWhat = 10;
				else msgWhat = 11;
				
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("sendHandlerMessage", msgWhat);								
			});
		}
		
	}
}
