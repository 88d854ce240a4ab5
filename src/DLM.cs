/*
 * Keeps a seven-day login reward streak in PlayerPrefs. The last-played time is stored as a string
 * under PPNameDT, the streak day under "rewardCounter", and per-day claim flags under
 * "claimStatus0" to "claimStatus6". Start compares the current time with the stored one. A gap
 * under 24 hours keeps the day, 24 to 48 hours advances it, and 48 hours or more resets it to day
 * 0. It then colours the day panels and sets up the claim buttons. The seven-day loops index
 * claimButtons directly, so that list needs at least seven entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
public class DLM : MonoBehaviour
{
	public string PPNameDT = "ppnameDT";
	public DateTime lastDTPlayed;
	public DateTime currentDT;
	/// <summary>
	/// Zero-based day of the streak, from 0 to 6.
	/// </summary>
	public int rewardCounter;
	public List<int> rewardCoins;
	public List<int> rewardDiamonds;
	public List<GameObject> panels;
	public Color unlocked;
	public Color current;
	public Color locked;
	public GameObject claimButton;
	public GameObject dailyPanel;
	public List<int>claimedStatus;
	public List<GameObject>claimButtons;
	public Sprite claimed;
	public Sprite claim;


	void Start()
	{
		string s = PlayerPrefs.GetString (PPNameDT);
		if(string.IsNullOrEmpty(s))
		{
			lastDTPlayed = DateTime.Now;
			// The time is written with DateTime.ToString and read back with DateTime.Parse, both
			// in the current culture's format.
			PlayerPrefs.SetString (PPNameDT, lastDTPlayed.ToString());
			PlayerPrefs.SetInt ("rewardCounter", 0);
			rewardCounter = 0;
			claimedStatus = new List<int> ();
			for (int i = 0; i < 7; i++) 
			{
				PlayerPrefs.SetInt ("claimStatus" + i, 0);
				claimedStatus.Add (0);
				claimButtons [i].GetComponent<Image> ().sprite = claim;
				// Only today's button is left active.
				if(i != rewardCounter)
				{
					claimButtons [i].SetActive (false);
				}
			}
			dailyPanel.SetActive (true);
			SetPanels ();
			claimButton.SetActive (true);
			Debug.Log ("First time the game is started!");
		}


		else
		{
			lastDTPlayed = DateTime.Parse (s);
			rewardCounter = PlayerPrefs.GetInt ("rewardCounter");
			currentDT = DateTime.Now;
			TimeSpan ts = currentDT.Subtract (lastDTPlayed);

			// 86400 is one day in seconds. A 30-hour gap is 108000 seconds, which falls into the
			// next branch and advances the day.
			if(ts.TotalSeconds < 86400.0f)
			{
				Debug.Log ("difference : " + ts.TotalSeconds);
				Debug.Log ("No bonus!LastDT : " + lastDTPlayed + "currentDT:" + currentDT);
				dailyPanel.SetActive (true);
				SetClaimStatus ();
			}

			else if(ts.TotalSeconds >=86400.0f && ts.TotalSeconds < 172800.0f)
			{
				Debug.Log ("Giving bonus");
				Debug.Log ("differnece : " + ts.TotalSeconds);
				rewardCounter++;
				// After day 7 (index 6) the streak wraps back to day 1, and the week's claims
				// start over.
				if(rewardCounter > 6)
				{
					rewardCounter = 0;
					ResetDLM ();
				}
				// The stored time moves only when the day advances or resets. Launches within 24
				// hours therefore measure from the last advance, not the last launch.
				lastDTPlayed = currentDT;
				PlayerPrefs.SetString (PPNameDT, lastDTPlayed.ToString());
				PlayerPrefs.SetInt ("rewardCounter", rewardCounter);
				dailyPanel.SetActive (true);
				SetClaimStatus ();
			}


			else
			{
				// A gap of 48 hours or more breaks the streak.
				rewardCounter = 0;
				Debug.Log ("Reset the counter!");
				lastDTPlayed = currentDT;
				PlayerPrefs.SetString (PPNameDT, lastDTPlayed.ToString());
				PlayerPrefs.SetInt ("rewardCounter", rewardCounter);
				dailyPanel.SetActive (true);
				ResetDLM ();
			}
			SetPanels ();
		}
	}

	public void Close(GameObject target)
	{
		target.SetActive (false);
	}


	/// <summary>
	/// With rewardCounter 2, panels 0 and 1 get the unlocked colour, panel 2 gets the current
	/// colour, and the rest stay locked.
	/// </summary>
	public void SetPanels()
	{
		for(int i = 0; i < panels.Count;i++)
		{
			panels [i].GetComponent<Image> ().color = locked;

			if(i < rewardCounter)
			{
				panels [i].GetComponent<Image> ().color = unlocked;
			}

			if(i == rewardCounter)
			{
				panels [i].GetComponent<Image> ().color = current;
			}
		}
	}


	public void Claim()
	{
		claimButton.SetActive (false);
	}

	public void ResetDLM()
	{
		claimedStatus = new List<int> ();
		for (int i = 0; i < 7; i++) 
		{
			PlayerPrefs.SetInt ("claimStatus" + i, 0);
			claimedStatus.Add (0);
			claimButtons [i].GetComponent<Image> ().sprite = claim;
			claimButtons [i].GetComponent<Button> ().interactable = true;
			if(i != rewardCounter)
			{
				claimButtons [i].SetActive (false);
			}
		}
	
	}

	public void SetClaimStatus()
	{
		claimedStatus = new List<int> ();
		// Starts at the seven days and drops one for each claimed day and each future day. With
		// counter 2 and days 0 and 1 claimed, 7 − 2 − 4 = 1, so the panel stays open.
		int count = 7;
		for (int i = 0; i < 7; i++) 
		{
			claimedStatus.Add(PlayerPrefs.GetInt ("claimStatus" + i));
			claimButtons [i].GetComponent<Image> ().sprite = claim;
			if(claimedStatus[i] == 1)
			{
				claimButtons [i].GetComponent<Image> ().sprite = claimed;
				claimButtons [i].GetComponent<Button> ().interactable = false;
				count -= 1;
			}

			if(i > rewardCounter)
			{
				claimButtons [i].SetActive (false);
				count -= 1;
			}

		}
		if(count > 0)
		{
			dailyPanel.SetActive (true);
		}
		else
		{
			dailyPanel.SetActive (false);
		}

	}

	/// <summary>
	/// Pays the day's coins and diamonds into the wallet, stores day index as claimed (1) and greys
	/// out its button, so it pays once; the index must lie in 0 to 6.
	/// </summary>
	public void Claim(int index)
	{
		Player_Wallet._instance.ModifyGold (rewardCoins [index]);
		Player_Wallet._instance.AddDiamonds (rewardDiamonds [index]);
		PlayerPrefs.SetInt ("claimStatus" + index, 1);
		claimButtons [index].GetComponent<Image> ().sprite = claimed;
		claimButtons [index].GetComponent<Button> ().interactable = false;
	}
}
