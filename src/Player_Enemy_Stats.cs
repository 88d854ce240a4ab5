using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Enemy_Stats : MonoBehaviour {

	public List<Enemy_AI> allEnemies;
	public List<Enemy_AI> allCivilians;
	public List<Drone_Script> unDestroyedDrones; 

	[Tooltip("When set to ON , enemies will only become alert , if they witness a murder")]
	public bool proceduralEnemyAlerting = false;

	Player_UI thePUI;

	//Returns the List - of enemies found in a certain distance from point
	public List<Enemy_AI> FindEnemiesNearPoint(Vector3 point , float dist){
		List<Enemy_AI> closeEnemies = new List<Enemy_AI>();
		//First extract all those which are close enough
		foreach (Enemy_AI theE in allEnemies) {
			if(Vector3.Distance(theE.transform.position , point) < dist){
				if(!proceduralEnemyAlerting){
					closeEnemies.Add(theE);
				}
				else{
					//Also check if enemy can see the body !
					if(theE.transform.InverseTransformPoint(point).z > 0){
						//Also check if the body is at the same height as the Agent !
						if(Mathf.Abs(theE.transform.position.y - point.y) < 0.5f){
							closeEnemies.Add(theE);
						}
					}
				}
			}
		}
		return closeEnemies;
	}

	public List<Enemy_AI> FindCiviliansNearPoint(Vector3 point , float dist){
		List<Enemy_AI> allCivs = new List<Enemy_AI>();
		//First extract all those which are close enough
		foreach (Enemy_AI theE in allCivilians) {
			if(Vector3.Distance(theE.transform.position , point) < dist){
				allCivs.Add(theE);
			}
		}
		return allCivs;
	}

	void Start(){
		thePUI = GetComponent<Player_UI>();
		if(GetComponent<Player_UI>().inZombieMode)
			allowGameOverOnZeroEnemies = false;
	}

	void Update(){
		AutomaticTags();
	}
	public int aliveEnemies;
	public int aliveDrones;
	bool madeBikersBoss = false;
	bool calculatedEnemies;
	Coroutine completionRoutine;
	/// <summary>
	/// Recounted from scratch every frame; lastAlive ends as the last living enemy in list order.
	/// </summary>
	void AutomaticTags(){
		aliveEnemies = 0;
		aliveDrones = 0;
		lastAlive = null;
		//Calculate no. of enemies alive
		foreach (Enemy_AI enemy in allEnemies) {
			if(!enemy.isDead){
				aliveEnemies++;
				lastAlive = enemy.gameObject;
			}
		}
		//Calculate no. of drones
		foreach (Drone_Script d in unDestroyedDrones) {
			// Choppers do not block completion.
			if(!d.isDestroyed && d.actions != Drone_Script.typeOfActions.chopper){
				aliveDrones++;
			}
		}
		//Now tag the last one as boss depending on weapons it has
		if(aliveEnemies == 2 && lastAlive.GetComponent<Enemy_AI>().enemyMood == Enemy_AI.mood.biking && !madeBikersBoss){
			Debug.Log("Since last 2 were bikers , we are making both bosses");
			foreach (Enemy_AI enemy in allEnemies) {
				if(!enemy.isDead){
					enemy.MakeMeBoss();
				}
			}
			madeBikersBoss = true;
		}
		// MakeMeBoss is called every frame while one enemy remains.
		if(aliveEnemies == 1){
			lastAlive.GetComponent<Enemy_AI>().MakeMeBoss();
		}
		//Game Won and No enemies !
		else if(aliveEnemies == 0 && aliveDrones == 0 && allowGameOverOnZeroEnemies && !calledOnce && !thePUI.missionCompleted){
			Debug.Log("Mission Completed coz , no more enemies!");
			completionRoutine = StartCoroutine(CompleteMissionAfter(4.8f));
			calledOnce = true;
		}

	}
	public bool allowGameOverOnZeroEnemies = true;		//If set to false , it will never call MissionComplete
	bool calledOnce = false;
	public GameObject lastAlive;

	/// <summary>
	/// Rebuilds every list from the scene; innocent Enemy_AI go to civilians, and drones already
	/// destroyed are left out.
	/// </summary>
	public void FillLists(){
		allEnemies = new List<Enemy_AI>();
		allCivilians = new List<Enemy_AI>();
		unDestroyedDrones = new List<Drone_Script>();
		List<Enemy_AI> foundEnemies = new List<Enemy_AI>(GameObject.FindObjectsOfType<Enemy_AI>());

		foreach (Enemy_AI e in foundEnemies) {
			if(!e.isInnocent){
				allEnemies.Add(e);
			}
			else{
				allCivilians.Add(e);
			}
		}

		Debug.Log("Got all enemies : " + allEnemies.Count);

		//Now get all drones too !
		List<Drone_Script> foundDrones = new List<Drone_Script>(GameObject.FindObjectsOfType<Drone_Script>());

		foreach (Drone_Script d in foundDrones) {
			if(!d.isDestroyed){
				unDestroyedDrones.Add(d);
			}
		}
	}

	IEnumerator CompleteMissionAfter(float f){
		yield return new WaitForSeconds(f);
		thePUI.Mission_Complete();
		// Resetting calledOnce lets completion start again unless missionCompleted is set by then.
		calledOnce = false;
	}

	/// <summary>
	/// Stopping the routine leaves calledOnce true, so automatic completion will not start again.
	/// </summary>
	public void StopAutomaticMissionCompletion(){
		if(completionRoutine != null){
			StopCoroutine(completionRoutine);
			completionRoutine = null;
		}
	}

}
