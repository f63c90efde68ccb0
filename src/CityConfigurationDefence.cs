/*
 * Holds Inspector-set values for a city's wall skin, defence levels, ammo, archers, and for
 * pre-spawned, invasion and three army soldier groups; it runs no logic itself, because Start is
 * empty.
 */
using UnityEngine;

public class CityConfigurationDefence : MonoBehaviour
{
    public int wallSkinIndex;
    [Header("LEVEL GENERAL CONFIG")]
    public int wallsLvl = 1;
    public int towerLvl = 1;
    public int catapultLvl = 1;
    public int archersLvl = 1;
    public TowerAmmoType[] towerAmmo;
    public CatapultAmmoType[] catapultAmmo;
    public bool areArchersSecondLevel;
    public int archersAmount;
    [Header("SOLDIERS PRE SPAWNED")]
    public bool[] arePreSoldiersSecondLevel;
    public int[] preSoldiersPerCohort;
    public UnitType[] preSoldiersPreSpawn;

    [Header("-------------------INVASION-------------------")]
    [Header("INVASION CONFIG")] 
    public int towerAmmoBigLvl = 1;
    public int towerAmmoSmallLvl = 1;
    public int catapultAmmoBigLvl = 1;
    public int catapultAmmoSmallLvl = 1;
    public int allSoldiersStrengthIndex = 1;
    public int soldiersPerCohort = 1;
    public float soldiersSpawnTime = 1.0f;
    
    [Header("SOLDIERS SPAWN")] 
    public bool areSoldiersSecondLevel;

    /// <summary>
    /// A Header label attaches to the field it precedes, so this array appears under SOLDIERS SPAWN
    /// rather than under ARMY 0; likewise, the _1 and _2 flag arrays appear under the previous
    /// army.
    /// </summary>
    public bool[] areArmySoldiersSecondLevel_0;
    [Header("-------------------DEFENCE-------------------")]
    [Header("ARMY 0 (INVASION / DEFENCE)")]
    public int armySoldiersStrengthIndex_0 = 1;
    public int[] armySoldiersPerCohort_0;
    public UnitType[] armySoldiers_0;

    public bool[] areArmySoldiersSecondLevel_1;
    [Header("ARMY 1 (INVASION / DEFENCE)")]
    public int armySoldiersStrengthIndex_1 = 1;
    public int[] armySoldiersPerCohort_1;
    public UnitType[] armySoldiers_1;

    public bool[] areArmySoldiersSecondLevel_2;
    [Header("ARMY 2 (INVASION / DEFENCE)")]
    public int armySoldiersStrengthIndex_2 = 1;
    public int[] armySoldiersPerCohort_2;
    public UnitType[] armySoldiers_2;

    void Start()
    {
        
    }
}
