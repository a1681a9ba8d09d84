/*
 * Drains hunger over time and has starvation hurt health. Activate hooks the hunger attribute's
 * change event, runs the base setup and then sets the regen rate by world mode; CheckHunger then
 * removes health on each hunger change at or below zero.
 */
using UnityEngine;

public class PlayerHunger : ModifyAttributeRegenBasis
{
    public CharacterAttributeScaled health;
    public CharacterAttributeRegen hungerRegen;

    /// <summary>
    /// Negative regen rates drain hunger; Hardcore drains twice as fast, -0.1 against -0.05.
    /// </summary>
    public float hungerBaseRegenValue = -0.05f;
    public float hungerHardcoreRegenValue = -0.1f;

    public float drownDamage = 5;

    public override void Activate()
    {
        (attribute as CharacterAttributeScaled).OnValueChanged += CheckHunger;

        base.Activate();

        if (TerrainLoader.Mode != Blocksters.Terrain.chunk.WorldMode.Hardcore)
            hungerRegen.baseMaxValue = hungerBaseRegenValue;
        else
            hungerRegen.baseMaxValue = hungerHardcoreRegenValue;
    }

    void CheckHunger(float adj)
    {
        // This fires on every hunger change at or below zero, so each change takes another 5
        // health with the default drownDamage.
        if ((attribute as CharacterAttributeScaled).value <= 0)
        {
            health.value -= drownDamage;
        }
    }
}
