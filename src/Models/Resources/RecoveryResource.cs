/*
 * Tracks a capped resource that regenerates over time, with its amount stored minus a random
 * offset. UpdateAmount takes the current timestamp, adds one unit per TimeRecovery period elapsed
 * since _nextUpdateTs, and advances that timestamp. AddAmount clamps the result to 0..MaxAmount
 * and raises OnAmountChanged with the old and new real amounts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Core.Extensions;

namespace Assets.Core.Models.Resources
{
	public class RecoveryResource
	{
    public readonly string Id;
    public Action<int, int> OnAmountChanged;
    
    private int _amountSave;
    private long _nextUpdateTs;
    private int _rnd;
    
    public long NextUpdateTs { get { return _nextUpdateTs; } }
    public int TimeRecovery { get; private set; }
    public int MaxAmount { get; private set; }

    public int Amount
    {
      get { return _amount; }
    }

    /// <summary>
    /// Maps between the real amount and the stored one: reading adds _rnd, writing subtracts it.
    /// </summary>
    private int _amount
    {
      get { return _amountSave + _rnd; }
      set { _amountSave = value - _rnd; }
    }

    public RecoveryResource(int rnd, string id, Dictionary<string, object> descrNode,
      Dictionary<string, object> initNode)
    {
      Id = id;
      TimeRecovery = descrNode.GetInt("time_recovery");
      MaxAmount = descrNode.GetInt("max_amount");

      _rnd = rnd;
      _amountSave = initNode.GetInt("amount");
      _nextUpdateTs = initNode.GetLong("ts");
    }

    /// <summary>
    /// For example, with TimeRecovery 60, next 1000 and now 1130, delta is 130, the increment is
    /// 130/60+1 = 3, and next becomes 1180. The +1 counts the period that ends at _nextUpdateTs
    /// itself. The timestamp advances even when the amount is already at MaxAmount.
    /// </summary>
    public void UpdateAmount(long nowTs)
    {
      if (_nextUpdateTs <= nowTs)
      {
        var delta = (int)(nowTs - _nextUpdateTs);
        
        var incrementAmount = (delta / TimeRecovery) + 1;
        AddAmount(incrementAmount);
        _nextUpdateTs += incrementAmount * TimeRecovery;
      }
    }

    public void AddAmount(int amount)
    {
      var lastAmount = _amount;
      _amount = Mathf.Clamp(_amount + amount, 0, MaxAmount);
      if (OnAmountChanged != null)
        OnAmountChanged(lastAmount, _amount);
    }

    public Dictionary<string, object> Serialize()
    {
      var node = new Dictionary<string, object>();
      // The offset value is saved, and the constructor reads "amount" straight back into
      // _amountSave.
      node["amount"] = _amountSave;
      node["ts"] = _nextUpdateTs;
      return node;
    }

    /// <summary>
    /// The real amount is kept while the offset changes, so only the stored value shifts.
    /// </summary>
    public void ChangeRandom(int oldAmount, int newAmount)
    {
      var amount = _amount;
      _rnd = newAmount;
      _amount = amount;
    }
  }
}
