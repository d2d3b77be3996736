/*
 * Handles clicks and touches on score panel buttons: More opens extra info through the parent,
 * another named button asks the parent to commit the score, and unclosed buttons blink.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class _BrickScore_Btn : MonoBehaviour
{
	public bool isClosed;
	private Color newColor = Color.white;
	private float timeLeft;
	public virtual void OnMouseDown ()
	{
		if (Application.isPlaying)
		{
			if (gameObject.name == "More")
			{
				if (transform.parent)
				{
					transform.parent.gameObject.SendMessage("_ShowMoreScoreInfo", true);
				}
			}
			else
			{
				if (gameObject.name == "OpenFeint" && transform.parent)
				{
					transform.parent.gameObject.SendMessage("_CommitScoreToOpenFeint");
				}
			}
		}
	}
	
	public virtual void Update ()
	{
		if (_GlobalData.gameState != _GlobalData.GS_STOP)
		{
			return;
		}
		
		if (!isClosed && !(Time.time <= timeLeft))
		{ 
			// Every 0.3 s the material color swaps with the stored one, which starts as white, so
			// the button alternates between its own color and white.
			timeLeft = Time.time + 0.3f;
			var currentColor = renderer.material.color;
			renderer.material.color = newColor;
			newColor = currentColor;
		}
	}
	
	public virtual void Main ()
	{		
	}
}
