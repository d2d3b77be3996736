/// <summary>
/// Handles a menu brick. _OnMouseDown plays a click effect and then acts on the game object's name:
/// it forwards to a parent menu handler, toggles a setting flag, runs a press-and-restore text
/// effect, sinks the brick, or pushes it away from the camera. Update hides the brick once it falls
/// below y = -5. It also shows only the children facing the right way relative to the camera.
/// </summary>
[System.Serializable]
public class _BrickButton :UnityEngine.MonoBehaviour {
	public UnityEngine.GameObject clickEffectPrefab;
	/// <summary>
	/// Holds the colour of the last text child seen. _ClickDownEffectBack later puts this one
	/// colour back on every text child.
	/// </summary>
	private UnityEngine.Color originColor;
	/// <summary>
	/// Guards _ClickDownEffect so a second click within the 0.5 s restore delay cannot shrink the
	/// children twice.
	/// </summary>
	private bool bIsClickedOpenFeint;
	/// <summary>
	/// Flipped by MButton1 and MButton3. While it is true, the press effect of the remaining named
	/// button is skipped.
	/// </summary>
	private bool isSetting;
	public _BrickButton() {
	}
	public virtual  void _OnMouseDown() {
		print("OnMouseDown : " + gameObject.name);
		_ClickEffect();
		if (gameObject.name == "MButton1") {
			isSetting = !isSetting;
			gameObject.transform.parent.gameObject.SendMessage("_MButton1");
		}
		else if (gameObject.name == "MButton2") {
			gameObject.transform.parent.gameObject.SendMessage("_MButton2");
		}
		else if (gameObject.name == "MButton3") {
			isSetting = !isSetting;
			gameObject.transform.parent.gameObject.SendMessage("_MButton3");
		}
		else if (gameObject.name == "OpenFeint") {
			if (!isSetting) {
				_ClickDownEffect();
			}
		}
		else if (gameObject.name == "DownButton") {
			_Down();
		}
		else {
			_Push();
		}
	}
	public virtual  void _SetTextColor(UnityEngine.Color   textcolor) {
		// Acts only in play mode; only children tagged text that have a material get the colour.
		if (UnityEngine.Application.isPlaying) {
			foreach (UnityEngine.Transform childTransform in  transform) {
				if (childTransform.gameObject.tag == "text" &&
						childTransform.renderer != null &&
						childTransform.renderer.material != null) {
					childTransform.renderer.material.color = textcolor;
				}
			}
		}
	}
	public virtual  void _Down() {
		if (gameObject != null) {
			gameObject.transform.parent.gameObject.SendMessage("_PlayAudio", 1);
			var position = transform.position;
			// Lowers the brick by 0.12 units on every call, with no lower limit.
			position.y = transform.position.y - 0.12f;
			transform.position = position;
		}
	}
	public virtual  void _Push() {
		// Only bricks with a rigidbody are pushed.
		if (gameObject != null &&
				gameObject.rigidbody != null) {
			gameObject.transform.parent.gameObject.SendMessage("_PlayAudio", 1);
			var direction = transform.position - UnityEngine.Camera.main.transform.position;
			direction.Normalize();
			// Moves 0.2 units along the camera-to-button line, in world space.
			transform.position += direction * 0.2f;
		}
	}
	public virtual  void _ClickEffect() {
		if (clickEffectPrefab != null) {
			UnityEngine.GameObject clickEffect =  (UnityEngine.GameObject)UnityEngine.Object.Instantiate(clickEffectPrefab, clickEffectPrefab.transform.position, clickEffectPrefab.transform.rotation);
			global::_ClickEffect scriptCore =  (global::_ClickEffect)clickEffect.GetComponent("_ClickEffect");
			if (scriptCore != null) {
				// The effect coroutine runs on the new object's own script, at the current mouse
				// position.
				scriptCore.StartCoroutine(scriptCore._ClickEffect(new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y)));
			}
		}
	}
	public virtual  void _ClickDownEffect() {
		if (bIsClickedOpenFeint) {
			return ;
		}
		bIsClickedOpenFeint =  true;
		foreach (UnityEngine.Transform childTransform in  transform) {
			if (childTransform.gameObject.tag == "text" &&
					childTransform.renderer != null &&
					childTransform.renderer.material != null) {
				originColor =  childTransform.renderer.material.color;
				childTransform.renderer.material.color =  UnityEngine.Color.black;
			}
			// Every child shrinks to 80%. After 0.5 s, _ClickDownEffectBack divides by 0.8, which
			// restores the original scale.
			childTransform.localScale *=  0.8f;
		}
		Invoke("_ClickDownEffectBack", 0.5f);
	}
	public virtual  void _ClickDownEffectBack() {
		bIsClickedOpenFeint =  false;
		foreach (UnityEngine.Transform childTransform in  transform) {
			if (childTransform.gameObject.tag == "text" &&
					childTransform.renderer != null &&
					childTransform.renderer.material != null) {
				childTransform.renderer.material.color = originColor;
			}
			childTransform.localScale /=  0.8f;
		}
	}
	public virtual  void Update() {
		// Deactivating the object here also stops Unity from calling its Update.
		if (!(transform.position.y >= -5.0f)) {
			gameObject.active =  false;
		}
		foreach (UnityEngine.Transform childTransform in  transform) {
			// Compares camera forward with each child's forward. Text children show when the dot
			// product is in [0.2, 1], and other children when it is in [-1, -0.2]. Example: a
			// child facing the camera's view direction gives 1 and shows only text, an opposite
			// one gives -1, and values near 0 show neither.
			var dot = UnityEngine.Vector3.Dot(UnityEngine.Camera.main.transform.forward, childTransform.forward);
			if (childTransform.gameObject.tag == "text") {
				if (!(dot >  1.0f) && !(dot <  0.2f)) {
					childTransform.gameObject.active =  true;
				}
				else {
					childTransform.gameObject.active =  false;
				}
			}
			else if (!(dot <  -1.0f) && !(dot >  -0.2f)) {
				childTransform.gameObject.active =  true;
			}
			else {
				childTransform.gameObject.active =  false;
			}
		}
	}
	public virtual  void Main() {
	}
}
