/*
 * Spawns a chain of scrolling pieces from this spawner's position. Each frame it compares its x
 * with the last spawned piece, and once the gap exceeds one piece's width it instantiates the
 * prefab. The new piece gets the current scene material and random child-plane materials, and is
 * linked to the previous piece through _MoveObject. _UpdateChildMaterail later recolors
 * already-spawned pieces when the scene material index changes.
 */
using UnityEngine;

public class _Respawn : MonoBehaviour
{
    public Transform objectPrefab;
    public Transform lastObject;  //最后一个Prefab
    public float minDistanceWithLast = 30; // 当与最后一个Prefab的距离大于minDistanceWithLast时 新建Prefab

    //材质数组
    public Material[] objectMaterial;
    public Material[] childPlaneMaterial;

    private int childMaterialIndex = 0;

    // Use this for initialization
    public void Start()
    {
        if (objectPrefab)
        {
            BoxCollider prefabCollider = (BoxCollider)objectPrefab.GetComponent("BoxCollider");
            if (prefabCollider)
            {
                // Spacing equals the prefab's scaled collider width, so pieces meet end to end:
                // size.x 10 at scale 3 gives 30. Without a BoxCollider the inspector value stays.
                minDistanceWithLast = prefabCollider.size.x * objectPrefab.localScale.x;
            }
        }
    }

    public void Update()
    {
        if (_GlobalData.gameState == _GlobalData.GS_STOP)
            return;

        // With no lastObject nothing ever spawns, so one must be assigned in the scene.
        if (lastObject)
            if (transform.position.x - lastObject.position.x > minDistanceWithLast)
                _RandomObjectType();
    }

    public void _RandomObjectType()
    {
        if (objectPrefab)
        {
            Transform newObject = (Transform)Object.Instantiate(objectPrefab, transform.position, objectPrefab.transform.rotation);

            _MoveObject anObject = (_MoveObject)newObject.GetComponent("_MoveObject");
            if (anObject)
            {
                // An index beyond the array leaves the prefab's own material in place.
                if (_GlobalData.sceneTextureIndex < objectMaterial.Length)
                    newObject.renderer.material = objectMaterial[_GlobalData.sceneTextureIndex];

                // Each new piece receives the previous one as its lastObject before the field is
                // replaced below.
                anObject.lastObject = lastObject;

                //随机选取 材质
                if (childPlaneMaterial.Length > 0)
                {
                    foreach (Transform childPlane in newObject)
                    {
                        // Unity's integer Random.Range excludes its max. With 5 materials "plane"
                        // gets 0 or 1 and "plane1" gets 2 to 4. With 1 material "plane" gets
                        // Range(0, 0), which returns 0.
                        if (childPlane.gameObject.name == "plane")
                        {
                            //random form index of 0 to half
                            childMaterialIndex = Random.Range(0, childPlaneMaterial.Length / 2);
                        }
                        else if (childPlane.gameObject.name == "plane1")
                        {
                            //random form index of half to max_index
                            childMaterialIndex = Random.Range(childPlaneMaterial.Length / 2, childPlaneMaterial.Length);
                        }

                        // Children with other names reuse whatever index the field last held,
                        // since childMaterialIndex persists between children and spawns. An
                        // out-of-range value falls back to 0.
                        if(childMaterialIndex >= childPlaneMaterial.Length)
                            childMaterialIndex = 0;
                        
                        childPlane.renderer.material = childPlaneMaterial[childMaterialIndex];
                    }
                }
            }

            // Updated even if the clone has no _MoveObject, so spacing keeps measuring from the
            // newest piece.
            lastObject = newObject;
        }
    }

    /// <summary>
    /// Reached by message from _TeleportEffect after the scene index advances. Only active objects
    /// carrying the given tag get objectMaterial at that index.
    /// </summary>
    public void _UpdateChildMaterail(string childTag)
    {
        if (!string.IsNullOrEmpty(childTag))
        {
            GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(childTag);
            foreach (GameObject a in taggedObjects)
            {
                if (a)
                    if(a.active && _GlobalData.sceneTextureIndex < objectMaterial.Length)
                        a.renderer.material = objectMaterial[_GlobalData.sceneTextureIndex];
                
            }
        }
    }
}
