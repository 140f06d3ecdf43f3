using UnityEngine;

/// <summary>
/// This class handles money in the game.
/// Adding money for records, and spending is done here too.
/// </summary>
public class PlayerMoney : MonoBehaviour {

	/// <summary>
	/// Multiplier is not applied anywhere in this class; payouts here use MONEY_FOR_DAMAGE alone.
	/// </summary>
	private const float MONEY_DIFFICULTY_MULTIPLER = 1.875f; //how much to increase moneyobtained when on difficulty
	private const int MONEY_FOR_DAMAGE = 3000; //how much money total can be gained for damage

	/// <summary>
	/// Static, so balances outlive scene loads and are shared by every instance.
	/// </summary>
	private static int m_euros = 0;
    private static int m_dollars = 0;
    private static int m_currDamageMoney = 0;

    void Start () {
		m_euros = 0;
		m_dollars = 75;
	    DontDestroyOnLoad(this);
    }

    void Update () {
    }

    public static bool CanBuy(int val)
    {
        // Spending the whole balance down to exactly zero is allowed.
        if (m_dollars - val >= 0)
            return true;
        return false;
    }

    public static void Buy(int val)
    {
        m_dollars -= val;
    }

    public static int GetDollars()
    {
        return m_dollars;
    }

	public static int GetEuros() {
		return m_euros;
	}

	public static void IncEuros(int val) {
		m_euros += val;
	}

    public static void IncDollars(int val)
    {
        // Sandbox blocks all dollar income, including damage payouts routed through here.
        if (!Game.GetInSandbox())
            m_dollars += val;
    }


	public static void LoadMoney(int dollars, int euros) {
		m_dollars = dollars;
		m_euros = euros;
	}

    //calc how much money player is payed for level damage (value from 0 to 1 where 1 is 100 percent)
    public static int GiveMoneyForDamageRecord(float totalDamagePrc) {
        if (totalDamagePrc > 1f)
            totalDamagePrc = 1f;
        if (totalDamagePrc < 0f)
            totalDamagePrc = 0f;

        int damageProportionalMoney = (int)(MONEY_FOR_DAMAGE * totalDamagePrc);
        // Pays only the increase since the last call; e.g. 0.4 then 0.5 gives 1200 then 300.
        int moneyToGive = damageProportionalMoney - m_currDamageMoney;
        m_currDamageMoney = damageProportionalMoney;
        // A lower damage figure than before yields a negative amount, which is also passed on.
        IncDollars(moneyToGive);
        return moneyToGive;
    }
}
