using UnityEngine;
[AddComponentMenu("Camera-Control/Moga Look")]

public class MOGALook : InputLook
{
    public MogaManager moga;

    protected override Vector2 GetDelta(out bool update, out float deltaTime) 
    {
        update = true;
        // Reads the axes in FixedUpdate and scales by the fixed step times 30, so look speed does
        // not depend on render frame rate.
        deltaTime = Time.fixedDeltaTime;
        //use the inverse of the vertical axis with the moga controller...
        return new Vector2(moga.GetAxis(11), -moga.GetAxis(14)) * deltaTime * 30f;
    }
	public void FixedUpdate()
    {
        UpdateInput();
    }
}
