using System;
using UnityEngine;

public partial class CameraEffectScript : MonoBehaviour
{
    public CameraEffectScript()
    {
        ShakingTime = -1.0f;
    }

    void Start()
    {
    }

    void Update()
    {
        if (ShakingTime > 0.0f)
        {
            ShakingTime -= Time.deltaTime;
            ProcessShaking();
        }
    }

    public void StartShaking(float kShakeTime)
    {
        // Non-positive durations are ignored, leaving any running shake untouched.
        if (kShakeTime > 0.0f)
        {
            ShakingTime = kShakeTime;
        }
    }

    void ProcessShaking()
    {
        var effect = new Vector3();
        //make the camera shake while ShakingTime is greater then 0
        effect.x = standPosition.x + UnityEngine.Random.Range(-0.6f, 0.6f);
        effect.y = standPosition.y + UnityEngine.Random.Range(-0.6f, 0.6f);
        effect.z = standPosition.z + UnityEngine.Random.Range(-0.6f, 0.6f);
        // the last frame puts the camera back where it stood
        transform.position = ShakingTime > 0.0f ? effect : standPosition;
    }
}
