using UnityEngine;

public partial class CameraEffectScript
{
    public float ShakingTime;

    // where the camera stands while it shakes
    Vector3 standPosition;

    public void _ShakeCamera()
    {
        if (ShakingTime <= 0.0f)
            standPosition = transform.position;
        StartShaking(0.3f);
    }
}
