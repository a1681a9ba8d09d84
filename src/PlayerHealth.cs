/*
 * Tracks the player's health, hunger and breath through the shared attribute list and turns
 * attribute changes into feedback, death and respawn. Start sets Creative-mode invincibility,
 * subscribes handlers to the Health, Hunger and Breath change events and starts the earthquake
 * loop. Incoming damage goes Attacked, then GetAttacked, then AddjustCurrentHealth, which writes
 * the Health value and so fires OnDamaged; the hittable and ifDie flags gate that path. OnDamaged
 * handles death, including the Hardcore heart-or-reset rules, and the respawn methods undo it by
 * recovering the attributes and restoring a delayed hittable state.
 */
using UnityEngine;
using System;
using System.Collections;
using Blocksters.Terrain.chunk;
using com.quavarex.i18n;

public class PlayerHealth : HealthBase
{
    public InvEquipment equipment;
    public CharacterAttributeList attributes;
    public bool vibrateWhenHit;
    public int earthQuakeMinFreaquency;
    public int earthQuakeMaxFreaquency;
    public TerrainLoader worldLoader;
    public CameraEffect cameraEffect;
    public Transform Player;
    public AudioClip[] damageSounds;
    public AudioClip[] dieSounds;
    public GameObject soundSource;
    public AudioSource damageSound;
    public GameObject earthQuakeSoundSource;
    public AudioSource earthquakeSound;
    public Shield equippedShield;
    public FlyController flying;
    public GUIShaking guiShaking;
    public DayTimeManager dayTime;
    public GameObject mobManager;
    /// <summary>
    /// Trigger sphere on the equipment object whose radius sets loot pickup range; it is disabled
    /// while the player is dead.
    /// </summary>
    private SphereCollider invCollider;
    private float baseInvColliderSize;

    public GameObject sleepPrefab;
    public BedLocator bedLocator;

    public HardcoreMode hardcore;
    public InventoryCollector inventory;

    /// <summary>
    /// Set once per death by OnDamaged and cleared by _RespawnPlayer, so death handling runs only
    /// once even though Health keeps changing.
    /// </summary>
    private bool ifDie = false;
    /// <summary>
    /// Gates all damage: while false, negative adjustments are dropped and healing is ignored too.
    /// </summary>
    public bool hittable = true;

    public override float GetHealth()
    {
        return attributes.GetScaled(InvStat.Identifier.Health).value;
    }

    public override float GetMaxHealth()
    {
        return attributes[InvStat.Identifier.Health].maxValue;
    }

    public override bool IsDead()
    {
        return ifDie;
    }

    protected override void Start()
    {
        damageSound = soundSource.GetComponent<AudioSource>();
        earthquakeSound = earthQuakeSoundSource.GetComponent<AudioSource>();
        motor = gameObject.GetComponent<CharacterMotor>();

        base.Start();

        // The player spawns unhittable; outside Creative the Hittable coroutine clears this after
        // 10 seconds, and in Creative it stays false.
        hittable = false;

        if (TerrainLoader.Mode != WorldMode.Creative)
        {
            attributes.GetScaled(InvStat.Identifier.Health).invincible = false;
            attributes.GetScaled(InvStat.Identifier.Mana).invincible = false;
            attributes.GetScaled(InvStat.Identifier.Breath).invincible = false;
            attributes.GetScaled(InvStat.Identifier.Hunger).invincible = false;

            StartCoroutine(Hittable());
        }
        else
        {
            attributes.GetScaled(InvStat.Identifier.Health).invincible = true;
            attributes.GetScaled(InvStat.Identifier.Mana).invincible = true;
            attributes.GetScaled(InvStat.Identifier.Breath).invincible = true;
            attributes.GetScaled(InvStat.Identifier.Hunger).invincible = true;
        }

        attributes.GetScaled(InvStat.Identifier.Health).OnValueChanged += OnDamaged;
        attributes.GetScaled(InvStat.Identifier.Hunger).OnValueChanged += ActivateHungerDamageAction;
        attributes.GetScaled(InvStat.Identifier.Breath).OnValueChanged += ActivateBreathDamageAction;

        invCollider = equipment.GetComponent<SphereCollider>();
        baseInvColliderSize = invCollider.radius;
        // The handler is subscribed and also run once right away, so the radius is correct before
        // any max value change.
        attributes.GetMax(InvStat.Identifier.LootDistance).OnMaxValueChanged += CalculateLootDistance;

        CalculateLootDistance();

        StartCoroutine(EarthQuake());
    }

    public void CalculateLootDistance()
    {
        // Pickup radius is the collider's starting radius plus the LootDistance max, e.g. 1.5 plus
        // 2 gives 3.5.
        invCollider.radius = baseInvColliderSize + attributes.GetMax(InvStat.Identifier.LootDistance).maxValue;
    }

