/*
 * Keeps the player's nuts (soft currency), hard currency, rank and progress toward the next rank
 * in one persistent singleton component. Each change is copied into SaveData. The rank methods
 * read rankPointsPerRank, and only Load fills it, from GlobalStorage's general data. The Instance
 * getter calls Load only when it has to create a new object itself. Currency setters always raise
 * OnTotalCurrencyChange, and rank gains raise OnRankProgressChange when asked to, so UI code can
 * listen through the static events.
 */
using UnityEngine;
using System;

public class PlayerStats : MonoBehaviour
{
	public const int STARTING_HARD_CURRENCY = 4;
	public const int STARTING_SOFT_CURRENCY = 0;
	/// <summary>
	/// Points earned within the current rank; it is set to 0 once the player passes the last rank
	/// in the table.
	/// </summary>
	private int rankPointTowardsNextRank;
	public int TotalHardCurrency 
	{
		get { return totalHardCurrency; }
	}
	public int PlayerRank 
	{
		get { return playerRank; }
	}
	public int TotalNuts
	{
		get { return totalNuts; }
	}
	public int TotalNumberOfRanks
	{
		get { return rankPointsPerRank.Length; }
	}
	public int RankPointTowardsNextRank
	{
		get { return rankPointTowardsNextRank; }
	}
	
	public static event Action OnTotalCurrencyChange;
	public static event Action OnRankProgressChange;
	
	private int totalNuts;
	private int totalHardCurrency;
	/// <summary>
	/// Ranks are 1-based, so rank N reads its threshold from rankPointsPerRank[N-1].
	/// </summary>
	private int playerRank = 1;
	
	private int[] rankPointsPerRank;
	
	public int GetTotalRankPointRequiredForNextRank()
	{
		// Rank 1 reads entry 0. Once playerRank is past the table length (all ranks gained), the
		// method returns 0 as the threshold.
		if (playerRank-1 < rankPointsPerRank.Length)
		{
			return rankPointsPerRank[playerRank-1];
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Adds points and loops, so one large amount can cross several ranks. For example, with
	/// thresholds {10,20}, rank 1 and 5 points, adding 30 gives 35, then 25 at rank 2, then 5 at
	/// rank 3. Rank 3 is past the table, so points become 0. Past the last rank the call changes
	/// nothing and returns false.
	/// </summary>
	public bool IncreaseRankPoints(int amount, bool withAlert)
	{
		bool gainedRank = false;
		if (playerRank <= rankPointsPerRank.Length)
		{
			rankPointTowardsNextRank += amount;
			while (rankPointTowardsNextRank >= GetTotalRankPointRequiredForNextRank())
			{
				rankPointTowardsNextRank -= GetTotalRankPointRequiredForNextRank();
				playerRank += 1;
				
				gainedRank = true;
				
				SaveData.SetPlayerRank(playerRank);
				
				// Without this break the threshold would read 0, and 0 >= 0 would keep the loop
				// running forever.
				if (playerRank > rankPointsPerRank.Length)
				{
					rankPointTowardsNextRank = 0;
					break;
				}
			}
			SaveData.SetTotalRankPointsAtCurrentRank(rankPointTowardsNextRank);
			
			SaveData.ForceSaveToDisk();
			
			if (withAlert && OnRankProgressChange != null)
			{
				OnRankProgressChange();
			}
		}
		return gainedRank;
	}
	
	/// <summary>
	/// Raises the rank event without changing anything, so listeners can refresh on demand.
	/// </summary>
	public void ForceOnRankProgressChangeAlert()
	{
		if (OnRankProgressChange != null)
		{
			OnRankProgressChange();
		}
	}

	/// <summary>
	/// Goes through SetTotalNuts so the same save and event path applies; a negative amount
	/// subtracts, with no floor.
	/// </summary>
	public void IncTotalNuts(int amount, bool forceSaveToDisk)
	{
		SetTotalNuts(totalNuts + amount, forceSaveToDisk);
	}	
	/// <summary>
	/// Always writes to SaveData and raises the event, but flushes to disk only when
	/// forceSaveToDisk is true.
	/// </summary>
	public void SetTotalNuts(int value, bool forceSaveToDisk)
	{
		totalNuts = value;
		SaveData.SetTotalNuts(totalNuts);
		if (forceSaveToDisk)
		{
			SaveData.ForceSaveToDisk();
		}
		
		if (OnTotalCurrencyChange != null)
		{
			OnTotalCurrencyChange();
		}
		
	}
	
	public void IncTotalHardCurrency(int amount, bool forceSaveToDisk)
	{
		SetTotalHardCurrency(totalHardCurrency + amount, forceSaveToDisk);
	}
	public void SetTotalHardCurrency(int value, bool forceSaveToDisk)
	{
		totalHardCurrency = value;
		SaveData.SetTotalHardCurrency(value);
		if (forceSaveToDisk)
		{
			SaveData.ForceSaveToDisk();
		}

		if (OnTotalCurrencyChange != null)
		{
			OnTotalCurrencyChange();
		}
	}

	/// <summary>
	/// Overwrites the in-memory values with the saved ones.
	/// </summary>
	public void Load()
	{
		playerRank = SaveData.GetPlayerRank();
		rankPointTowardsNextRank = SaveData.GetTotalRankPointsAtCurrentRank();
		totalNuts = SaveData.GetTotalNuts();
		totalHardCurrency = SaveData.GetTotalHardCurrency();
		
		rankPointsPerRank = GlobalStorage.Instance.GeneralData.rankPointsPerRank;
	}

	private static PlayerStats instance;
	/// <summary>
	/// Uses an existing PlayerStats in the scene if one is found (without calling Load); otherwise
	/// it creates "_PlayerStats" and loads it.
	/// </summary>
	public static PlayerStats Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(PlayerStats)) as PlayerStats;
				if (instance == null)
				{
					instance = new GameObject("_PlayerStats").AddComponent<PlayerStats>();
					instance.Load();
				}
			}
		
			return instance;
		}
	}
	
	/// <summary>
	/// The first instance survives scene loads; any later copy destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject); //for fast scene switch persistence.
	    }
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}
}
