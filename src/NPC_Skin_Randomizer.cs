using UnityEngine;

/// <summary>
/// Gives each bystander one random hairstyle and one random cloth material.
/// </summary>
public class NPC_Skin_Randomizer : MonoBehaviour
{
   public SkinnedMeshRenderer theSMR;
   public GameObject[] hairStyles;
   public Material[] allClothSkins;
    // Start is called before the first frame update
    void Start()
    {
        RandomizeMe();
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true every frame while L is held, so the look rerolls each frame.
        if(Input.GetKey(KeyCode.L)){
            RandomizeMe();
        }
    }

    void RandomizeMe(){
        if(hairStyles.Length>0){
            foreach(GameObject go in hairStyles){
                go.SetActive(false);
            }
            // The integer Random.Range excludes its max, so every index is reachable.
            hairStyles[Random.Range(0,hairStyles.Length)].SetActive(true);
            
        }
        // allClothSkins must not be empty, although an empty hairStyles is skipped.
        theSMR.material=allClothSkins[Random.Range(0,allClothSkins.Length)];
    }

}
