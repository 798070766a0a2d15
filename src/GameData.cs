/*
 * Global static state shared across scenes: references to the player car, the road, the car
 * factory and the live car record, together with tuning constants and scene-loading helpers. Any
 * script may read or change these fields directly.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI ;
 
 /*路段朝向 */
public enum RoadType{//用来保存路段方向
	OneWay = 1 , //单向
	TwoWay = 2 , //双向 两条路
	};

public enum RoadItle// 选择公路
{
	One,			//草原
	Two,			//沙漠
	Three,			//雪地
	Four,			// 冰川
	None
}

public class GameData : MonoBehaviour {

	/*主角*/
	public static PlayerCar playerCar ; // 给角色car script 的引用 ， 最重要的引用

	public static List<GameObject> CarPrefab ;

	public static int CarIndex ;

	public static RoadScript Road ; //道路 script 的引用 ， 最重要的引用

	public static CarFectory carFectory ;

	public static CarInfo carInfo ;

	public static int Money ;

	public static GameObject AudioObject ;

	public static bool IsGamePause ;

	/*汽车路段规则数据*/
	public static float RoadWidthLimt = 3 ;
	public static float CarTrunSpeed = 5 ;
	public static float CarLeight = 5f ;//急转弯碰撞力度系数
	public static float CarMinCollSpeed = 20 ;//碰撞最小的速度 km/h
	public static float CarWheelSpeed = 500 ;//车轮转动的速度
	public static float MobileVerticalAngleMax = 0.33f ;//手机最大的偏移量系数

	public static RoadType roadType = RoadType.OneWay ;
	
	public static RoadItle roadItle = RoadItle.One ;

	public static List<GameObject> DontDestoryObjects = new List<GameObject>() ;

	public static float Headway = 10 ; //下一个路口生成的距离
	
	public static string SceneName = string.Empty ;

	/// <summary>
	/// Single save file that holds every ES2 tag the car code writes.
	/// </summary>
	public static string CarDataFilePath = Application.persistentDataPath + "/" + "CarData.sa" ;

	public static bool IsSound = true ;

	public static bool IsGoogleService = false ;

	/*
	 * 静态方法库
	 */

	public static void SendMeg(string name){
		// Sends the named button press to playerCar, which must already be set; any other name is
		// ignored.
		if(name == "UPButton"){
			playerCar.OnTouchUp();
		}
		if(name == "DOWNButton"){
			playerCar.OnTouchDown();
		}

	}

	/// <summary>
	/// Stores the target scene and opens the "Loading" scene, which reads SceneName. With destory
	/// false, each listed object is detached first, because DontDestroyOnLoad works only on root
	/// objects; with true, the list is replaced by an empty one.
	/// </summary>
	public static void LoadScene(string sceneName, bool destory = true ){
		if(destory){
			DontDestoryObjects = new List<GameObject>() ;
		}else{
			for(int i = 0 ; i < DontDestoryObjects.Count ; i++){
				DontDestoryObjects[i].transform.parent = null ;
				DontDestroyOnLoad(DontDestoryObjects[i]);
			}
		}
		SceneName = sceneName ;
		Application.LoadLevel("Loading") ;
	}
	
	
	public static float FKMHtoMS(float kmh){ //将 km/h 转换成 m/s
		kmh = kmh / 3.6f ;
		return kmh ;
	}
	
	public static float FMStoKMH(float ms){ // 将 m/s 转换成 km/h
		ms = ms * 3.6f ;
		return ms ;
	}
	
	/// <summary>
	/// Integer versions truncate: 100 km/h gives 27.77 m/s, returned as 27.
	/// </summary>
	public static int IKMHtoMS(float kmh){
		kmh = kmh / 3.6f ;
		return (int)kmh ;
	}
	
	public static int IMStoKMH(float ms ){
		ms = ms * 3.6f ;
		return (int)ms ;
	}
	
	
	/// <summary>
	/// m_CarSpeed is treated as m/s; for example, 5 m/s is 18 km/h, which is below 20, so the check
	/// returns false.
	/// </summary>
	public static bool CheckCarSpeed(){
		return CarMinCollSpeed <= FMStoKMH(playerCar.m_CarSpeed) ; 
	}


}
