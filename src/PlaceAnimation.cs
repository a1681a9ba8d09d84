using UnityEngine;

public class PlaceAnimation : MonoBehaviour
{
    public string[] placeAnimationName;
    public string[] digAnimationName;
    public string idleAnimationName;

    public Digger digger;

    new Animation animation;

    void Start()
    {
        animation = GetComponent<Animation>();

        // Layer -1 sits below the default layer 0, so place and dig clips on layer 0 take priority
        // over idle.
        animation[idleAnimationName].layer= -1;
    }

    public void AssignDigger(GameObject obj)
    {
        digger = obj.GetComponent<Digger>();
    }

    void PlaceAnim()
    {
        animation.CrossFade(placeAnimationName[Random.Range(0, placeAnimationName.Length)], 0.1f);
    }

    void Update()
    {

        // Any dig progress over 1 percent picks a random dig clip whenever none plays, so each plays
        // through; the arrays must not be empty or indexing fails.
        if (digger != null && digger.percentage > 0.01f)
        {
            if (!System.Array.Exists(digAnimationName, animation.IsPlaying))
                animation.CrossFade(digAnimationName[Random.Range(0, digAnimationName.Length)], 0.1f);
        }
        else
        {
            animation.CrossFade(idleAnimationName, 0.3f);
        }
    }
}
