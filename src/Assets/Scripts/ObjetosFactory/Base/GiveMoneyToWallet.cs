/*
 * Adds or spends a fixed amount on the Wallet that Start finds on the Manager-tagged object,
 * depending on giveMoney.
 */
using UnityEngine;

public class GiveMoneyToWallet : Command
{
    [SerializeField]
    protected bool giveMoney = true;

    [SerializeField]
    public int money;

    protected Wallet wallet;

    void Start ()
    {
        wallet = GameObject.FindGameObjectWithTag("Manager").GetComponent<Wallet>();
    }
    #region Command implementation

    public override void Excecute ()
    {
        // Skips silently if Start has not run yet or that object has no Wallet.
        if(wallet == null)
        {
            return;
        }
        if (giveMoney)
        {
            wallet.AddMoney(money);
        }
        else
        {
            wallet.SpendMoney(money);
        }
	}
    #endregion
}
