/// <summary>
/// Sets up the main menu camera. On Awake it loads the music and sound switches from PlayerPrefs
/// into _GlobalData and starts or stops the menu music. It also picks a random background material
/// and shares that choice with the menu wall. _RotateEvent forwards rotation steps to the wall, and
/// pausing the app pauses the music.
/// </summary>
[System.Serializable]
public class _MainMenu_Test :UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject WallMenu;
	public UnityEngine.Material[] backgroundMat;
	public UnityEngine.GameObject versionText;
	public UnityEngine.GameObject copyrightText;
	private int temp;
	public _MainMenu_Test() {
		temp =  1;
	}
	public virtual  void Awake() {
		camera.backgroundColor =  UnityEngine.Color.black;
		if (UnityEngine.PlayerPrefs.HasKey("enableBackgroundMusic")) {
			// A saved value replaces the global default only when its key exists.
			_GlobalData.enableBackgroundMusic =  UnityEngine.PlayerPrefs.GetInt("enableBackgroundMusic",  _GlobalData.enableBackgroundMusic);
		}
		_AudioControl(_GlobalData.enableBackgroundMusic);
		if (UnityEngine.PlayerPrefs.HasKey("enableGameSound")) {
			_GlobalData.enableGameSound =  UnityEngine.PlayerPrefs.GetInt("enableGameSound",  _GlobalData.enableGameSound);
		}
		_SetBackgroundMaterial();
	}
	public virtual  void _SetBackgroundMaterial() {
		if (backgroundMat.Length >  0) {
			// Integer Random.Range excludes the upper bound, so the index is always a valid slot
			// in backgroundMat.
			var backgroundIndex =  UnityEngine.Random.Range(0, backgroundMat.Length);
			var background =  transform.Find("background");
			if (background != null) {
				background.renderer.material = backgroundMat[backgroundIndex];
			}
			if (WallMenu != null && WallMenu.active) {
				// The wall receives the same index, so its bricks use the matching slot of its own
				// wallMaterials.
				WallMenu.SendMessage("_SetMaterial", backgroundIndex);
			}
			if (backgroundIndex == 0 || backgroundIndex == 1) {
				if (versionText != null) {
					versionText.renderer.material.color =  UnityEngine.Color.black;
				}
				if (copyrightText != null) {
					copyrightText.renderer.material.color =  UnityEngine.Color.black;
				}
			}
		}
	}
	public virtual  void _RotateEvent(int   step) {
		// Steps 0 and 3 each toggle the fist renderer, so it alternates between shown and hidden.
		if (step == 0 ||  step == 3) {
			var fist =  transform.Find("PS_Fist");
			if (fist != null) {
				fist.renderer.enabled = !fist.renderer.enabled;
			}
		}
		if (WallMenu != null) {
			WallMenu.SendMessage("_RotateEvent", step);
		}
	}
	public virtual  void OnApplicationPause(bool   bPause) {
		// Acts only when music is enabled, so a muted menu stays silent after resume.
		if (_GlobalData.enableBackgroundMusic != 0 &&
				audio != null) {
			if (bPause) {
				audio.Pause();
			}
			else {
				audio.Play();
			}
		}
	}
	public virtual  void _AudioControl(int   enableAudio) {
		if (audio != null) {
			if (enableAudio != 0) {
				audio.Play();
			}
			else {
				audio.Stop();
			}
		}
	}
	public virtual  void Main() {
	}
}
