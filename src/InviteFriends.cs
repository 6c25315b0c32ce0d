/*
 * Builds and filters the friend invite list. Start parses the saved friendsList JSON, takes the
 * fql_result_set of its second group, and creates one hidden row per friend under uIGrid. Random10
 * runs on start and on each enable and shows up to ten random unselected friends followed by every
 * selected one. InputText instead shows unselected friends whose names contain the typed text,
 * again followed by the selected ones. A row's selection is stored only in its sprite name;
 * ButtonInvite collects those uids and opens the Facebook app request dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;
using System.Linq;

public class InviteFriends : MonoBehaviour 
{
	public Transform uIGrid;
	public GameObject item;
	public UIScrollBar scrollBar;
	public GameObject scoreboard;

	/// <summary>
	/// Friends array set by Start; while it is null, Random10 does nothing.
	/// </summary>
	SimpleJSON.JSONNode result = null;
	
	void Start()
	{
		string friendsList = PlayerPrefs.GetString("friendsList");
		
		if (friendsList != string.Empty)
		{
			SimpleJSON.JSONNode jsonResult = SimpleJSON.JSONNode.Parse(friendsList);
			// Only the second group, at index 1, is listed; in the editor sample list that is
			// other_friends.
			result = jsonResult[1]["fql_result_set"];
			
			if (result != null)
			{			
				for (int i = 0; i < result.Count; i++)
				{
					string id = result[i]["uid"];
					string name = BinaryAnalysis.UnidecodeSharp.Unidecoder.Unidecode(result[i]["name"]);
					
					GameObject o = ObjectCreator.Create(item);
					UILabel nameLabel = o.transform.Find("Name").GetComponent<UILabel>();
					nameLabel.text = name;
					// The uid follows the five-character prefix item_, which later Substring(5)
					// calls strip to get the id back.
					o.name = "item_" + id;
					o.transform.parent = uIGrid;
					o.transform.localPosition = new Vector3(0, -140 * i, 0);
					o.transform.localScale = new Vector3(1, 1, 1);
					o.SetActive(false);
				}
			}
			
			Random10();
		}
	}

	/// <summary>
	/// In Unity OnEnable runs before Start, so on the first enable result is still null and this
	/// call does nothing; Start then calls Random10 itself.
	/// </summary>
	void OnEnable()
	{
		Random10();
	}
	
	/// <summary>
	/// Fetches the 32x32 profile picture for the uid; on an error the row keeps its old texture.
	/// Random10 and InputText start one fetch per shown row on every call.
	/// </summary>
	private IEnumerator SetIcon(GameObject go, string id)
	{
		string url = "https://graph.facebook.com/" + id + "/picture?width=32&height=32";
		WWW www = new WWW(url);
		
		yield return www;
		
		if (www.error == null)
		{
			Transform goIcon = go.transform.Find("Texture");
			UITexture icon = goIcon.GetComponent<UITexture>();
			icon.mainTexture = www.texture;
			goIcon.gameObject.SetActive(false);
			goIcon.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Each pass picks a random remaining index, copies that element and removes it, so inputList
	/// ends up empty. Example with 3 items: Next(0,3), then Next(0,2), then Next(0,1).
	/// </summary>
	JSONArray ShuffleList(JSONArray inputList)
	{
		JSONArray randomList = new JSONArray();
	
		System.Random r = new System.Random();
		int randomIndex = 0;
		
		while (inputList.Count > 0)
		{
			randomIndex = r.Next(0, inputList.Count);
			randomList.Add(inputList[randomIndex]);
			inputList.Remove(randomIndex);
		}
	
		return randomList;
	}
	
	private void Click(string btn)
	{
		switch (btn) 
		{
			// Uids of selected rows are gathered in grid order and capped at the first 50, each
			// prefixed with a comma. Example: rows item_11 and item_22 give ,11,22, which becomes
			// 11,22 below.
			case "ButtonInvite":
				string invitesIds = string.Empty;
			
				int numIds = 0;

				foreach (Transform go in uIGrid)
				{
					if (go.Find("SlicedSprite (ListItem)").GetComponent<UISlicedSprite>().spriteName == "ListItemWideSelected")
					{
						numIds++;
						if (numIds > 50)
						{
							break;
						}
						else
						{
							invitesIds += "," + go.gameObject.name.Substring(5);
						}
					}
				}
				
				// The dialog opens only when at least one friend is chosen; in every case the
				// panel goes back to the scoreboard.
				if (invitesIds != string.Empty)
				{
					invitesIds = invitesIds.Substring(1);
					
					var options = new Dictionary<string, string>();
					options.Add("message", "Do you want to join my adventure? Try Running Caveman now!");
					options.Add("to", invitesIds);
					
					FacebookAndroid.showDialog("apprequests", options);
				}
				
				NGUITools.SetActive(scoreboard, true);
				NGUITools.SetActive(gameObject, false);
				break;

			case "ButtonBack":
				NGUITools.SetActive(scoreboard, true);
				NGUITools.SetActive(gameObject, false);
				break;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Click("ButtonBack");
		}
	}

	/// <summary>
	/// Shuffles the unselected rows and puts up to ten of their names into ids; unused slots stay
	/// null, and no row name matches null.
	/// </summary>
	private void Random10()
	{
		if (result != null)
		{
			string[] ids = new string[10];
			int index;
			JSONArray resultRandom = new JSONArray();
			
			for (int i = 0; i < result.Count; i++)
			{
				string itemName = "item_" + result[i]["uid"].Value;
				
				if (uIGrid.Find(itemName + "/SlicedSprite (ListItem)").GetComponent<UISlicedSprite>().spriteName == "ListItemWide")
				{
					resultRandom.Add(result[i]);
				}
			}
			
			resultRandom = ShuffleList(resultRandom);
			
			for (index = 0; index < Mathf.Min(resultRandom.Count, 10); index++)
			{
				ids[index] = "item_" + resultRandom[index]["uid"].Value;
			}
			
			index = 0;
			
			// The first pass stacks the chosen rows at 140-unit steps and hides all others. The
			// second pass appends every selected row below them. Example: 10 random rows take
			// positions 0 to 9, and 2 selected rows take 10 and 11.
			foreach (Transform go in uIGrid)
			{
				if (ids.Contains(go.gameObject.name))
				{
					go.gameObject.SetActive(true);
					go.transform.localPosition = new Vector3(0, -140*index, 0);
					StartCoroutine(SetIcon(go.gameObject, go.gameObject.name.Substring(5)));
					index++;
				}
				else
				{
					go.gameObject.SetActive(false);
				}
			}
			
			foreach (Transform go in uIGrid)
			{
				if (go.Find("SlicedSprite (ListItem)").GetComponent<UISlicedSprite>().spriteName == "ListItemWideSelected")
				{
					go.gameObject.SetActive(true);
					go.transform.localPosition = new Vector3(0, -140*index, 0);
					StartCoroutine(SetIcon(go.gameObject, go.gameObject.name.Substring(5)));
					index++;
				}
			}
			
			// Back to the top of the list after the relayout.
			scrollBar.scrollValue = 0;
		}
	}

	/// <summary>
	/// Case-insensitive substring filter on the shown names; blank input falls back to Random10.
	/// There is no limit on matches, and selected rows are always appended after them whether they
	/// match or not.
	/// </summary>
	private void InputText(string txt)
	{
		txt = txt.Trim().ToLower();
		
		if (txt == string.Empty)
		{
			Random10();
			return;
		}
		
		int index = 0;
		
		foreach (Transform go in uIGrid)
		{
			string friendName = go.transform.Find("Name").GetComponent<UILabel>().text.ToLower();
			if (friendName.Contains(txt) && go.Find("SlicedSprite (ListItem)").GetComponent<UISlicedSprite>().spriteName == "ListItemWide")
			{
				go.gameObject.SetActive(true);
				go.transform.localPosition = new Vector3(0, -140*index, 0);
				StartCoroutine(SetIcon(go.gameObject, go.gameObject.name.Substring(5)));
				index++;
			}
			else
			{
				go.gameObject.SetActive(false);
			}
		}
		
		foreach (Transform go in uIGrid)
		{
			if (go.Find("SlicedSprite (ListItem)").GetComponent<UISlicedSprite>().spriteName == "ListItemWideSelected")
			{
				go.gameObject.SetActive(true);
				go.transform.localPosition = new Vector3(0, -140*index, 0);
				StartCoroutine(SetIcon(go.gameObject, go.gameObject.name.Substring(5)));
				index++;
			}
		}
		
		scrollBar.scrollValue = 0;
	}
}
