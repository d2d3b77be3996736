/// <summary>
/// Drives the player character. Input calls _AttackWall or _Jump to start an attack clip. Animation
/// events then lock attacks (_EventAttackBegin), test the hit (_EventWallBroken_Arg into
/// _CheckObject) and unlock them (_EventAttackEnd). A hit inside the per-type distance window
/// breaks the wall in _GlobalData.nearlyWall and raises the combo on the _Score component added in
/// _InitData. A wrong attack type or a damaging collision hands the combo to _ComputeCombo, and
/// life reaching zero ends the game through _StopAllAction. Combo counts also choose face textures,
/// expression clips and, on multiples of seven, the invincibility effect.
/// </summary>
[System.Serializable]
public class _Avatar :UnityEngine.MonoBehaviour {
	/// <summary>
	/// Current life. Start and _InitData reset it to _GlobalData.PLAYER_BASE_LIFE; damaging
	/// collisions lower it, and it is clamped at zero.
	/// </summary>
	private float playerLife;
	public UnityEngine.GameObject playerLifebar;
	public UnityEngine.Transform rightFist;
	public UnityEngine.Transform leftFist;
	public UnityEngine.Transform rightLeg;
	public UnityEngine.AudioClip[] playerAudios;
	public UnityEngine.GameObject uiComboExp;
	public UnityEngine.GameObject uiMoveTextExp;
	public UnityEngine.GameObject uiFaceTexturePrefab;
	public UnityEngine.Texture2D[] faceTextures;
	public _Score gameScore;
	public _Tutorial tutorialScript;
	/// <summary>
	/// False between the attack-begin and attack-end animation events. While false, _AttackWall
	/// does nothing and _Jump works only in tutorial mode.
	/// </summary>
	private bool isCanAttackAgain;
	public _Avatar() {
		isCanAttackAgain =  true;
	}
	public virtual  void Start() {
		playerLife = _GlobalData.PLAYER_BASE_LIFE;
		_InitData();
		if (_GlobalData.gameMode == _GlobalData.GM_TUTORIAL) {
			// Added only in tutorial mode; the other methods test tutorialScript for null to
			// decide on tutorial behaviour.
			tutorialScript = ((_Tutorial)gameObject.AddComponent("_Tutorial"));
		}
		// Clips play once by default so that Update can see them finish and fall back to run; run
		// and idle loop instead.
		animation.wrapMode =  UnityEngine.WrapMode.Once;
		animation["run"].wrapMode =  UnityEngine.WrapMode.Loop;
		animation["run"].speed = _GlobalData.animationSpeed;
		animation["idle"].wrapMode =  UnityEngine.WrapMode.Loop;
	}
	public virtual  void _InitData() {
		// AddComponent attaches a new _Score on each call, so gameScore points at the newest one.
		gameScore = ((_Score)gameObject.AddComponent("_Score"));
		isCanAttackAgain =  true;
		playerLife = _GlobalData.PLAYER_BASE_LIFE;
	}
	public virtual  void Update() {
		// Any one-shot clip that has ended hands control back to the running loop.
		if (!animation.isPlaying) {
			_PlayAnimation("run",  true);
		}
	}
	public virtual  void _AttackWall() {
		if (isCanAttackAgain && _GlobalData.nearlyWall != null) {
			// The wall tag decides the clip: type 1 gets attack1 and any other type gets attack2.
			// Whether the attack actually hits is decided later, in _CheckObject.
			var wallType = _COMMON._GetWallType(_GlobalData.nearlyWall.tag);
			if (wallType ==  1) {
				_PlayAnimation("attack1",  true);
			}
			else {
				_PlayAnimation("attack2",  true);
			}
			if (tutorialScript != null) {
				tutorialScript._AttackWall((int)_GlobalData.KEY_TYPE.KEY_FIST);
			}
		}
	}
	public virtual  void _Jump() {
		// In tutorial mode a jump is allowed even in the middle of an attack.
		if (isCanAttackAgain || tutorialScript != null) {
			_PlayAnimation("jump",  true);
			if (tutorialScript != null) {
				tutorialScript._AttackWall((int)_GlobalData.KEY_TYPE.KEY_LEGS);
			}
		}
	}
	/// <summary>
	/// Runs from the hit frame of an attack clip. The attack must suit the wall type (1 needs
	/// ATK_LEFT, 2 or 3 need ATK_RIGHT, 4 needs ATK_JUMP). The limb's x distance to the wall must
	/// also lie strictly between the MIN and MAX values for that type.
	/// </summary>
	public virtual  void _CheckObject(int   attackType) {
		if (_GlobalData.nearlyWall != null) {
			var wallType = _COMMON._GetWallType(_GlobalData.nearlyWall.tag);
			var isCheck = false;
			if (wallType >  0) {
				float fistPosition = 0;
				if (wallType ==  1 && (attackType ==  _GlobalData.ATK_LEFT)) {
					fistPosition = leftFist.position.x;
					isCheck = true;
				}
				else if ((wallType ==  2 || wallType ==  3) && (attackType ==  _GlobalData.ATK_RIGHT)) {
					fistPosition = rightFist.position.x;
					isCheck = true;
				}
				else if (wallType ==  4 && (attackType ==  _GlobalData.ATK_JUMP)) {
					fistPosition = rightLeg.position.x;
					isCheck = true;
				}
				// Wall x minus limb x. For a mismatched attack, fistPosition stays 0, but the
				// distance is then not read.
				var distanceToObject =  _GlobalData.nearlyWall.position.x - fistPosition;
				_Wall aWall;
				if (isCheck) {
					// wallType - 1 maps types 1 to 4 onto slots 0 to 3. Example: with MIN 0.5 and
					// MAX 2, a distance of 1 breaks the wall, while exactly 0.5 or 2 does nothing
					// and leaves the combo as it is.
					if (!(distanceToObject >=  _GlobalData.ATTACK_DISTANCE_MAX[wallType - 1]) &&
							!(distanceToObject <=  _GlobalData.ATTACK_DISTANCE_MIN[wallType - 1])) {
						aWall = ((_Wall)_GlobalData.nearlyWall.GetComponent("_Wall"));
						if (aWall != null && !aWall.isBroken) {
							aWall._Broken(attackType);
							gameScore.comboCount += 1;
							// The first break of a given tag asks the main camera to show hint
							// texture 0.
							if (gameScore._CountBrokenWallNum(_GlobalData.nearlyWall.tag) ==  1) {
								UnityEngine.Camera.main.gameObject.SendMessage("_PlayHintInfoTexture", 0);
							}
							_UpdateExpression();
						}
					}
				}
				else {
					// Wrong attack type. While invincible the method returns at once, keeping the
					// combo and printing no combo text. Otherwise the combo goes to
					// gameScore._ComputeCombo.
					if (_GlobalData.playerInvincible) {
						return ;
					}
					gameScore._ComputeCombo();
				}
				_PrintComboEffect(gameScore.comboCount);
			}
		}
	}
	public virtual  void _EventAttackBegin() {
		isCanAttackAgain =  false;
	}
	/// <summary>
	/// Maps the clip name sent by the hit event to an attack type. Names not listed leave 0, which
	/// is skipped.
	/// </summary>
	public virtual  void _EventWallBroken_Arg(string   animName) {
		var attackType = 0;
		switch (animName) {
			case "attack1":
				attackType =  _GlobalData.ATK_LEFT;
				break;
			case "attack2":
				attackType =  _GlobalData.ATK_RIGHT;
				break;
			case "jump":
				attackType =  _GlobalData.ATK_JUMP;
				break;
		}
		if (attackType > 0) {
			_CheckObject(attackType);
		}
	}
	public virtual  void _EventAttackEnd() {
		isCanAttackAgain =  true;
	}
	public virtual  void _EventFaceAction(int   faceIndex) {
		_PlayAudioOneShoot(faceIndex);
	}
	public virtual  void _StartAllAction(bool   isReplay) {
	}
	/// <summary>
	/// A pause changes nothing here. A real stop sets the end state, then has _Score compute the
	/// combo before the score.
	/// </summary>
	public virtual  void _StopAllAction(bool   isPause) {
		if (!isPause) {
			_GlobalData.gameState =  _GlobalData.GS_GAMEEND;
			gameScore._ComputeCombo();
			gameScore._ComputeScore();
		}
	}
	/// <summary>
	/// Walls of type 0 or less are ignored. While invincible, the wall breaks and counts toward the
	/// combo like a hit. Otherwise the combo is settled, life drops by BRICK_WALL_DMG for the type,
	/// and the damage appears as red floating text.
	/// </summary>
	public virtual  void _CollideWithWall(UnityEngine.GameObject wall, int   wallType) {
		if (wall == null) {
			return ;
		}
		if (wallType >  0) {
			if (_GlobalData.playerInvincible) {
				wall.SendMessage("_Broken", _GlobalData.ATK_INVINCIBLE);
				gameScore.comboCount += 1;
				if (gameScore._CountBrokenWallNum(wall.tag) ==  1) {
					UnityEngine.Camera.main.gameObject.SendMessage("_PlayHintInfoTexture", 0);
				}
				_UpdateExpression();
			}
			else {
				gameScore._ComputeCombo();
				_PlayAudioOneShoot(0);
				playerLife -= _GlobalData.BRICK_WALL_DMG[wallType - 1];
				_PrintMoveText("-" + _GlobalData.BRICK_WALL_DMG[wallType - 1],  UnityEngine.Color.red);
				// At zero or below, the avatar plays hurt, queues idle after it, clamps life to 0
				// and ends the game. Otherwise the wall is still broken with ATK_INVINCIBLE and
				// the avatar plays fall.
				if (playerLife <= 0) {
					_PlayAnimation("hurt",  true);
					animation.CrossFadeQueued("idle", 0.5f, UnityEngine.QueueMode.CompleteOthers);
					playerLife = 0;
					_StopAllAction(false);
				}
				else {
					wall.SendMessage("_Broken", _GlobalData.ATK_INVINCIBLE);
					_PlayAnimation("fall",  true);
				}
				// Attacks are unlocked here because the hurt or fall clip, started with PlayNow,
				// replaces any running attack clip.
				isCanAttackAgain =  true;
				if (playerLifebar != null && playerLife >= 0) {
					playerLifebar.SendMessage("_UpdateLifeBar", (int)playerLife);
				}
			}
			_PrintComboEffect(gameScore.comboCount);
		}
	}
	/// <summary>
	/// Counts that are multiples of 7 fold to 7. Example: combo 14 becomes 7, shows face 5 and
	/// opens the invincibility effect. Combo 9 falls to default and shows face 6. Combo 2 shows
	/// face 0 and plays happy.
	/// </summary>
	public virtual  void _UpdateExpression() {
		if (gameScore.comboCount >= 2 && uiComboExp != null) {
			var comboCount = gameScore.comboCount;
			if (  comboCount % 7 ==  0) {
				comboCount =  7;
			}
			switch (  comboCount) {
				case 2:
					_PlayFaceTexture(0);
					_PlayAnimation("happy",  false);
					break;
				case 3:
					_PlayFaceTexture(1);
					break;
				case 4:
					_PlayFaceTexture(2);
					_PlayAnimation("excited",  false);
					break;
				case 5:
					_PlayFaceTexture(3);
					break;
				case 6:
					_PlayFaceTexture(4);
					break;
				case 7:
					_PlayFaceTexture(5);
					_PlayAudioOneShoot(3);
					_OpenHuShengEffect();
					break;
				default:
					_PlayFaceTexture(6);
					break;
			}
		}
	}
	public virtual  void _PrintMoveText(string   textStr, UnityEngine.Color   textcolor) {
		if (uiMoveTextExp != null) {
			UnityEngine.TextMesh aMesh =  (UnityEngine.TextMesh)uiMoveTextExp.GetComponent(typeof(UnityEngine.TextMesh));
			aMesh.text = textStr;
			uiMoveTextExp.renderer.material.color = textcolor;
			uiMoveTextExp.animation.Stop();
			uiMoveTextExp.animation.Play();
		}
	}
	public virtual  void _PlayFaceTexture(int   textureIndex) {
		// Out-of-range indices are ignored. Each valid call instantiates a new face object, whose
		// own coroutine plays the texture.
		if (textureIndex >=  0 && textureIndex <  faceTextures.Length) {
			UnityEngine.GameObject uiFaceTexture =  (UnityEngine.GameObject)UnityEngine.Object.Instantiate(uiFaceTexturePrefab, uiFaceTexturePrefab.transform.position, uiFaceTexturePrefab.transform.rotation);
			if (uiFaceTexture != null) {
				_UIFaceTexture aScript =  (_UIFaceTexture)uiFaceTexture.GetComponent("_UIFaceTexture");
				if (aScript != null) {
					aScript.StartCoroutine(aScript._PlayTexture(faceTextures[textureIndex], 500.0f, 0));
				}
			}
		}
	}
	public virtual  void _PrintComboEffect(int   comboNum) {
		if (uiComboExp != null) {
			UnityEngine.TextMesh aMesh =  (UnityEngine.TextMesh)uiComboExp.GetComponent(typeof(UnityEngine.TextMesh));
			if (comboNum >  0) {
				// A combo of 0 or less clears the text. The animation is stopped and restarted so
				// it replays on every call.
				aMesh.text = string.Empty + comboNum;
			}
			else {
				aMesh.text = string.Empty;
			}
			uiComboExp.renderer.material.color =  UnityEngine.Color.black;
			uiComboExp.animation.Stop();
			uiComboExp.animation.Play();
		}
	}
	public virtual  void _PlayAudioOneShoot(int   audioIndex) {
		// A value of 0 means sound is off. An index outside playerAudios, or a missing
		// AudioSource, also plays nothing. Assigning the clip and then calling Play cuts off any
		// sound already playing.
		if (_GlobalData.enableGameSound ==  0) {
			return ;
		}
		if (audioIndex <  playerAudios.Length && audioIndex >= 0 &&
				audio != null) {
			audio.clip = playerAudios[audioIndex];
			audio.Play();
		}
	}
	/// <summary>
	/// With isPlayNow, or while run is playing, the clip interrupts at once; otherwise it waits for
	/// the current clips to finish. Every queued clip takes the global animation speed. An empty
	/// name restarts the default clip.
	/// </summary>
	public virtual  void _PlayAnimation(string   animName, bool   isPlayNow) {
		if (!string.IsNullOrEmpty(animName)) {
			var aSpeed = _GlobalData.animationSpeed;
			if (isPlayNow) {
				animation.PlayQueued(animName, UnityEngine.QueueMode.PlayNow).speed = aSpeed;
			}
			else if (animation.IsPlaying("run")) {
				animation.PlayQueued(animName, UnityEngine.QueueMode.PlayNow).speed = aSpeed;
			}
			else {
				animation.PlayQueued(animName, UnityEngine.QueueMode.CompleteOthers).speed = aSpeed;
			}
		}
		else {
			animation.Stop();
			animation.Play();
		}
	}
	/// <summary>
	/// Activates the first child named HuSheng and turns on global invincibility. It does nothing
	/// if invincibility is already on, and without such a child the flag stays off.
	/// </summary>
	public virtual  void _OpenHuShengEffect() {
		if (!_GlobalData.playerInvincible) {
			foreach (UnityEngine.Transform aTrans in  transform) {
				if (aTrans.name == "HuSheng") {
					aTrans.gameObject.active = true;
					_GlobalData.playerInvincible =  true;
					break;
				}
			}
		}
	}
	public virtual  void Main() {
	}
}
