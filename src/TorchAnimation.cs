using UnityEngine;

public class TorchAnimation : MonoBehaviour {
	public string walkAnimationName;
	public string idleAnimationName;
	public string flameAnimationName;
	public CharacterMotor motor;
	
	new Animation animation;
	
	void Start () 
	{
		animation = GetComponent<Animation>();
		
		// Default for clips is PingPong; idle is switched to Loop.
		animation.wrapMode = WrapMode.PingPong;		
		
		animation[idleAnimationName].wrapMode = WrapMode.Loop;
		
		animation[walkAnimationName].layer= -1;
		animation[idleAnimationName].layer= -1;
		// Flame sits on a higher layer so it keeps playing over walk and idle crossfades.
		animation[flameAnimationName].layer= 1;
		
		animation.Stop();
		animation.Play(flameAnimationName);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// Walks only when grounded and moving above a squared length of 0.1.
		if( motor.GetDirection().sqrMagnitude >0.1 && motor.grounded)
		{
			animation.CrossFade(walkAnimationName, 0.3f);
		}
		else
		{
			animation.CrossFade(idleAnimationName, 0.3f);
		}
	}
}
