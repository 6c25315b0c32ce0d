/*
 * Builds and switches leaderboard lists. On the first successful enable it sends the stored friend
 * ids to a scoreboard service and fills six grids from the JSON reply: all users and friends, each
 * for all time, week and month. SetList creates one row per entry and starts SetIcon to load each
 * row's profile picture asynchronously. ShowList combines two selections, the period in listType
 * and friends-versus-all in fbShow, so that exactly one grid is visible. Row clicks come back
 * through Click as names beginning with item_, which open either the player's own stats or a
 * friend's stats panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BinaryAnalysis.UnidecodeSharp;
using SimpleJSON;

public class ScoreboardList : MonoBehaviour
{
	/// <summary>
	/// True shows the friends grids and false shows the all-users grids. ShowList reads it together
	/// with listType.
	/// </summary>
	private bool fbShow = true;
	public Transform uIGridAllTime;
	public Transform uIGridWeek;
	public Transform uIGridMonth;
	public Transform uIGridAllTimeFB;
	public Transform uIGridWeekFB;
	public Transform uIGridMonthFB;
	public GameObject item;
	public UIScrollBar scrollBar;
	public GameObject results;
	public GameObject invite;
	public GameObject myStats;
	public GameObject friendStats;
	public GameObject allTime;
	public GameObject week;
	public GameObject month;
	public GameObject showFriends;
	public GameObject showAll;
	/// <summary>
	/// Holds alltime, week or month. Each period method sets it before calling ShowList.
	/// </summary>
	private string listType = "alltime";
	/// <summary>
	/// Set only after a successful scoreboard response, so a failed request is sent again on the
	/// next enable.
	/// </summary>
	private bool inited;

	private void OnEnable()
	{
		// Every enable resets the view to friends and the weekly period, even when the lists are
		// already loaded.
		ShowFriends();
		Week();
		if (!inited)
		{
			StartCoroutine(GetResults());
		}
	}

	private IEnumerator GetResults()
	{
		// Expects a JSON array whose first element holds fql_result_set, a list of objects with a
		// uid. An empty preference skips parsing, and an empty array is sent.
		string friends = PlayerPrefs.GetString("friendsList");
		JSONArray idList = new JSONArray();
		if (friends != string.Empty)
		{
			JSONNode list = JSONNode.Parse(friends);
			JSONNode first = list[0]["fql_result_set"];
			if (first != null)
			{
				// For example, a result set with two rows fills idList indexes 0 and 1 with their
				// uid values.
				for (int i = 0; i < first.Count; i++)
				{
					idList[i] = first[i]["uid"];
				}
			}
		}
		// The JSON text of the id array is ASCII-encoded, then Base64-encoded, and is URL-escaped
		// below because Base64 output can contain +, / and =.
		string uidList = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(idList.ToString()));
		if (Application.isEditor)
		{
			// In the editor a fixed, already encoded list is sent instead of the one built above.
			uidList = "WyIxMDAwMDA1NDI1OTI3MDIiLCAiMTAwMDA1NTc1MTg0MTMzIiwgIjYwNjM2OTA4NiIsICIxMTEwMDA2ODc3IiwgIjc5MjEwOTM1MyJd";
		}
		WWW www = new WWW("https://api.example/rc_app/api/?type=scoreboard&token=" + GameStats.session + "&list=" + WWW.EscapeURL(uidList));
		yield return www;
		// A transport error, or a body reading error:results, leaves inited false. Nothing is
		// shown, and the request repeats on the next enable.
		if (www.error == null && www.text.Trim() != "error:results")
		{
			JSONNode resList = JSONNode.Parse(www.text.Trim());
			SetList(resList["all_alltime"], "all_alltime");
			SetList(resList["all_week"], "all_week");
			SetList(resList["all_month"], "all_month");
			SetList(resList["friends_alltime"], "friends_alltime");
			SetList(resList["friends_week"], "friends_week");
			SetList(resList["friends_month"], "friends_month");
			inited = true;
		}
	}

	/// <summary>
	/// Appends rows to the grid chosen by type without clearing it first. A null node, such as a
	/// key missing from the reply, adds nothing.
	/// </summary>
	private void SetList(JSONNode resList, string type)
	{
		if (resList != null)
		{
			GameObject entry;
			int index;
			for (index = 0; index < resList.Count; index++)
			{
				string id = resList[index]["id"];
				string userName = Unidecoder.Unidecode(resList[index]["username"]);
				string score = resList[index]["score"];
				string me = resList[index]["me"];
				entry = ObjectCreator.Create(this.item);
				string itemType = string.Empty;
				// The period comes from a substring of type, so friends_week gives week. For the
				// six types used, only one check matches.
				if (type.Contains("alltime"))
				{
					itemType = "alltime";
				}
				if (type.Contains("week"))
				{
					itemType = "week";
				}
				if (type.Contains("month"))
				{
					itemType = "month";
				}
				entry.SendMessage("SetType", itemType);
				UILabel numberLabel = entry.transform.Find("Number").GetComponent<UILabel>();
				// The rank is the 1-based position in the server's order, so index 0 shows 1.
				numberLabel.text = string.Empty + (index + 1);
				// The current player's row is named item_0 whatever its id, and Click uses that
				// name to open the player's own stats instead of friend stats.
				if (me == "1")
				{
					entry.name = "item_0";
					entry.SendMessage("ShowCelebrateButton");
				}
				else
				{
					entry.name = "item_" + id;
				}
				// The name has already been transliterated to ASCII. Only the first two
				// space-separated words are shown: "Ann Marie Lee" gives Name Ann and LastName
				// Marie.
				string[] nameParts = userName.Split(new char[] { ' ' });
				entry.transform.Find("Name").GetComponent<UILabel>().text = nameParts[0];
				entry.transform.Find("LastName").GetComponent<UILabel>().text = nameParts.Length > 1 ? nameParts[1] : string.Empty;
				entry.transform.Find("Score").GetComponent<UILabel>().text = score + "m";
				// Clicks on the row are sent to this object and arrive in Click as the row's name.
				entry.GetComponent<OnClickAdapter>().receiver = gameObject;
				if (type == "all_alltime")
				{
					entry.transform.parent = uIGridAllTime;
				}
				else if (type == "all_month")
				{
					entry.transform.parent = uIGridMonth;
				}
				else if (type == "all_week")
				{
					entry.transform.parent = uIGridWeek;
				}
				else if (type == "friends_alltime")
				{
					entry.transform.parent = uIGridAllTimeFB;
				}
				else if (type == "friends_month")
				{
					entry.transform.parent = uIGridMonthFB;
				}
				else
				{
					entry.transform.parent = uIGridWeekFB;
				}
				// Rows stack downward 122 units apart, so the row at index 2 sits at y = -244.
				entry.transform.localPosition = new Vector3(0, -122 * index, 0);
				entry.transform.localScale = new Vector3(1, 1, 1);
				StartCoroutine(SetIcon(entry, id));
			}
		}
	}

	/// <summary>
	/// Requests a 32x32 Facebook profile picture for the id. On error the row keeps its current
	/// texture.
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

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Click("ButtonBack");
		}
	}

	private void Click(string btn)
	{
		switch (btn)
		{
			case "ButtonBack":
				AllTime();
				NGUITools.SetActive(results, true);
				NGUITools.SetActive(gameObject, false);
				break;
			case "ButtonInvite":
				NGUITools.SetActive(invite, true);
				NGUITools.SetActive(gameObject, false);
				break;
			case "ButtonAllTime":
				AllTime();
				break;
			case "ButtonWeek":
				Week();
				break;
			case "ButtonMonth":
				Month();
				break;
			case "ButtonAllUsers":
				ShowAllUsers();
				break;
			case "ButtonFbFriends":
				ShowFriends();
				break;
		}
		// Row names are item_ followed by the id, so everything after the first five characters is
		// the id.
		if (btn.Substring(0, 5) == "item_")
		{
			string id = btn.Substring(5);
			// An id of 0 marks the player's own row (see SetList). Any other id is stored in
			// GameStats.friends_id before the friend stats panel opens.
			if (id == "0")
			{
				GameStats.menuParent = gameObject;
				NGUITools.SetActive(myStats, true);
				NGUITools.SetActive(gameObject, false);
			}
			else
			{
				GameStats.friends_id = id;
				GameStats.menuParent = gameObject;
				NGUITools.SetActive(friendStats, true);
				NGUITools.SetActive(gameObject, false);
			}
		}
	}

	/// <summary>
	/// Highlights the all-time tab with the lighter label color and dims the other two tabs. Week
	/// and Month do the same for their own tab, and each then calls ShowList.
	/// </summary>
	private void AllTime()
	{
		allTime.transform.Find("Selected").gameObject.SetActive(true);
		allTime.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.97f, 0.88f, 0.637f);
		allTime.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.97f, 0.88f, 0.637f);
		week.transform.Find("Selected").gameObject.SetActive(false);
		week.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		week.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		month.transform.Find("Selected").gameObject.SetActive(false);
		month.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		month.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		listType = "alltime";
		ShowList();
	}

	private void Week()
	{
		allTime.transform.Find("Selected").gameObject.SetActive(false);
		allTime.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		allTime.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		week.transform.Find("Selected").gameObject.SetActive(true);
		week.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.97f, 0.88f, 0.637f);
		week.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.97f, 0.88f, 0.637f);
		month.transform.Find("Selected").gameObject.SetActive(false);
		month.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		month.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		listType = "week";
		ShowList();
	}

	private void Month()
	{
		allTime.transform.Find("Selected").gameObject.SetActive(false);
		allTime.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		allTime.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		week.transform.Find("Selected").gameObject.SetActive(false);
		week.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		week.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.87f, 0.707f, 0.488f);
		month.transform.Find("Selected").gameObject.SetActive(true);
		month.transform.Find("Label1").GetComponent<UILabel>().color = new Color(0.97f, 0.88f, 0.637f);
		month.transform.Find("Label2").GetComponent<UILabel>().color = new Color(0.97f, 0.88f, 0.637f);
		listType = "month";
		ShowList();
	}

	/// <summary>
	/// Disables the chosen filter's button so it can't be pressed again and re-enables the other
	/// one. ShowFriends mirrors this for the friends filter.
	/// </summary>
	private void ShowAllUsers()
	{
		showAll.GetComponent<UIButton>().isEnabled = false;
		showAll.transform.Find("Label").GetComponent<UILabel>().color = new Color(1, 1, 1);
		showAll.transform.Find("Selected").gameObject.SetActive(true);
		showFriends.GetComponent<UIButton>().isEnabled = true;
		showFriends.transform.Find("Label").GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
		showFriends.transform.Find("Selected").gameObject.SetActive(false);
		fbShow = false;
		ShowList();
	}

	private void ShowFriends()
	{
		showFriends.GetComponent<UIButton>().isEnabled = false;
		showFriends.transform.Find("Label").GetComponent<UILabel>().color = new Color(1, 1, 1);
		showFriends.transform.Find("Selected").gameObject.SetActive(true);
		showAll.GetComponent<UIButton>().isEnabled = true;
		showAll.transform.Find("Label").GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
		showAll.transform.Find("Selected").gameObject.SetActive(false);
		fbShow = true;
		ShowList();
	}

	/// <summary>
	/// Hides all six grids first, then shows only the one matching listType and fbShow, and resets
	/// scrollValue to 0 for the new list.
	/// </summary>
	private void ShowList()
	{
		uIGridAllTime.gameObject.SetActive(false);
		uIGridWeek.gameObject.SetActive(false);
		uIGridMonth.gameObject.SetActive(false);
		uIGridAllTimeFB.gameObject.SetActive(false);
		uIGridWeekFB.gameObject.SetActive(false);
		uIGridMonthFB.gameObject.SetActive(false);
		if (listType == "alltime")
		{
			if (fbShow)
			{
				uIGridAllTimeFB.gameObject.SetActive(true);
			}
			else
			{
				uIGridAllTime.gameObject.SetActive(true);
			}
		}
		else if (listType == "week")
		{
			if (fbShow)
			{
				uIGridWeekFB.gameObject.SetActive(true);
			}
			else
			{
				uIGridWeek.gameObject.SetActive(true);
			}
		}
		else if (listType == "month")
		{
			if (fbShow)
			{
				uIGridMonthFB.gameObject.SetActive(true);
			}
			else
			{
				uIGridMonth.gameObject.SetActive(true);
			}
		}
		scrollBar.scrollValue = 0;
	}
}
