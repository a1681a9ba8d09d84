/*
 * Computes the player's torch colour from the light stats of equipped items and writes it to
 * shader properties on every listed material. UpdateLight runs each time the motor's EnterBlock
 * event fires, which Start subscribes to. It sums the stats, removes items that do not light in
 * the current medium, falls back to the minimum colour when the total is too low, and then
 * normalises.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;

public class PlayerLight : MonoBehaviour
{
    public InvEquipment equipment;
    public TerrainNavigator motor;
    public Material[] materials;
    private float red;
    private float green;
    private float blue;
    public float minRed = 1f / 3f;
    public float minGreen = 1f / 3f;
    public float minBlue = 1f / 3f;

    public float intensity = 1f;

    void Start()
    {
        motor.EnterBlock += HeadEnterBlock;
    }

    /// <summary>
    /// Removes the named item's added light stats only when that exact item fills its slot,
    /// clamping each channel at 0. It relies on UpdateLight having just set red, green and blue.
    /// </summary>
    void DisableLight(string itemName)
    {
        InvBaseItem baseItem = InvDatabase.FindByName(itemName);
        InvGameItem item = equipment.GetItem(baseItem.slot);
        if (item == null)
        {
            return;
        }
        if(item.baseItem != baseItem)
        {
            return;
        }
        byte byteKey = InvStat.GetKey(InvStat.Identifier.RedLight, InvStat.Modifier.Added);
        if (item.stats.ContainsKey(byteKey))
        {
            red -= item.stats[byteKey];
        }
        if(red < 0f)
        {
            red = 0f;
        }
        byteKey = InvStat.GetKey(InvStat.Identifier.GreenLight, InvStat.Modifier.Added);
        if (item.stats.ContainsKey(byteKey))
        {
            green -= item.stats[byteKey];
        }
        if (green < 0f)
        {
            green = 0f;
        }
        byteKey = InvStat.GetKey(InvStat.Identifier.BlueLight, InvStat.Modifier.Added);
        if (item.stats.ContainsKey(byteKey))
        {
            blue -= item.stats[byteKey];
        }
        if (blue < 0f)
        {
            blue = 0f;
        }
    }

    public void UpdateLight()
    {
        red = equipment.ApplyStats(InvStat.Identifier.RedLight, 0);
        green = equipment.ApplyStats(InvStat.Identifier.GreenLight, 0);
        blue = equipment.ApplyStats(InvStat.Identifier.BlueLight, 0);
        // In liquid the torch and candle stop giving light; out of liquid the trident's light is
        // removed instead.
        if (motor.block.IsLiquid)
        {
            DisableLight("Hand Torch");
            DisableLight("Candle");
        }
        else
        {
            DisableLight("Trident");
        }
        float sum = red + green + blue;
        // A total below the sum of the minimums (1 with the defaults) replaces all three channels,
        // not only the weak ones.
        if (sum < minRed + minGreen + minBlue)
        {
            red = minRed;
            green = minGreen;
            blue = minBlue;
            sum = minRed + minGreen + minBlue;
        }
        float max = Mathf.Max(red, green, blue);
        float finalIntensity = sum * intensity;
        // With the defaults and no light items: sum 1, intensity 1, so finalIntensity is 1 and
        // extraDist is (15 + 33 - 15) / 11 = 3.
        float extraDist = (finalIntensity * 15f + 33f - 15f) / 11f;
        // Divides by the largest channel so the brightest becomes 1; for example, red 2, green 1,
        // blue 0 gives (1, 0.5, 0).
        Color normColor = new Color(red / max, green / max, blue / max, 1f);
        foreach (var m in materials)
        {
            m.SetFloat("_TorchIntensity", finalIntensity);
            m.SetFloat("_TorchExtraDistance", extraDist);
            m.SetColor("_TorchColor", normColor);
        }
    }

    public void HeadEnterBlock(Block block)
    {
        UpdateLight();
    }
}
