/*
 * Builds two id-to-number tables, one for characters and one for items, from description entries
 * that give a range. Each value comes from the saved init node when present, or is drawn at
 * random. Serialize writes both tables under the same keys, so a later load reads the saved values
 * instead of drawing new ones.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Assets.Core.Extensions;

namespace Assets.Core.Models.Reward
{
  public class ExceptionItems
  {
  	private readonly Dictionary<string, object> _descrNode;
    private readonly Dictionary<string, object> _initNode;

    public Dictionary<string, int> Characters = new Dictionary<string, int>();
    public Dictionary<string, int> Items = new Dictionary<string, int>();

    public ExceptionItems(Dictionary<string, object> descrNode,
      Dictionary<string, object> initNode)
    {
      _descrNode = descrNode;
      _initNode = initNode;
      // The key "charactes" is also used in Serialize, so the two spellings must stay identical
      // for saved values to be found.
      SetItems("charactes", Characters);
      SetItems("items", Items);
    }

    /// <summary>
    /// For each id whose entry has at least two numbers, the value is the saved one or a random int
    /// in [arr[0], arr[1]). For example, [3, 6] with nothing saved gives 3, 4 or 5. An entry with
    /// fewer numbers gets 0.
    /// </summary>
    private void SetItems(string key, Dictionary<string, int> dataItem)
    {
      var node = _descrNode.GetNode(key);
      var nodeInit = _initNode.TryGetNode(key);
      foreach (var id in node.Keys)
      {
        var arr = node.GetIntList(id);
        if (arr.Count > 1)
        {
          dataItem[id] = nodeInit.GetInt(id, UnityEngine.Random.Range(arr[0], arr[1]));
        }
        else
        {
          dataItem[id] = 0;
        }
      }
    }

    /// <summary>
    /// Copies the int table into an object-valued dictionary, the node shape the other Serialize
    /// methods return.
    /// </summary>
    private Dictionary<string, object> Convert(Dictionary<string, int> items)
    {
      var node = new Dictionary<string, object>();
      foreach (var element in items)
      {
        node[element.Key] = element.Value;
      }
      return node;
    }

    public Dictionary<string, object> Serialize()
    {
      var node = new Dictionary<string, object>();
      node["charactes"] = Convert(Characters);
      node["items"] = Convert(Items);
      return node;
    }
  }
}
