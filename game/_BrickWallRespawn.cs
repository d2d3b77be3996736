/*
 * Spawns walls from this point during play. Each LateUpdate measures the distance to the last
 * wall. When that distance passes a gap drawn between the min and max distance, a type is chosen
 * and instantiated at this pose with a scene-specific material and dust prefab. A new gap is then
 * drawn.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class _BrickWallRespawn : MonoBehaviour
{
	
	public Transform[] objectList;
	public Transform lastObject;
	
	public Texture2D[] objectListMinTex;
	
	public int lastObjectType;
	public float minDistanceWithLast = 25f;
	public float maxDistanceWithLast = 50f;
	
	public Material[] allBrickWallMaterial;
	public Transform[] dustPrefabs;
	
	private float distanceWithLast;
	private int haveCreatedBrickWallCnt = 1;
	public virtual void Start ()
	{
		distanceWithLast = UnityEngine.Random.Range(minDistanceWithLast, maxDistanceWithLast);
	}
	
	public virtual void LateUpdate ()
	{
		if (_GlobalData.gameState == _GlobalData.GS_PLAY)
		{
			if (lastObject)
			{
				if (!(Vector3.Distance(lastObject.position, transform.position) <= distanceWithLast))
				{
					_RandomObjectType();
				}
			}
			else
			{
				_RandomObjectType();
			}
		}
	}
	
	public virtual void _RandomObjectType ()
	{
		if (objectList.Length < 1)
		{
			print("NO RESPAWN OBJECT!");
			return;
		}
		
		if (_GlobalData.gameMode == _GlobalData.GM_TUTORIAL)
		{
			// Tutorial mode steps through the types in order, then picks at random below the
			// BRICK_WALL_DMG length, with the upper bound excluded.
			if (lastObjectType < _GlobalData.BRICK_WALL_DMG.Length - 1)
			{
				lastObjectType += 1;
			}
			else
			{	
				lastObjectType = Random.Range(0, _GlobalData.BRICK_WALL_DMG.Length);
			}
		}
		else
		{
			// Roll in steps of 0.01. The running total adds the previous rate, so it sums all
			// earlier ones; a type matches when the roll lies in its window, from its start up to
			// but not including its end.
			var randomType = Random.Range(0, 100) / 100f;
			var respawnRate = _GlobalData.RESPAWN_RATE[_GlobalData.currentDifficultLevel];
			float total = 0;
			// For example, rates 0.5, 0.3, 0.2 give the windows [0, 0.5), [0.5, 0.8) and [0.8, 1),
			// and a roll of 0.65 picks type 1. If no window matches, the previous type is kept.
			for (int type = 0; (type < respawnRate.Length); type++)
			{
				total += ((type != 0) ? respawnRate[type - 1] : 0);
				if (!(total > randomType) && !(randomType >= total + respawnRate[type]))
				{
					lastObjectType = type;
					break;
				}
			}
		}
		
		// A type without a prefab spawns nothing and keeps the old gap and last object, so the
		// next frame rolls again.
		if (lastObjectType < objectList.Length)
		{
			lastObject = UnityEngine.Object.Instantiate(objectList[lastObjectType], transform.position, transform.rotation) as Transform;
			
			var wall = ((_Wall) lastObject.GetComponent("_Wall"));
			if (wall)
			{
				// There are four materials per scene, so scene 1 with type 2 gives material 6.
				var materialIndex = (_GlobalData.sceneTextureIndex * 4) + lastObjectType;
				if ((materialIndex < allBrickWallMaterial.Length) && (_GlobalData.sceneTextureIndex < dustPrefabs.Length))
				{
					wall._SetMaterial(allBrickWallMaterial[materialIndex], dustPrefabs[_GlobalData.sceneTextureIndex]);
				}
			}
			haveCreatedBrickWallCnt += 1;
			distanceWithLast = UnityEngine.Random.Range(minDistanceWithLast, maxDistanceWithLast);
		}
	}
	
	public virtual void Main ()
	{
	}
}
