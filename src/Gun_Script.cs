/*
 * Holds a gun's stats and applies timed buffs on top of upgrade values. On its first Update it
 * copies zoom, magazine, damage, reload time and stability from Upgradation_Current and sends them
 * to the reload, UI and scope components. A buff must be in purchasedAbilities before ApplyBuff
 * can make it active. ApplyBuff then rebuilds each stat from the base upgrade values.
 * AffectActiveBuffsOnTakingShot counts down the active buff once per shot, and RemoveBuff puts the
 * base values back when the count reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class Gun_Script : MonoBehaviour {

    
    [System.Serializable]
    public class Stats {
        public float muzzleVelocity;
        public int magazineSize;
        public int damage;
        public ParticleSystem[] fireParticles;
        public float stability;
        /// <summary>
        /// Subtracted from the total reload time to give the wait that is passed to
        /// Reloading_Script.
        /// </summary>
        public float reloadAnimationDuration = 4f;
        public float timeBetweenShots = .8f;
    }
    public Transform gunScopePoint;
    public Transform gunSpawnPoint;
    public AudioSource fireSound;
    public AudioSource reloadSound;
    public Transform thirdCamPoint;
    public Transform gunBody;

    public Upgradation_Current currentUpgradeInfo;
    
    public int buffedDamage;
    public float buffedStability;
    public float buffedReloadTime;
    public int buffedZoom;

    public Stats gunStats;
    public int minZoom;
    public int maxZoom;

    public Transform reloadPos;
    public Light fireLight;
    public Reloading_Script theRS;
    private Player_UI thePUI;
    private Player_Scope_Movement thePSM;

    /// <summary>
    /// Membership is checked by reference equality, both in DoesBuffAlreadyExists and in GetBuffUp.
    /// </summary>
    public List<BuffUps> purchasedAbilities;
    public BuffUps activeBuffUp;
    /// <summary>
    /// Stays false until the first Update has copied the upgrade values, so that copy happens only
    /// once.
    /// </summary>
    private bool gotStats;

    // Use this for initialization
    void Start () {
        currentUpgradeInfo = GetComponent<Upgradation_Current>();
        thePUI = theRS.GetComponent<Player_UI>();
        thePSM = theRS.GetComponent<Player_Scope_Movement>();
	}

    private void Update() {
        // This runs in Update rather than Start because Start must have already set
        // currentUpgradeInfo, thePUI and thePSM.
        if (!gotStats) {
            maxZoom = currentUpgradeInfo.currentZoom;
            gunStats.magazineSize = currentUpgradeInfo.currentMagazineSize;
            gunStats.damage = currentUpgradeInfo.currentDamage;
            // For example, an upgrade reload time of 6 with the default animation of 4 gives a
            // wait of 2.
            theRS.ChangeReloadWaitTime(currentUpgradeInfo.currentReloadTime - gunStats.reloadAnimationDuration);
            thePUI.bulletsRemaining = gunStats.magazineSize;
            gunStats.stability = currentUpgradeInfo.currentStability;
            thePSM.UpdateStability(gunStats.stability);
            gotStats = true;
        }
    }

    /// <summary>
    /// If the same buff object is already in the list, nothing happens and its duration is left as
    /// it was.
    /// </summary>
    public void Add_Buff_With_SpecificDuration_To_PurchasedBuffs(BuffUps buffName, int duration) {
        if (!DoesBuffAlreadyExists(buffName)) {
            buffName.duration = duration;
            this.purchasedAbilities.Add(buffName);
        }
    }

    /// <summary>
    /// Every buffed stat is reset to the upgrade values no matter which buff is passed.
    /// activeBuffUp is cleared even if buffName was not the active buff. Magazine size is left
    /// alone.
    /// </summary>
    public void RemoveBuff(BuffUps buffName) {
        maxZoom = currentUpgradeInfo.currentZoom;
        gunStats.damage = currentUpgradeInfo.currentDamage;
        gunStats.stability = currentUpgradeInfo.currentStability;
        thePSM.UpdateStability(gunStats.stability);
        theRS.ChangeReloadWaitTime(currentUpgradeInfo.currentReloadTime - gunStats.reloadAnimationDuration);
        purchasedAbilities.Remove(buffName);

        this.activeBuffUp = null;

        Debug.Log("Removing Buff : " + buffName.name);
    }

    /// <summary>
    /// Any matching entry, counted by reference, means the buff is present.
    /// </summary>
    private bool DoesBuffAlreadyExists(BuffUps buffUp) {
        int count = 0;
        foreach (BuffUps b in this.purchasedAbilities) {
            if (b == buffUp) {
                count++;
            }
        }
        if (count > 0) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the list entry that is the same object as the argument, or null after logging an
    /// error.
    /// </summary>
    private BuffUps GetBuffUp(BuffUps buffUp) {
        foreach (BuffUps b in this.purchasedAbilities) {
            if (b == buffUp) {
                return b;
            }
        }

        Debug.LogError("Buff Does not exist in active abilities : " + buffUp.name);
        return null;
    }

    public void AffectActiveBuffsOnTakingShot() {
        if (this.activeBuffUp != null) {
            // The buff is removed only when the count lands exactly on zero. A buff whose duration
            // starts at zero or below goes negative and stays active.
            activeBuffUp.duration--;
            if (activeBuffUp.duration == 0) {
                this.RemoveBuff(activeBuffUp);
            }
        }
    }

    public void ApplyBuff(BuffUps buffName) {
        if (DoesBuffAlreadyExists(buffName)) {
            // Each increment is a percentage of the base value, truncated to an int. For example,
            // zoom 10 with an increment of 25 gives 10 + (int)2.5 = 12. The result is capped at
            // 20.
            this.buffedZoom = currentUpgradeInfo.currentZoom + (int)((buffName.maxZoomIncreament / 100f) * currentUpgradeInfo.currentZoom);
            if (buffedZoom > 20) {
                buffedZoom = 20;
            }
            maxZoom = buffedZoom;
            // Damage uses the same rule: 40 damage with a 15 increment gives 40 + (int)6 = 46.
            this.buffedDamage = currentUpgradeInfo.currentDamage + (int)((buffName.damageIncreament / 100f) * currentUpgradeInfo.currentDamage);
            gunStats.damage = buffedDamage;
            // Stability stays a float, so 2.0 with a 10 increment gives 2.2.
            this.buffedStability = currentUpgradeInfo.currentStability + ((float)buffName.stabilityIncreament / 100) * currentUpgradeInfo.currentStability;
            gunStats.stability = buffedStability;
            thePSM.UpdateStability(gunStats.stability);
            // For example, a reload time of 6 with a 25 decrement gives 4.5, so the wait passed on
            // is 4.5 - 4 = 0.5.
            this.buffedReloadTime = currentUpgradeInfo.currentReloadTime - ((float)buffName.reloadTimeDecreament / 100) * currentUpgradeInfo.currentReloadTime;
            theRS.ChangeReloadWaitTime(buffedReloadTime - gunStats.reloadAnimationDuration);
            // The previous active buff is replaced without restoring anything. Buffs do not stack,
            // because every stat is computed from the base upgrade values.
            this.activeBuffUp = buffName;
        } else {
            Debug.LogError("You can't set a non purchased buff as active !");
        }
    }
}
