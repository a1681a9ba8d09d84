/*
 * Slowly blends a material's color toward random bright hues. A coroutine picks a new target at
 * random intervals, and Update moves the material's _Color a bit closer to that target each frame.
 */
using UnityEngine;
using System.Collections;

public class RandomMaterialHue : MonoBehaviour {

	public Material material;
	[MinMaxRange(1, 100)]
	public MinMaxRange ColorChangeTime;
	public float Speed = 1;

	Color32 randomColor = Color.white;

	// Use this for initialization
	void Start () {
		StartCoroutine(Loop());
	}

	IEnumerator Loop()
	{
		while(true)
		{
			RandomHueColor();
			yield return new WaitForSeconds(ColorChangeTime.GetRandomValue());
		}
	}

	void RandomHueColor()
	{
		// Picks one of six channel orders: one channel is 255, another 140 and the third random
		// between them, so every target is a bright tint.
		int index = UnityEngine.Random.Range(0, 6);

		byte minValue = 140;
		byte maxValue = 255;

		// The float result truncates to a byte in the 140 to 255 range.
		byte tmpRand = (byte)UnityEngine.Random.Range((float)minValue, (float)maxValue);

		if(index == 0)
		{
			randomColor = new Color32(maxValue, minValue, tmpRand, 255);
		}
		else if(index == 1)
		{
			randomColor = new Color32(tmpRand, minValue, maxValue, 255);
		}
		else if(index == 2)
		{
			randomColor = new Color32(minValue, tmpRand, maxValue, 255);
		}
		else if(index == 3)
		{
			randomColor = new Color32(minValue, maxValue, tmpRand, 255);
		}
		else if(index == 4)
		{
			randomColor = new Color32(tmpRand, maxValue, minValue, 255);
		}
		else if(index == 5)
		{
			randomColor = new Color32(maxValue, tmpRand, minValue, 255);
		}

		Debug.Log("Current selected channel = " + index);
	}
	
	// Update is called once per frame
	void Update () {
        // Each frame covers a deltaTime times Speed share of the remaining gap, e.g. 2% at 0.02
        // seconds and Speed 1, so the color eases in rather than moving linearly.
        material.SetColor("_Color", Color.Lerp(material.GetColor("_Color"), randomColor, Time.deltaTime * Speed));		
	}
}
