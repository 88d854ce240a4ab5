/*
 * Keeps an enemy's visible state: a marker that follows it, a hidden mode that turns off its
 * renderer and collider, and a blood pool that spreads under it. TagEnemy always clears the old
 * marker through RemoveTag before spawning a new one, so lastTag points at the current marker.
 * CreateBloodPool stores the projector it spawns in bloodP, and Update then grows that projector a
 * little each frame.
 */
using UnityEngine;

public class Enemy_Script : MonoBehaviour {

    [Tooltip("Needed for bullet blur")]
    public GameObject[] enemyMat;
    public Animator playerAnime;
    public bool isDead;
    public GameObject attachableBody;
    public GameObject taggedSkull;
    private GameObject lastTag;
    public Transform head;
    public Transform completeBody;
    public SkinnedMeshRenderer theSMR;
    public bool isInvisible;
    public GameObject bloodPoolProjector;
    private Projector bloodP;
    /// <summary>
    /// Spawns a marker that follows this enemy, in place of any earlier one, so RemoveTag
    /// reaches the only marker.
    /// </summary>
    public void TagEnemy(Transform target) {
        // Clearing first means lastTag only ever refers to the newest marker.
        RemoveTag();
        lastTag = Instantiate(taggedSkull, this.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
        lastTag.GetComponent<Look_At_Exact>().target = target;
        lastTag.GetComponent<Look_At_Exact>().thePUI = target.GetComponent<Player_UI>();
        // Parenting makes the marker move with the enemy, and the local offset then holds it one
        // unit above the root.
        lastTag.transform.parent = this.transform;
        lastTag.transform.localPosition = new Vector3(0, 1, 0);
    }

    public void RemoveTag() {
        if (lastTag != null) {
            Destroy(lastTag);
        }
    }

    public void MakeMeInvisible(bool flag) {
        if (flag) {
            Debug.Log("Made Invisible !");
        } else {
            Debug.Log("Removed Invisiblity !");
        }
        // A disabled collider is skipped by Unity physics and raycasts, so a hidden enemy cannot
        // be hit while its mesh is off.
        GetComponent<Collider>().enabled = !flag;
        isInvisible = flag;
        theSMR.enabled = !flag;
    }

    public void MakeMeInvisibleFrozen(bool flag) {
        if (flag) {
            Debug.Log("Made Invisible !");
        } else {
            Debug.Log("Removed Invisiblity !");
        }
        GetComponent<Collider>().enabled = !flag;
        // Unlike MakeMeInvisible, this also sets isFrozen, so it needs an Enemy_AI component on
        // the same object.
        GetComponent<Enemy_AI>().isFrozen = flag;
        isInvisible = flag;
        theSMR.enabled = !flag;
    }

    public void CreateBloodPool(bool front) {
        if (bloodPoolProjector != null) {
            // Each call overwrites bloodP, so only the newest pool keeps growing in Update.
            bloodP = Instantiate(bloodPoolProjector, attachableBody.transform.position, Quaternion.identity).GetComponent<Projector>();
            bloodP.transform.parent = attachableBody.transform;
            // A front pool sits 0.2 units ahead of attachableBody on its local z axis, turned 180
            // degrees about y. Otherwise it sits 0.2 units behind and is not rotated.
            if (front) {
                bloodP.transform.localPosition = new Vector3(0, 0, 0.2f);
                bloodP.transform.localEulerAngles = new Vector3(0, -180, 0);
            } else {
                bloodP.transform.localPosition = new Vector3(0, 0, -0.2f);
                bloodP.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
    }

    private void Update() {
        if (bloodP != null) {
            // The size grows by 0.1 units per second until it passes 0.6. For example, a pool
            // starting at 0.2 takes about 4 seconds, and the last frame can push it slightly past
            // 0.6.
            if (bloodP.orthographicSize < 0.6f) {
                bloodP.orthographicSize += Time.deltaTime * 0.1f;
            }
        }
    }
}
