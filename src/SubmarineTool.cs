using UnityEngine;
using System.Collections;

public class SubmarineTool : MonoBehaviour {

	private CharacterMotor motor;

	public Breathe breath;
	public CharacterAttributeScaled stat;
	private float prevBreath;
	private float prevLiquidDrown;
	private float prevGravity;

	public float breathRecovery = 100f;
	public float breathConsuming = -100f;
	public GameObject model;

	public AudioSource audioSource;

	public InventoryCollector inventory;
	public UILabel label;
	public GameObject coalCountObj;
	bool enginePump;

	static Notify.TimedMessage fuelWarning;
	void Start(){
		// Static and shared by all instances, so the warning message is built only once.
		fuelWarning = fuelWarning ?? new Notify.TimedMessage(com.quavarex.i18n.T.UI("Not enough Fuel!"),Color.red,2f);
	}

	int fuelCount{
		get{ return inventory.Count("Fuel", 0); }
	}

	void OnEnable(){
		StartCoroutine( Enable() );
	}

	IEnumerator Enable(){
		Notify.Notification(com.quavarex.i18n.T.UI("Driving"),Color.green,2f);
		// Runs one frame after enabling, so the tagged inventory and player objects are looked up
		// after they exist.
		yield return new WaitForEndOfFrame();
		coalCountObj.SetActiveRecursively(true);
		inventory = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
		motor = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>();
		// Original swim gravity and breath rates are kept so OnDisable can put them back.
		prevGravity = motor.swimming.gravity;
		if ( breath != null ){
			prevBreath = breath.airBreathAdj;
			prevLiquidDrown = breath.liquidBreathAdj;
			breath.airBreathAdj = breathRecovery;
			breath.UpdateRate();
		}
		
		if ( model != null )
			model.SetActiveRecursively(true);
		
		StartCoroutine( UseFuel() );
		StartCoroutine( MyUpdate() );
		UpdateCount();
	}
	
	void OnDisable(){
		StopAllCoroutines();
		if ( audioSource != null )
			audioSource.Stop(); 
		if ( motor != null ){
			motor.swimming.gravity = prevGravity;
		}
		if ( breath != null ){
			breath.airBreathAdj = prevBreath;
			breath.liquidBreathAdj = prevLiquidDrown;
			breath.UpdateRate();
		}
		if ( model != null )
			model.SetActiveRecursively(false);

		if ( coalCountObj != null )
			coalCountObj.SetActiveRecursively(false);
	}

	public void UpdateCount(){
		if ( label != null ){
			label.text = com.quavarex.i18n.T.ItemNames("Fuel") + ": " + "[00FF00]"+fuelCount;
		}
	}

	IEnumerator UseFuel(){
		while( true ){
			// One fuel is taken every 10 seconds; a failed take turns the engine off until a later
			// take succeeds.
			enginePump = inventory.Consume("Fuel", 0, 1);
			if ( enginePump ){
				UpdateCount();
			}
			yield return new WaitForSeconds(10);
		}
	}
	
	IEnumerator MyUpdate(){
		Debug.Log("Updating diver suit");
		while( true ){
			yield return new WaitForEndOfFrame();
			
			// Checked once per second: with fuel, breath recovers and swimming gravity is zero;
			// without it, breath drains and gravity is the negated original.
			if ( enginePump ){
				if ( breath != null ){
					breath.airBreathAdj = breathRecovery;
					breath.liquidBreathAdj = breathRecovery;
					breath.UpdateRate();
				}
				motor.swimming.gravity = 0;
				if ( !NGUITools.mute && !audioSource.isPlaying )
					audioSource.Play();
				else if ( NGUITools.mute && audioSource.isPlaying )
					audioSource.Stop();
					
			} else {
				fuelWarning.Send();
				if ( breath != null ){
					breath.airBreathAdj = breathConsuming;
					breath.liquidBreathAdj = breathConsuming;
					breath.UpdateRate();
				}
				
				if ( motor != null ){
					// Reverses the saved swim gravity instead of restoring it, so the empty engine
					// behaves differently from normal swimming.
					motor.swimming.gravity = -prevGravity;
				}
				if ( audioSource.isPlaying)
					audioSource.Stop();
			}
			UpdateCount();
			yield return new WaitForSeconds(1);
		}
	}	
}
