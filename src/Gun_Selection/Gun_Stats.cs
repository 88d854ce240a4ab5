/*
 * Holds one weapon's stats and camera anchor points, and tracks whether the player owns it through
 * an integer PlayerPrefs flag. Start caches the Animator, reads the ownership flag and finds the
 * first MeshFilter transform under each of the four LR objects. Update then turns each of those
 * transforms to face the camera every frame. Assemble and disassemble play Animator states, and
 * purchase or unpurchase writes 1 or 0 under the stored key.
 */
using System;
using UnityEngine;

namespace Gun_Selection
{
    public class Gun_Stats : MonoBehaviour
    {
        public string weaponName;
        public float muzzleVelocity;
        public float damage;
        public float stability;
        public float reloadTime;

        private Animator gunAssembly;

        public Transform scopeCamPoint;
        public Transform gripCamPoint;
        public Transform muzzleCamPoint;
        public Transform magCamPoint;
        public Transform bodyCamPoint;
        public Vector3 viewingAngleDefaults;
        public float maxZoom;

        public int grade = 1;


        public GameObject scopeLR;
        public GameObject gripLR;
        public GameObject magLR;
        public GameObject muzzleLR;
        private Transform scopeQuad;
        private Transform gripQuad;
        private Transform magQuad;
        private Transform muzzleQuad;




        public Camera theCamera;

        public bool purchased;

        [Tooltip("Name of player pref used to store if the gun has been purchased or not! Leave null for default gun")]
        public string purchasePP;

        public int prize;
        public Currency.currencyType prizeType;

        private void Start()
        {
            gunAssembly = GetComponent<Animator>();

            // An empty key marks a gun that is owned by default, so no stored flag is read.
            if (purchasePP != string.Empty)
            {
                // A key that was never set reads as 0, so the gun starts unowned until
                // PurchaseWeapon stores 1.
                if (PlayerPrefs.GetInt(purchasePP) == 0)
                {
                    purchased = false;
                }
                else
                {
                    purchased = true;
                }
            }
            else
            {
                purchased = true;
            }

            // Each LR object needs a MeshFilter on itself or a child, or these lines throw; Update
            // turns the cached transforms.
            scopeQuad = scopeLR.GetComponentInChildren<MeshFilter>().transform;
            gripQuad = gripLR.GetComponentInChildren<MeshFilter>().transform;
            magQuad = magLR.GetComponentInChildren<MeshFilter>().transform;
            muzzleQuad = muzzleLR.GetComponentInChildren<MeshFilter>().transform;
        }

        private void Update()
        {
            if (scopeQuad)
            {
                // The direction runs from the camera to the quad, so LookRotation points the
                // quad's forward axis away from the camera, keeping a Unity quad's front face
                // toward the viewer.
                var dirr = Vector3.Normalize(scopeQuad.position - theCamera.transform.position);
                var rot = Quaternion.LookRotation(dirr);

                scopeQuad.rotation = rot;
                // Resetting localPosition each frame pins the quad to its parent's origin, so only
                // its rotation follows the camera.
                scopeQuad.localPosition = Vector3.zero;
            }

            if (gripQuad)
            {
                var dirr = Vector3.Normalize(gripQuad.position - theCamera.transform.position);
                var rot = Quaternion.LookRotation(dirr);

                gripQuad.rotation = rot;
                gripQuad.localPosition = Vector3.zero;
            }
             
            if(magQuad)
            {
                var dirr = Vector3.Normalize(magQuad.position - theCamera.transform.position);
                var rot = Quaternion.LookRotation(dirr);

                magQuad.rotation = rot;
                magQuad.localPosition = Vector3.zero;
            }
            
            if(muzzleQuad)
            {
                var dirr = Vector3.Normalize(muzzleQuad.position - theCamera.transform.position);
                var rot = Quaternion.LookRotation(dirr);

                muzzleQuad.rotation = rot;
                muzzleQuad.localPosition = Vector3.zero;
            }
        }

        public void DisassembleGun()
        {
            // This can be called before Start has run, so the Animator is fetched here if it is
            // not cached yet.
            if (gunAssembly == null)
            {
                gunAssembly = GetComponent<Animator>();
            }
            // The name must match the Animator state's name exactly, including its capitalisation.
            gunAssembly.Play("DisAssemble");
        }

        public void AssembleGun()
        {
            if (gunAssembly == null)
            {
                gunAssembly = GetComponent<Animator>();
            }
            gunAssembly.Play("Assemble");
        }

	public Camera_Shake theCS;

        public void PurchaseWeapon()
        {
            // Guns with an empty key stay owned by default, so nothing is stored for them.
            if (purchasePP != string.Empty)
            {
                PlayerPrefs.SetInt(purchasePP, 1);
                purchased = true;
            }
        }

        public void UnPurchaseGun()
        {
            // Unlike PurchaseWeapon, this writes the flag without checking for an empty key.
            PlayerPrefs.SetInt(purchasePP, 0);
            purchased = false;
        }
    }
}