    public override void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage)
    {
        // Damage is negative; only NormalDamage passes through the shield and armor, while other
        // effect types reach health or hunger unreduced.
        if (type == InvEffect.Identifier.NormalDamage)
        {
            if (equippedShield != null)
            {
                // A shield that reports a successful block cancels the whole hit.
                if (equippedShield.Protect())
                    return;
            }

            // Armor is added to the negative amount and the result is capped at -5, so every
            // normal hit still deals at least 5: -12 with armor 4 gives -8, but with armor 10 it
            // gives -2 and becomes -5.
            adj += attributes[InvStat.Identifier.Armor].maxValue;
            if (adj >= -5f)
                adj = -5f;
        }

        if (type == InvEffect.Identifier.HungerMagic)
            AddjustCurrentHunger(adj);
        else
            GetAttacked(adj);
    }

    public void GetAttacked(float adj)
    {
        AddjustCurrentHealth(adj);

        // Feedback and wear happen only for real damage while hittable; AddjustCurrentHealth has
        // already ignored the hit otherwise.
        if (hittable && adj < 0)
        {
            ActivateDamageAction();
            BroadcastMessage("GetHit", adj * 0.001); // 0.001
            // Wear is a tenth of the damage rounded up, e.g. -8 gives 1 and -25 gives 3.
            EquipmentDurability(Mathf.CeilToInt(-adj * 0.1f));
        }
    }

    public override void AddjustCurrentHealth(float adj)
    {
        // Zero changes, damage while unhittable and anything in Creative are dropped; healing
        // while unhittable is also skipped by the check below.
        if (adj == 0 || (!hittable && adj <= 0) || TerrainLoader.Mode == WorldMode.Creative)
        {
            return;
        }

        // Writing the value fires the Health change event, which runs OnDamaged.
        if (hittable)
            attributes.GetScaled(InvStat.Identifier.Health).value += adj;
    }

    public void AddjustCurrentHunger(float adj)
    {
        attributes.GetScaled(InvStat.Identifier.Hunger).value += adj;
    }

    protected override void ActivateDamageAction()
    {
        PlayDamageSound();

        // The flag check keeps overlapping hits from starting a second shake coroutine.
        if (!guiShaking.shake)
            StartCoroutine(GUIShake());
    }

    void ActivateHungerDamageAction(float adj)
    {
        // Runs on every Hunger change but gives feedback only when hunger is below 1 and the
        // player is alive.
        if (attributes.GetScaled(InvStat.Identifier.Hunger).value < 1 && !ifDie)
            ActivateDamageAction();
    }

    void ActivateBreathDamageAction(float adj)
    {
        if (attributes.GetScaled(InvStat.Identifier.Breath).value < 1 && !ifDie)
            ActivateDamageAction();
    }

    public void PlayDamageSound(int index = -1)
    {
        if (NGUITools.mute == false && damageSound != null)
        {
            // A missing or out-of-range index picks a random clip from damageSounds.
            damageSound.clip = damageSounds[(index < 0 || index >= damageSounds.Length) ? UnityEngine.Random.Range(0, damageSounds.Length) : index];
            damageSound.Play();
        }
    }

    void EquipmentDurability(int damage)
    {
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Hat), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Neck), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Pants), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Boots), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Ring), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Shirt), damage);
    }

    void AdjustDurability(InvGameItem item, int damage)
    {
        if(item != null && item.durability > 1)
            item.count -= damage;
    }

    public IEnumerator EarthQuake()
    {
        while (true)
        {
            // Each cycle waits a random whole number of seconds between the min and max frequency
            // fields, with the max excluded by the integer overload of Random.Range.
            yield return StartCoroutine(Helper.WaitForSecondsWithPause(UnityEngine.Random.Range(earthQuakeMinFreaquency, earthQuakeMaxFreaquency)));
            Analytics.LogEvent("Earthquake");

            // Random shake strengths from 0.01 to 0.1 and an integer duration from 10 to 39.
            cameraEffect.DoEarthQuake(UnityEngine.Random.Range(0.01f, 0.1f), UnityEngine.Random.Range(0.01f, 0.1f), UnityEngine.Random.Range(10, 40));
            yield return new WaitForSeconds(2);
            // Repeats for as long as the camera effect is running, with a warning each pass.
            while (cameraEffect.isEarthQuakeActive)
            {
                Notify.Notification(T.UI("Earthquake!!!"), Color.red, 2);
                yield return new WaitForSeconds(UnityEngine.Random.Range(2, 6));
                // Every 2 to 5 seconds a grounded player takes 1 to 9 damage straight through
                // GetAttacked, which skips the shield and armor.
                if (motor.grounded)
                    GetAttacked(-UnityEngine.Random.Range(1, 10));

                // The rumble sound plays only while more than 5 time units of the quake remain,
                // and is stopped otherwise.
                if (cameraEffect.isEarthQuakeActive && cameraEffect.m_EarthQuakeTime > 5)
                {
                    if (!earthquakeSound.isPlaying)
                        earthquakeSound.Play();
                }
                else
                {
                    if (earthquakeSound.isPlaying)
                        earthquakeSound.Stop();
                }
            }
        }
    }

    IEnumerator GUIShake()
    {
        guiShaking.enabled = true;
        guiShaking.shake = true;
        yield return new WaitForSeconds(1);
        guiShaking.shake = false;
        guiShaking.enabled = false;
    }

    int heartCount
    {
        get { return inventory.Count("Dragon Heart", 0); }
    }

    public void OnDamaged(float adj)
    {
        if (attributes.GetScaled(InvStat.Identifier.Health).value < 1 && !ifDie)
        {
            // Disabling the loot collider stops pickups while the player is dead; _RespawnPlayer
            // enables it again.
            invCollider.enabled = false;

            ifDie = true;
            hittable = false;

            if (!NGUITools.mute)
            {
                damageSound.clip = dieSounds[UnityEngine.Random.Range(0, dieSounds.Length)];
                damageSound.Play();
            }

            string text = string.Empty;

            // In Hardcore a Dragon Heart acts as a spare life: one heart is used up, items drop
            // and a level is lost. With no hearts the world is reset and the die panel's button is
            // overridden; other modes keep the empty message.
            if (TerrainLoader.Mode == WorldMode.Hardcore)
            {
                if (heartCount > 0)
                {
                    inventory.Collect("Dragon Heart", 0, -1);
                    inventory.DropAll();
                    GetComponent<Experience>().LvlDown();

                    text = T.UI("Leveling down...");
                }
                else
                {
                    inventory.DropAll();
                    hardcore.HardcoreReset();

                    text = T.UI("Game Over");

                    GameObject.FindGameObjectWithTag("Settings").SendMessage("OverrideDiePanelButton");
                }
            }

            
            // The player is unmounted before the die panel opens, in every mode.
            PlayerMounted.UnMount();
            GameObject.FindGameObjectWithTag("Settings").SendMessage("DiePanel", text);

            ActivateOnDeath();
        }
    }

    /// <summary>
    /// Shared by both respawn paths; it resets the death flag, refills Health, Mana, Breath and
    /// Hunger, and reopens the 10-second grace period before the player can be hit.
    /// </summary>
    void _RespawnPlayer()
    {
        Debug.Log("Respawning player");
        GameObject GoFade = GameObject.FindWithTag("Fade");
        FadeDie FadeScriptDie = GoFade.GetComponent<FadeDie>();
        FadeScriptDie.FadeBack(2.0f);
        ifDie = false;
        SendMessage("Respawn");

        attributes.GetScaled(InvStat.Identifier.Health).Recover();
        attributes.GetScaled(InvStat.Identifier.Mana).Recover();
        attributes.GetScaled(InvStat.Identifier.Breath).Recover();
        attributes.GetScaled(InvStat.Identifier.Hunger).Recover();

        flying.StopFlying();
        StartCoroutine(Hittable());

        GameObject.FindGameObjectWithTag("Settings").SendMessage("GameMode");

        invCollider.enabled = true;
    }

    void RespawnPlayer()
    {
        _RespawnPlayer();
        // Only the plain respawn costs experience, and not when premium is enabled;
        // RewardedRespawnPlayer skips this cost.
        if (!IfPremium.Enabled())
            SendMessage("LostExp");
    }

    void RewardedRespawnPlayer()
    {
        _RespawnPlayer();
    }

    public void ImmortalForSec(float sec)
    {
        StartCoroutine(Immortal(sec));
    }

    IEnumerator Immortal(float sec)
    {
        Debug.Log("Player immortal for: " + sec + " sec.");
        // Each timer sets hittable true when it ends, whatever other timers are still running.
        hittable = false;
        yield return new WaitForSeconds(sec);
        hittable = true;
    }

    IEnumerator Hittable()
    {
        yield return new WaitForSeconds(10);
        hittable = true;
    }

    public void HealthLevelUp(int adj)
    {
        CharacterAttributeScaled att = attributes.GetScaled(InvStat.Identifier.Health);
        // Raises the base max, fills the attribute to the new max and saves it; a max of 100
        // raised by 10 leaves the value at 110.
        att.baseMaxValue += adj;

        att.value = att.maxValue;

        att.Save();
    }

    public void ManaLevelUp(int adj)
    {
        CharacterAttributeScaled att = attributes.GetScaled(InvStat.Identifier.Mana);
        att.baseMaxValue += adj;

        att.value = att.maxValue;

        att.Save();
    }


    public void Sleep(BlockHit block)
    {
        bedLocator.SetBedSpawn(block.location);
        StartCoroutine(HaveSleep());
    }

    /// <summary>
    /// The fade runs for 2 seconds before sleep takes effect. Each sleep costs 10 hunger and moves
    /// the day forward by 0.33; rest refills Health, Mana and Breath only if hunger is still above
    /// 0.1, and refills Breath only out of water.
    /// </summary>
    IEnumerator HaveSleep()
    {
        Fade.DoFade(Color.black, 2f, 2f, 2f, sleepPrefab);
        yield return new WaitForSeconds(2);
        AddjustCurrentHunger(-10);
        dayTime.Sleep(0.33f);
        if (attributes.GetScaled(InvStat.Identifier.Hunger).value > 0.1f)
        {
            attributes.GetScaled(InvStat.Identifier.Health).Recover();
            attributes.GetScaled(InvStat.Identifier.Mana).Recover();

            if (!motor.swimming.swimming)
                attributes.GetScaled(InvStat.Identifier.Breath).Recover();
        }
    }
}
