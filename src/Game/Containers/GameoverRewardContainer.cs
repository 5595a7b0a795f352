/*
 * Reward-card references with two parallel groups, one for an item reward and one for a hero
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Core.Game.Containers {
  public class GameoverRewardContainer : MonoBehaviour {
    [Space]
    public GameObject ItemRewardGo;

    public Animation ItemAnimation;
    public Text ItemNameLabel;
    public Text ItemOwnerLabel;
    public Text ItemLevelLabel;
    public Text ItemTokensGetLabel;
    public Text ItemTokensAmountLabel;
    public Image ItemImage;
    public Image ItemBarImage;

    [Space]
    public GameObject HeroRewardGo;

    public Animation HeroAnimation;
    public Text HeroNameLabel;
    public Text HeroOwnerLabel;
    public Text HeroLevelLabel;
    public Text HeroTokensGetLabel;
    public Text HeroTokensAmountLabel;
    public Image HeroImage;
    public Image HeroBarImage;
  }
}
