/*
 * Builds the list of player skins from the achievements table and, through one live instance,
 * gives out the animation clip names of the currently selected skin. UpdateSkins (directly or via
 * LoadSkins) must run and currentSkinIndex must point into the list before any skin-based name is
 * read, because those static properties all go through getSkinData. HIT and PUSH come from
 * constants, so they work with no skin loaded. Air attack names are cached in a static list on
 * each skin update for GetRandomPlayerAttack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAnimFactory : MonoBehaviour
{
	/// <summary>
	/// Awake sets this to -1, so getSkinData cannot index the list until UpdateSkins or
	/// SetCurrentSkin assigns a real position.
	/// </summary>
	public int currentSkinIndex = -1;
	public List<SkinData> skinsList = new List<SkinData>();
	public EventDispatcher onSkinsUpdated = new EventDispatcher();
	public static PlayerAnimFactory Instance
	{
		get
		{
			return _instance;
		}
	}
	#region Player anim names
    private static List<string> _player_air_Attacks = new List<string>();
    private static string _prevAttack = string.Empty;
    /// <summary>
    /// Picks a random air attack and, if it matches the last one returned, steps to the next entry
    /// with wraparound: with four entries and the previous at index 3, a roll of 3 becomes 4 and
    /// wraps to 0. The list is empty until UpdateSkins has run.
    /// </summary>
    public static string GetRandomPlayerAttack()
    {
        int ii = Random.Range(0,_player_air_Attacks.Count);
        string nn = _player_air_Attacks[ii];
        if(_prevAttack == nn)
        {
            ii ++;
            if(ii >= _player_air_Attacks.Count)
                ii = 0;
        }
        _prevAttack = _player_air_Attacks[ii];
        return _prevAttack;
    }

	/// <summary>
	/// Player's anim names
	/// </summary>
	public static string GROUND_ATTACK_1
	{
		get{ return _instance.getSkinData.GROUND_ATTACK_1;}
	}
	public static string GROUND_ATTACK_2
	{
		get{ return _instance.getSkinData.GROUND_ATTACK_2;}
	}

	public static string GROUND_ATTACK_3
	{
		get{ return _instance.getSkinData.GROUND_ATTACK_3;}
	}

	public static string GROUND_ATTACK_4
	{
		get{ return _instance.getSkinData.GROUND_ATTACK_4;}
	}

	public static string AIR_ATTACK_1
	{
		get{ return _instance.getSkinData.AIR_ATTACK_1;}
	}

	public static string AIR_ATTACK_2
	{
		get{ return _instance.getSkinData.AIR_ATTACK_2;}
	}

	public static string AIR_ATTACK_3
	{
		get{ return _instance.getSkinData.AIR_ATTACK_3;}
	}

	public static string AIR_ATTACK_4
	{
		get{ return _instance.getSkinData.AIR_ATTACK_4;}
	}

	public static string ATTACK_COMBO
	{
		get{ return _instance.getSkinData.ATTACK_COMBO;}
	}

	public static string WALK
	{
		get{ return _instance.getSkinData.WALK;}
	}

	public static string FLY
	{
		get{ return _instance.getSkinData.FLY;}
	}

    public static string DASH
    {
        get{ return _instance.getSkinData.DASH;}
    }

    public static string JUMP
	{
		get{ return _instance.getSkinData.JUMP;}
	}
	
	public static string LAND
	{
		get{ return _instance.getSkinData.LAND;}
	}

	public static string IDLE
	{
		get{ return _instance.getSkinData.IDLE;}
	}
	
	public static string DEATH
	{
		get{ return _instance.getSkinData.DEATH;}
	}
	
	public static string HIT
	{
		get{ return Const.SKIN_HIT_ANIM;}
	}

	public static string PUSH
	{
		get{ return Const.SKIN_PUSH_ANIM;}
	}

	public static string POWER
	{
		get{ return _instance.getSkinData.POWER;}
	}
	#endregion Player anim names

	
	static PlayerAnimFactory _instance;

	void Awake()
	{
		// Kept across scene loads. When another instance already exists, this copy removes itself
		// after 0.15 seconds and leaves _instance unchanged.
		DontDestroyOnLoad(gameObject);
		if (HasMultipleInstances())
		{
			Destroy(gameObject, 0.15f);
		}
		else
		{
			_instance = this;
		}
		currentSkinIndex = -1;
	}

	private bool HasMultipleInstances()
	{
		PlayerAnimFactory[] objs = (PlayerAnimFactory[]) FindObjectsOfType (typeof(PlayerAnimFactory));
		// The result includes this object, so a count above one means another copy is present.
		if (objs.Length > 1)
		{
			return true;
		}
		return false;
	}

	void Start()
	{

	}

	#region Load Skins Data

	public void LoadSkins()
	{
        UpdateSkins(DataManager.Achievements, DataManager.Data);
	}

	public void UpdateSkins(Hashtable achievements, SaveData data)
	{
		// The saved index is applied to the list after the Tier sort below, so it refers to a
		// position in tier order.
		currentSkinIndex = data.currentSkin;
		List<int> unlockingList = new List<int>();
		skinsList = new List<SkinData>();
		SkinData skinData;
		foreach(SkinAchievement sa in achievements.Values)
		{
			skinData = new SkinData(sa.IconId,sa.GameServiceID,sa.ProductID, sa.Title,sa.PercentCompleted,sa.unlockMode,sa.currentValue,sa.unlockVal, sa.OrderInList, sa.ability, sa.Level, sa.XP);
			skinsList.Add(skinData);
			if(skinData.PercentComplete == 1)
			{
				unlockingList.Add(skinsList.Count - 1);
			}
		}
		skinsList.Sort(delegate(SkinData a, SkinData b) {
			return a.Tier.CompareTo(b.Tier);
		});
        // Refilled only after skinsList and currentSkinIndex are set, because the AIR_ATTACK
        // properties read the current skin.
        _player_air_Attacks.Clear();
        _player_air_Attacks.Add(PlayerAnimFactory.AIR_ATTACK_1);
        _player_air_Attacks.Add(PlayerAnimFactory.AIR_ATTACK_2);
        _player_air_Attacks.Add(PlayerAnimFactory.AIR_ATTACK_3);
        _player_air_Attacks.Add(PlayerAnimFactory.AIR_ATTACK_4);

		onSkinsUpdated.Dispatch();
	}

	#endregion Load Skins Data
	
	public void SetCurrentSkin(int index)
	{
		currentSkinIndex = index;
	}
    /// <summary>
    /// Reads the tier-sorted list at currentSkinIndex and throws if the index is -1 or past the
    /// end.
    /// </summary>
    public SkinData getSkinData
    {
        get {return skinsList[currentSkinIndex];}
    }
}
