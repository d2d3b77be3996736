/*
 * Drives the end-of-run score panel. _GameScore fills the text children, records a challenge score
 * in a per-difficulty top list kept in PlayerPrefs, and plays the panel animation. _AnimationEvent
 * step 1 then shows the arrow and turns on touch input and text blinking in Update. Mouse drags in
 * OnGUI pick an axis in _RotateObject and spin the panel. _CheckChildForward keeps only children
 * turned toward the camera's view direction active, and _ShowMoreScoreInfo(true) halts both input
 * paths.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class _BrickScore : MonoBehaviour
{
	
	public Material[] brickMaterials;
	public GameObject brickscore_arrow;
	private Transform brickscoretext;
	private int curMaterialIndex;
	private float horizontalSpeed = 200f;
	private float verticalSpeed = 200f;
	private Vector2 lastMousePos = new Vector2(0,0);

	public int h;
	public int v;
	public float xValue;
	public float yValue;
	
	/// <summary>
	/// Slot the latest score went into, or -1; _CompareScoreAndSave never resets it and only sets
	/// it while it is still -1 or when a key is missing.
	/// </summary>
	public int newScoreIndex = -1;
	public int[] scoreArray = new int[_GlobalData.TOP_MAX];
	private bool isShowScore;
	private int userScore;
	
	public bool isShowMoreInfo;
	public virtual void OnGUI ()
	{
		if (!isShowMoreInfo)
		{
			if (Event.current.type == EventType.MouseDown)
			{
				// The drag delta is taken from this press point, not from the previous drag event,
				// so a longer drag gives a larger yValue and a faster spin.
				lastMousePos = Event.current.mousePosition;
			}
			if (Event.current.type == EventType.MouseDrag)
			{          
				_RotateObject(Event.current.mousePosition-lastMousePos);          
			}
			
			// Keeps turning while the last vertical drag is outside ±0.01; yValue moves toward
			// zero by 0.1 per second each frame (on its repaint event), so the spin slows and stops.
			if (Event.current.type == EventType.Repaint && (yValue > 0.01f || !(yValue >= -0.01f)))
			{
				// Degrees per second are 200 * |yValue|, so a drag of a third of the screen height
				// starts the spin at about 67.
				transform.Rotate(((v * verticalSpeed) * Mathf.Abs(yValue)) * Time.deltaTime, 0, 0);
				yValue += (0.1f * v) * Time.deltaTime;
				_CheckChildForward();
			}
		}
	}
	
	public virtual void Update ()
	{
		if (isShowScore && !isShowMoreInfo)
		{
			int i = 0;
			// Each new touch is raycast from the main camera and the hit object is sent
			// OnMouseDown, so a _BrickScore_Btn reacts to a touch as it would to a click.
			while (i < Input.touchCount)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
				{
					RaycastHit hit = default(RaycastHit);	
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
					if (Physics.Raycast(ray, out hit) && hit.collider)
					{
						hit.transform.gameObject.SendMessage("OnMouseDown");
					}
				}
				i++;
			}
			
			if (brickscoretext)
			{
				// The ratio runs from 0 to 1 and back, fading the arrow text from white to green
				// in half a second and back in the next half.
				float lerp = Mathf.PingPong(Time.time, 0.5f) / 0.5f;
				brickscoretext.renderer.material.color = Color.Lerp(Color.white, Color.green, lerp);
			}
		}
	}
	
	public virtual void _CheckChildForward ()
	{
		foreach(Transform t in transform)
		{
			// A dot product of at least 0.2, which is within about 78 degrees of the camera's view
			// direction, keeps a child active; anything lower hides it.
			var dir = Vector3.Dot(Camera.main.transform.forward, t.forward);
			
			if (!(dir > 1f) && !(dir < 0.2f))
			{
				t.gameObject.active = true;
			}
			else
			{
				t.gameObject.active = false;
			}
		}
	}
	
	public virtual void _RotateObject (Vector2 deltaPos)
	{
		xValue = deltaPos.x / Screen.width;
		yValue = deltaPos.y / Screen.height;
		h = 0;
		v = 0;
		// A near-zero horizontal drag always picks vertical; otherwise a slope below 1 picks
		// horizontal. For example, (30, -120) px on a 600x400 screen gives x 0.05, y -0.3 and
		// ratio 6, so v = 1.
		if (!(xValue > 0.001f) && !(xValue <= -0.001f))
		{
			v = yValue < 0 ? 1 : -1;
		}
		else
		{
			var ratio = Mathf.Abs(yValue / xValue);
			if (!(ratio < 0) && !(ratio >= 1f))
			{
				h = xValue <= 0 ? -1 : 1;
			}
			else
			{
				v = yValue <= 0 ? 1 : -1;
			}
		}
	}
	
	public virtual void _GameScore (int totalScore)
	{
		if (_GlobalData.sceneTextureIndex < brickMaterials.Length)
			renderer.material = brickMaterials[_GlobalData.sceneTextureIndex];
		
		_SetText("TotalScore", " total score\n " + totalScore, Color.black);
		userScore = totalScore;		
		if (_GlobalData.gameMode == _GlobalData.GM_CHALLENGE)
		{
			var newScore = _CompareScoreAndSave(totalScore);
			// Slot 0 means either a new best or a first run in which the keys were only just
			// created.
			if (newScoreIndex == 0)
			{
				Camera.main.gameObject.SendMessage("_PlayHintInfoTexture", 2);
				var newWorldRecord = transform.parent.Find("PS_HighScore");
				if (newWorldRecord)
				{
					newWorldRecord.gameObject.active = true;
				}
			}
			_SetText("HighScore", " high score\n " + newScore, Color.black);
		}
		else
		{
			_SetText("HighScore", " high score\n 0", Color.gray);
		}
		
		_SetText("More", "more info >>", Color.black);		
		animation.Play();
	}
	
	public virtual void _EnableObjectScript (string textName, bool bEnable)
	{
		var textItem = transform.Find(textName);
		if (textItem)
		{
			var scoreItem = ((_BrickScore_Btn) (textItem.gameObject.GetComponent("_BrickScore_Btn")));
			if (scoreItem)
			{
				scoreItem.isClosed = bEnable;
			}
		}
	}
	
	public virtual int _CompareScoreAndSave (int newScore)
	{
		var i = 0;
		string strKeyName = string.Empty;
		while (i < _GlobalData.TOP_MAX)
		{
			strKeyName = _GlobalData.currentDifficultLevel == 0 ? "Easy_Top" + i : "Normal_Top" + i;
			
			if (PlayerPrefs.HasKey(strKeyName))
			{
				scoreArray[i] = PlayerPrefs.GetInt(strKeyName);
				// Only the first slot beaten is kept, so an equal score goes below the stored one.
				if (newScore > scoreArray[i] && newScoreIndex == -1)
				{
					newScoreIndex = i;
				}
			}
			else
			{
				// A missing key is created as 0 and forces insertion at slot 0.
				PlayerPrefs.SetInt(strKeyName, 0);
				newScoreIndex = 0;
			}
			i++;
		}
		// Walking up from the last slot lets each slot copy its upper neighbour before that
		// neighbour is overwritten. With 90, 70, 50 stored in three slots, a new 80 gets index 1,
		// the list becomes 90, 80, 70 and 90 is returned.
		var j = _GlobalData.TOP_MAX - 1;
		while (!(j < newScoreIndex) && (newScoreIndex >= 0))
		{
			var score = 0;
			if (j == newScoreIndex)
			{
				score = newScore;
			}
			else
			{
				score = scoreArray[j - 1];
			}
			strKeyName = _GlobalData.currentDifficultLevel == 0 ? "Easy_Top" + j : "Normal_Top" + j;
			
			scoreArray[j] = score;
			if (PlayerPrefs.HasKey(strKeyName))
			{
				PlayerPrefs.SetInt(strKeyName, score);
			}
			
			j--;
		}
		return scoreArray[0];
	}
	
	public virtual void _AnimationEvent (int step)
	{
		if (step == 1)
		{
			isShowScore = true;			
			if (brickscore_arrow)
			{
				brickscore_arrow.active = true;
				
				if (brickscore_arrow)
				{
					brickscoretext = brickscore_arrow.transform.Find("text");
					if (brickscoretext)
					{
						brickscoretext.gameObject.active = true;
					}
				}
			}
			var player = GameObject.FindWithTag("Player");
			if (player)
			{
				player.SendMessage("_PlayAudioOneShoot", 4);
			}
		}
		_CheckChildForward();
	}
	
	public virtual void _SetText (string textName, string textContent, Color textcolor)
	{
		var textItem = transform.Find(textName);
		if (textItem)
		{
			var item = ((TextMesh) textItem.GetComponent("TextMesh"));
			if (item)
			{
				item.text = textContent;
			}
			
			if (textItem.renderer && textItem.renderer.material)
			{
				textItem.renderer.material.color = textcolor;
			}
		}
	}
	
	public virtual void _ShowMoreScoreInfo (bool isTrue)
	{
		isShowMoreInfo = isTrue;
		if (isShowMoreInfo)
		{
			if (brickscore_arrow)
			{
				brickscore_arrow.active = false;
				if (brickscoretext)
				{
					brickscoretext.gameObject.active = false;
				}
			}
			
			// Deactivates this object and all its children, so its Update and OnGUI stop running.
			gameObject.SetActiveRecursively(false);
			if (brickscore_arrow)
			{
				brickscore_arrow.active = false;
				if (brickscoretext)
				{
					brickscoretext.gameObject.active = false;
				}
			}
		}
		else
		{
			if (brickscore_arrow)
			{
				brickscore_arrow.active = true;
				if (brickscoretext)
				{
					brickscoretext.gameObject.active = true;
				}
			}
			_CheckChildForward();
		}
	}
	
	public virtual void _CommitScoreToOpenFeint ()
	{
		if (_GlobalData.gameMode == _GlobalData.GM_CHALLENGE && _GlobalData.currentDifficultLevel == 0)
		{
		}
	}
	
	public virtual void Main ()
	{		
	}
}
