/*
 * Keeps the text of placed signs in a static list, one entry per position, stored in the world
 * persistence under the "Sign" key. Load waits until the world exists, then reads the list;
 * editing a sign replaces its entry, saves the list and returns the inventory to game mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Blocksters.MathLib;

public class SignNames : MonoBehaviour
{

    /// <summary>
    /// Static, so every instance and the static helpers share one list.
    /// </summary>
    public static List<SignData> signs = new List<SignData>();
    public UILabel signInputLabel;

    public Sign currentSign;
    public Blocksters.MathLib.Vector3i currentSignPosition;
    public SignData signData;



    [Serializable]
    public class SignData
    {
        public Blocksters.MathLib.Vector3i position;
        public string text = "...";
    }

    public void OnReloadWorld()
    {
        StartCoroutine(Reload());
    }

    public IEnumerator Reload()
    {
        yield return new WaitForEndOfFrame();
        StartCoroutine(Load());
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Load());
    }


    public void OnChangeSignText()
    {
        // Any old entry at this position is removed first, so editing keeps one entry per sign.
        RemoveSign(currentSignPosition);

        SignData sign = new SignData();
        sign.position = currentSignPosition;
        sign.text = signInputLabel.text;
        signs.Add(sign);
        currentSign.ChangeText(signInputLabel.text);

        Save();

        Inventory.Instance.GameMode();
    }

    public static void RemoveSign(Vector3i location)
    {
        if (signs != null && signs.Count > 0)
        {
            foreach (var sign in signs)
            {
                // Only the first match is removed; breaking at once also stops the loop before the
                // changed list is iterated again.
                if (sign.position == location)
                {
                    signs.Remove(sign);
                    break;
                }
            }
        }

        // Saves even when no entry matched.
        Save();
    }

    public static void Save()
    {
        TerrainLoader.instance.world.persistence.SetData("Sign", signs);
    }


    public IEnumerator Load()
    {
        // Waits frame by frame until the world exists before reading saved signs.
        while (TerrainLoader.instance.world == null)
        {
            yield return new WaitForEndOfFrame();
        }

        try
        {
            object saved = TerrainLoader.instance.world.persistence.GetData("Sign");
            // With no saved data the list starts empty; saved data of another type leaves it null,
            // which RemoveSign checks for.
            signs = saved != null ? (saved as List<SignData>) : new List<SignData>();
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
    }

}
