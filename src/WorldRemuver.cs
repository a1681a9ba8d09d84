/*
 * Deletes the world whose name was last passed to WorldName, then clears the world list, waits 0.3
 * seconds, refreshes it and sends HideQuestion; on failure it sends HideQuestionEx and shows the
 * exception text instead.
 */
using UnityEngine;
using System.Collections;
using com.quavarex.i18n;

public class WorldRemuver : MonoBehaviour 
{

	public GameObject labelObj;
	public WorldManager worldManager;

	public GameObject exeption;
	public UILabel exeptionMessage;

	string worldName;
	public GameObject menuAction;
	public UIWorldStorage worldList;

	private void DeleteWorld()
	{
		try
		{
			worldManager.Delete(worldName);
		}
		catch (System.Exception exep)
		{
			menuAction.SendMessage("HideQuestionEx");
			exeption.SetActiveRecursively(true);
			exeptionMessage.text = "" + exep;

			return;
		}

		StartCoroutine(UpdateList());
	}

	private void WorldName(string name)
	{
		worldName = name;
	}

	IEnumerator UpdateList()
	{
		worldList.ClearList();

		yield return new WaitForSeconds(0.3f);

		worldList.Refresh();

		menuAction.SendMessage("HideQuestion");
	}
}
