/*
 * Transitional scene that starts an async load of GameData.SceneName and shows a progress bar
 * meanwhile. The shared audio object is kept for the selection scenes and destroyed for Game and
 * Main.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	public GameObject progress ;

	private UISlider progressC ;

	private AsyncOperation async ;

	private float proValue ;

	void Awake(){
	}

	void Start () {

		if(GameData.SceneName == "SelectCar" || GameData.SceneName == "SelectRoad"){
			if(GameData.AudioObject != null){
				DontDestroyOnLoad(GameData.AudioObject ) ;
			}
		}
		if(GameData.SceneName == "Game"){
			Destroy(GameData.AudioObject);
			GameData.AudioObject =null;
		}
		if(GameData.SceneName == "Main"){
			Destroy(GameData.AudioObject);
			GameData.AudioObject =null;
		}

		// progressC is set after the coroutine starts; Update first runs only after Start has
		// finished, so it is ready by then.
		StartCoroutine(loadScene(GameData.SceneName) );

		progressC = progress.GetComponent<UISlider>() ;
	}

	// Update is called once per frame
	void Update () {

		progressC.value = proValue ;

		// The bar comes from a per-frame counter rather than from the load operation: it rises by
		// 0.01 each frame and stops at 0.99.
		proValue += 0.01f ;

		if(proValue >= 1.0f){
			proValue = 0.99f ;
		}
	}


	IEnumerator loadScene(string name){
		async = Application.LoadLevelAsync(name) ;
		yield return async ;
	}


}
