/*
 * Flashes lightning with thunder on a timer and can turn a skybox material. The timer counts down
 * from 4, is clamped to exactly 0, and at 0 fires Lightning, which sets a new wait of 10 to 15
 * seconds. While noThunder is set, the timer sits at 0 until LightingExit restarts it.
 */
using UnityEngine;

public class Rain_System : MonoBehaviour {

	public Animator lightingAnime;
	public AudioSource thunder;
	private bool thunderShown;
	private float timer;


	public Material nightSky;
	public bool rotateSky;

	private float rot;

	public bool noThunder;


	void Start () {
		timer = 4;
	}
	
	// Update is called once per frame
	void Update () {

		if (timer == 0) {
			if (!noThunder){
				Lightning ();
			}
		} else if (timer > 0) {
			timer -= Time.deltaTime;
		} else if (timer <= 0) {
			timer = 0;
		}

		if (rotateSky) {
			rot += Time.deltaTime * 3;
			nightSky.SetFloat ("_Rotation",rot); 
		}
	}




	public void Lightning ()
	{
		lightingAnime.Play ("Lighting");
		thunder.Play ();
		timer = Random.Range (10f, 15f);
	}


	public void LightningSlowed()
	{
		lightingAnime.Play ("Lighting_Stay");
		noThunder = true;
		lightingAnime.speed = Game_Time_Manager._instance.fakeTimeScale;
		thunder.Play ();
	}

	public void LightingExit()
	{
		lightingAnime.Play ("Lighting_Exit");
		// The slowed flash is over, so the lightning plays at normal speed again.
		lightingAnime.speed = 1f;
		thunder.Play ();
		timer = Random.Range (10f, 15f);
		noThunder = false;
	}
}
