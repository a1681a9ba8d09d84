using UnityEngine;
using System;

public class SummonerRevive : Summoner
{
    public PurchaseSpeedUp revivalSpeedUp;
    public float revivalCost;
    public double revivalMinutes;

    public NumberExperiment experimentCost;
    public NumberExperiment experimentMinutes;

    private PetHealth health;
    static GameObject activePet;

    public override void UseButton()
    {
        if (!CanRevive())
        {
            base.UseButton();
        }
        else
        {
            revivalSpeedUp.Purchase();
        }
    }



    protected override bool CanRevive()
    {
        // Revival is offered exactly while the speed-up runs: its object is active and its timer
        // has not turned it off.
        return revivalSpeedUp.isActiveAndEnabled;
    }

    protected override bool IsDead()
    {
        return health.IsDead();
    }

    protected override void OnEnable()
    {
        string saved = CharPrefs.Current().GetString(gameObject.name, string.Empty);
        // A saved revival time resumes the cooldown; with none, the time is now and summoning is
        // allowed at once.
        revivalSpeedUp.displayTime.finalTime = !string.IsNullOrEmpty(saved) ? DateTime.Parse(saved) : System.DateTime.Now;
        revivalSpeedUp.OnPurchase += OnPurchase;
        if (experimentMinutes != null)
        {
            experimentMinutes.Activate();
            revivalMinutes = experimentMinutes.Value;
            revivalSpeedUp.variant = experimentMinutes.Variant;
        }
        if (experimentCost != null)
        {
            experimentCost.Activate();
            revivalCost = experimentCost.Value;
            // When both experiments are set, the cost variant replaces the minutes variant.
            revivalSpeedUp.variant = experimentCost.Variant;
        }
        // Quarters the configured minutes while enabled: 60 becomes 15; OnDisable gives them back.
        revivalMinutes *= 0.25;

        base.OnEnable();
        if (prefab != null)
            activePet = prefab;

    }

    protected override void OnDisable()
    {
        base.OnDisable();
        revivalMinutes *= 4;
        if (revivalSpeedUp != null)
        {
            revivalSpeedUp.OnPurchase -= OnPurchase;
            revivalSpeedUp.gameObject.SetActive(false);
            revivalSpeedUp.variant = null;
        }

        if (experimentMinutes != null)
        { 
            experimentMinutes.Deactivate();
        }
        if (experimentCost != null)
        { 
            experimentCost.Deactivate();
        }
    }

    protected override void VerifySummon()
    {
        // While the saved revival time is still ahead, summoning is blocked and the paid speed-up
        // is shown.
        if (revivalSpeedUp.displayTime.finalTime > System.DateTime.Now)
            DisableSummon();
        else
            EnableSummon();
    }
    protected override void EnableSummon()
    {
        base.EnableSummon();
        revivalSpeedUp.gameObject.SetActive(false);
    }

    protected override void DisableSummon()
    {
        if (revivalSpeedUp != null)
        {
            revivalSpeedUp.costPerMinute = revivalCost;

            revivalSpeedUp.enabled = true;
            // The speed-up object is only shown if this summoner is itself visible.
            if (gameObject.activeInHierarchy)
                revivalSpeedUp.gameObject.SetActive(true);
        }

        base.DisableSummon();
    }

    void KillPet()
    {
        // Stores the time when this pet may be summoned again under this object's name.
        DateTime dateTime = DateTime.Now.AddMinutes(revivalMinutes);
        CharPrefs.Current().SetString(gameObject.name, dateTime.ToString());
        // The cooldown only shows if the dying pet is the one currently out.
        if (activePet == prefab)
        {
            revivalSpeedUp.displayTime.finalTime = dateTime;
            DisableSummon();
        }
    }

    void KillActive()
    {
        // Also guards against a destroyed summoner, since the handler may fire after this
        // component is gone.
        if (this != null && gameObject.activeInHierarchy && summonActive != null && activePet == prefab)
            EnableTool();
    }

    protected override void OnUnspawn()
    {
        Analytics.LogEvent("PetHide", new string[] { "pet:" + prefab.name });
    }

    protected override void OnSpawn()
    {
        activePet = prefab;
        health = prefab.GetComponent<PetHealth>();
        health.OnDestroyed += KillActive;
        health.OnDeath += KillPet;
    }

    void OnPurchase()
    {
	    
        // A purchase resets the revival time to now and saves it, so summoning opens immediately.
        CharPrefs.Current().SetString(gameObject.name, DateTime.Now.ToString());
        CharPrefs.Current().Save();
        revivalSpeedUp.displayTime.finalTime = DateTime.Now;
        VerifySummon();
    }
}
