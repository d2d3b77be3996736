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
            // Countdown happens before the nudge, so the final frame still shakes even when this
            // pushes the time to zero or below.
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
        var effect = new Vector3(); ;
        //make the camera shake while ShakingTime is greater then 0
        effect.x = transform.position.x + UnityEngine.Random.Range(-0.6f, 0.6f);
        effect.y = transform.position.y + UnityEngine.Random.Range(-0.6f, 0.6f);
        // Offsets add to the current position and never restore it, so the camera drifts up to 0.6
        // per axis each frame.
        effect.z = transform.position.z + UnityEngine.Random.Range(-0.6f, 0.6f);
        transform.position = effect;
    }
}
