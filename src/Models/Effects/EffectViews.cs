/*
 * Wraps each entry of a description node in an EffectView under the same key; an entry that is not
 * a dictionary throws.
 */
using System.Collections.Generic;

namespace Assets.Core.Models.Effects
{
  public class EffectViews : Dictionary<string, EffectView>
  {
    public EffectViews(Dictionary<string, object> descrNode)
    {
      foreach (var pair in descrNode)
      {
        Add(pair.Key, new EffectView(pair.Key, (Dictionary<string, object>)pair.Value));
      }
    }
  }
}
