/// <summary>
/// Controls the menu brick wall. It puts one material on every child brick and plays its animation
/// when Fire1 is pressed. It plays a hit or explosion sound, and on _Explosion it releases all
/// child rigidbodies and blows them apart around BrickButton_p4.
/// </summary>
[System.Serializable]
public class _MenuWall_Test :UnityEngine.MonoBehaviour {
	public UnityEngine.Material[] wallMaterials;
	public UnityEngine.AudioClip[] audioClips;
	public UnityEngine.GameObject mGameName;
	public UnityEngine.GameObject mDustPar;
	public UnityEngine.GameObject miniDustPrefab;
	public _MenuWall_Test() {
	}
	public virtual  void Start() {
		_SetMaterial(0);
	}
	public virtual  void Update() {
		if (UnityEngine.Input.GetButtonDown("Fire1")) {
			if (animation != null)
				animation.Play();
		}
	}
	public virtual  void _SetMaterial(int   materialIndex) {
		// Indices outside wallMaterials are ignored.
		if (materialIndex <  wallMaterials.Length &&  materialIndex >= 0) {
			foreach (UnityEngine.Transform aTrans in  transform) {
				aTrans.renderer.material = wallMaterials[materialIndex];
			}
		}
	}
	public virtual  void _AnimEvent() {
		if (mGameName != null) {
			mGameName.active = true;
		}
	}
	/// <summary>
	/// An empty name selects clip 1, the one _Explosion uses. Any other name plays clip 0 and
	/// spawns mini dust at the named child, if that child is found.
	/// </summary>
	public virtual  void _PlayAudio(string   brickName) {
		var audioIndex = 0;
		if (brickName == string.Empty) {
			audioIndex = 1;
		}
		this.audio.clip = audioClips[audioIndex];
		this.audio.Play();
		if (audioIndex == 0) {
			var trans =  transform.Find(brickName);
			if (trans != null && miniDustPrefab != null) {
				UnityEngine.Object.Instantiate(miniDustPrefab, trans.position, miniDustPrefab.transform.rotation);
			}
		}
	}
	//// Use this for the wall break
	public virtual  void _Explosion() {
		var centerObject = "BrickButton_p4";
		_PlayAudio(string.Empty);
		var explosionRadius = 5.0f;
		var explosionPower = 500.0f;
		var explosionPosition =  UnityEngine.Vector3.zero;
		var center =  transform.Find(centerObject);
		if (center != null) {
			explosionPosition = center.position;
			// The blast point is the centre brick shifted +0.1 along z. If that brick is missing,
			// the blast point stays at the world origin.
			explosionPosition.z += 0.1f;
		}
		if (mDustPar != null) {
			mDustPar.active = true;
		}
		foreach (UnityEngine.Transform trans in  transform) {
			if (trans.rigidbody != null) {
				// Kinematic bodies ignore forces, so each one is released before a force of 500
				// within radius 5 is applied.
				trans.rigidbody.isKinematic = false;
				trans.rigidbody.AddExplosionForce(explosionPower, explosionPosition, explosionRadius);
			}
		}
	}
	public virtual  void Main() {
	}
}
